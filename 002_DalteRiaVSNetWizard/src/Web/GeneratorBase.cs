/*
 * Builds or extends a web project from repository cards and groups. For a new application, the
 * project is created and given references, a session folder, a handler entry in Web.config and a
 * framework XML file, and then card pages are generated. Language-specific subclasses supply
 * project creation, the dispatch class and the typed instance classes through the abstract
 * members. Each file the template generator writes is added to the project and is recorded in the
 * repository's MODHTMLFILE table under the card's module unless it is already listed there. Every
 * entry point fills an empty namespace in the shared typed-instance settings with the project name
 * before generating.
 */
namespace DalteRia.VSNetWizard.Web
{
	using System;
	using System.Xml;
    using System.Collections;
    using System.IO;
    using EnvDTE;
    using VSLangProj;

	using sdfwwebcsnet;

	/// <summary>
	/// One instance holds the host environment, the repository application and the generation
	/// settings, and serves whole-application, single-card and group generation alike.
	/// </summary>
	internal abstract class GeneratorBase
    {
        //
        // SQL Commands
        //
        public const string IS_HTML_EXIST_CMD_SQL =
            "SELECT COUNT(*)" +
            "FROM MODHTMLFILE " +
            "WHERE " +
            "APPSYSTNAME = :APPSYSTNAME AND " +
            "SECTFULLPATH = :SECTFULLPATH AND " +
            "MODNAME = :MODNAME  AND " +
            "HTMLFILENAME = :HTMLFILENAME";
        //
        public const string INSERT_HTML_CMD_SQL =
            "INSERT INTO MODHTMLFILE(" +
            "APPSYSTNAME, SECTFULLPATH, MODNAME, " +
            "HTMLFILENAMEUC, HTMLFILENAME, HTMLOPT, ISMULTILANGUAGE, " +
            "HTMLFILEDESC, ATTRSVAL) " +
            "VALUES(" +
            ":APPSYSTNAME, :SECTFULLPATH, :MODNAME, " +
            ":HTMLFILENAMEUC, :HTMLFILENAME, :HTMLOPT, :ISMULTILANGUAGE, " +
            ":HTMLFILEDESC, :ATTRSVAL)";

        //
        // members
        protected EnvDTE.DTE m_vsApp;
        //
        protected IApplication m_app;
        //
        protected string m_strHTMLTemplateDir;
        /// <summary>
        /// This path is passed to the template generator as the _template parameter for every card.
        /// </summary>
        protected string m_strHTMLMetaTemplateFile;
        /// <summary>
        /// Entries are joined with commas into the framework file's language attribute, using each
        /// element's ToString; an empty list gives an empty attribute.
        /// </summary>
        protected ArrayList m_arrLanguages;
        /// <summary>
        /// Shared settings. An empty namespace is replaced by the project name, and a generation
        /// type other than none turns on typed classes and the assembly attribute.
        /// </summary>
        protected Utility.GenTypedInstParam m_genTypedInstParam;

        //
        // Abstract functions
        protected abstract Project CreateProjectP(ref string strPrjName, ref string strPrjFullName);
        /// <summary>
        /// Only whole-application generation calls this, after references and the session folder
        /// exist and before Web.config is updated.
        /// </summary>
        protected abstract void AddDispatchClassV(string strPrjName);
        /// <summary>
        /// Called for the main card and, when one is given, the list-view card, but only when the
        /// generation type is not none.
        /// </summary>
        protected abstract void GenCardTypedInstanceV(string strPrjName, string strCardName);
        /// <summary>
        /// Receives the selected group's name, not the temporary card built around it.
        /// </summary>
        protected abstract void GenGroupTypedInstanceV(string strPrjName, string strGroupName);

        /// <summary>
        /// Passed to the assembly attribute added during project initialization.
        /// </summary>
        protected abstract string CodeFileExtension { get; }

        /// <summary>
        /// Only stores the arguments; no project or repository work happens until a Generate method
        /// runs.
        /// </summary>
        public GeneratorBase(EnvDTE.DTE vsApp, IApplication app, string strHTMLTemplateDir, string strHTMLMetaTemplateFile, ArrayList arrLanguages, Utility.GenTypedInstParam genTypedInstParam)
        {
            m_vsApp = vsApp;
            m_app = app;
            m_strHTMLTemplateDir = strHTMLTemplateDir;
            m_strHTMLMetaTemplateFile = strHTMLMetaTemplateFile;
            m_arrLanguages = arrLanguages;
            m_genTypedInstParam = genTypedInstParam;
        }

        //
        // code generation helper
        class MySCGenTemplate : SCGenTemplate
        {
            private Project m_project;
            private IApplication m_app;
            /// <summary>
            /// The module of this card determines where generated file names are recorded.
            /// </summary>
            private string m_strCardName;

            public MySCGenTemplate(Project project, IApplication app, string strCardName)
                : base()
            {
                m_project = project;
                m_app = app;
                m_strCardName = strCardName;
            }
            
            /// <summary>
            /// The template generator asks this before writing a file. A missing file may be
            /// written; an existing one is deleted and allowed only when the user answers Yes, and
            /// otherwise false is returned and the file is left in place.
            /// </summary>
            protected override bool CanGenerateFileB(string strFileName)
            {
                bool result = false;
 
                if (!File.Exists(strFileName))
                    result = true;
                else if (System.Windows.Forms.MessageBox.Show("The file " + strFileName + " already exists.\r\n Do you want ro replace it?",
					    "Rep++ Web Wizard",
						System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question)
			                 == System.Windows.Forms.DialogResult.Yes)
                {
                    // Deleting before returning true means the generator writes a new file rather
                    // than reusing the old one.
                    File.Delete(strFileName);
                    result = true;
                }

                return result;

            }

            /// <summary>
            /// Runs after each generated file. The base handler goes first, then the file joins the
            /// project, and its bare file name is recorded for the card's module.
            /// </summary>
            protected override void OnFileCreated(FileCreatedEventArgs e)
            {
                base.OnFileCreated (e);
                m_project.ProjectItems.AddFromFile(e.FileName);

                // Add generated file name in REPB
                string strFileName = Path.GetFileName(e.FileName);
                // The card is looked up by name on every file. For group generation this works
                // because the temporary card is deleted only after all generation has finished.
                Card card = m_app.Cards[m_strCardName];
                Module sdModule = card.Module;
                // Checking first keeps a regenerated file from being inserted twice for the same
                // system, section and module.
                if (!IsHTMLFileExistInRepb(strFileName, sdModule.System, sdModule.Section, sdModule.Name))
                    InsertHTMLFileInRepv(strFileName, sdModule.System, sdModule.Section, sdModule.Name);
            }

            private bool IsHTMLFileExistInRepb(string strFileName, string strSysName, string strSectFullPath, string strModName)
            {
                // Starting from true means that if the command cannot be opened, or no row comes
                // back, the file counts as present and no insert follows.
                bool bResult = true;

                SqlCommand sqlCmd = null;
                SqlCursor sqlCursor = null;
                try
                {
                    sqlCmd = m_app.DataConnection.SqlCommands.Open(IS_HTML_EXIST_CMD_SQL, SqlOptimization.sdSqlFast);
                    if (sqlCmd != null)
                    {
                        sqlCmd.SetParameterValue("APPSYSTNAME", strSysName, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("SECTFULLPATH", strSectFullPath, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("MODNAME", strModName, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("HTMLFILENAME", strFileName, FieldType.sdFTString);
                        
                        // A nonzero return from Execute is raised as an exception carrying the
                        // connection's error message; the finally block still closes the cursor
                        // and the command.
                        if ( 0 != sqlCmd.Execute(ref sqlCursor))
                        throw new Exception(m_app.DataConnection.ErrorMessage);

                        // A return of 0 from Next means a row was read. The count arrives as a
                        // string: "2" parses to 2 and gives true, while "0" gives false.
                        if (0 == sqlCursor.Next())
                        {
                            string strCount = sqlCursor.GetColumnValue(0);
							bResult = (int.Parse(strCount) != 0);
                        }
                    }
                }
                finally
                {
                    // The cursor is closed before the command that produced it.
                    if (sqlCursor != null)
                    {
                        sqlCursor.Close();
                        sqlCursor = null;
                    }

                    if (sqlCmd != null )
                    {
                        sqlCmd.Close();
                        sqlCmd = null;
                    }
                }

                return bResult;
            }

            /// <summary>
            /// Inserts one row holding the file name and its upper-case form. The option and
            /// multi-language columns get fixed values, and the description and attributes are
            /// empty.
            /// </summary>
            private void InsertHTMLFileInRepv(string strFileName, string strSysName, string strSectFullPath, string strModName) 
            {
                SqlCommand sqlCmd = null;
                SqlCursor sqlCursor = null;
                try
                {
                    sqlCmd = m_app.DataConnection.SqlCommands.Open(INSERT_HTML_CMD_SQL, SqlOptimization.sdSqlFast);
                    if (sqlCmd != null)
                    {
                        sqlCmd.SetParameterValue("APPSYSTNAME", strSysName, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("SECTFULLPATH", strSectFullPath, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("MODNAME", strModName, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("HTMLFILENAMEUC", strFileName.ToUpper(System.Globalization.CultureInfo.InvariantCulture), FieldType.sdFTString);
                        sqlCmd.SetParameterValue("HTMLFILENAME", strFileName, FieldType.sdFTString);
                        sqlCmd.SetParameterValue("HTMLOPT", "44739242", FieldType.sdFTInteger);
                        sqlCmd.SetParameterValue("ISMULTILANGUAGE", "1", FieldType.sdFTInteger);
                        sqlCmd.SetParameterValue("HTMLFILEDESC", "", FieldType.sdFTString);
                        sqlCmd.SetParameterValue("ATTRSVAL", "", FieldType.sdFTString);

                        // Execute also hands back a cursor for the insert, and the finally block
                        // closes it together with the command.
                        if ( 0 != sqlCmd.Execute(ref sqlCursor))
                            throw new Exception(m_app.DataConnection.ErrorMessage);
                    }
                }
                finally
                {
                    if (sqlCursor != null)
                    {
                        sqlCursor.Close();
                        sqlCursor = null;
                    }

                    if (sqlCmd != null )
                    {
                        sqlCmd.Close();
                        sqlCmd = null;
                    }
                }

            }
        }

        /// <summary>
        /// Runs the template generator for one card. A dispatch object rooted at the project
        /// directory provides the trace for the parameters, which arrive as key=value strings, for
        /// example _appname=MyWeb and _card=Orders, followed by the meta template path.
        /// </summary>
        private void InternalGeneratev(string strPrjName, string strCardName)
        {
            Project project = GetProjectP(strPrjName);
            MySCGenTemplate scGenTemplate = new MySCGenTemplate(project, m_app, strCardName);
            UserDispatch userDispatch = new UserDispatch(m_app, Path.GetDirectoryName(project.FullName));

            SCParameters scParam = new SCParameters(userDispatch.Trace, userDispatch);
            scParam.InitializeFromParam("_appname=" + strPrjName);
            scParam.InitializeFromParam("_template=" + m_strHTMLMetaTemplateFile);
            scParam.InitializeFromParam("_card=" + strCardName);

            scGenTemplate.Execute(userDispatch, scParam, false);
        }

        /// <summary>
        /// The order matters. The project must exist before references, config and pages are added;
        /// the dispatch class precedes page generation; the framework file and template copy follow
        /// the pages; and typed classes come last. The two names are passed by reference so that
        /// the values set by the subclass reach the caller.
        /// </summary>
        public void GenerateApplicationV(ref string strPrjName, ref string strPrjFullName, string strCardName, string strSBCardName)
        {
            CreateProjectP(ref strPrjName, ref strPrjFullName);

			// The namespace default must be set before InitProject and the typed-instance
			// generators read these settings.
			if (m_genTypedInstParam.m_strNamespace == string.Empty)
				m_genTypedInstParam.m_strNamespace = strPrjName;
			InitProject(strPrjName);

            AddDispatchClassV(strPrjName);
            UpdateConfigFilev(strPrjName);

            // A list-view page is added only when a second card name is given; both null and empty
            // skip it.
            InternalGeneratev(strPrjName, strCardName);
            // Add ListView Page
            if (strSBCardName != null && strSBCardName != String.Empty)
                GenListViewPagev(strPrjName, strCardName, strSBCardName);

            // The framework file is rewritten on every application generation, replacing any
            // existing copy without asking.
            GenFrameworkXmlFilev(strPrjName);

            // copy templates files
            if (Directory.Exists(m_strHTMLTemplateDir))
                Utility.CopyDirectory(m_strHTMLTemplateDir, Path.GetDirectoryName(strPrjFullName));

            // generate typed instances
            if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
            {
                GenCardTypedInstanceV(strPrjName, strCardName);
                // Add ListView Page
                if (strSBCardName != null && strSBCardName != String.Empty)
                    GenCardTypedInstanceV(strPrjName, strSBCardName);
            }
        }

        /// <summary>
        /// Adds one card's pages to an existing project. References, Web.config, the framework file
        /// and the template copy are left untouched; only the card pages, the optional list-view
        /// page and the typed classes are produced.
        /// </summary>
        public void GenerateCardItemV(string strPrjName, string strCardName, string strSBCardName)
        {
			if (m_genTypedInstParam.m_strNamespace == string.Empty)
				m_genTypedInstParam.m_strNamespace = strPrjName;

			InternalGeneratev(strPrjName, strCardName);

            // Add ListView Page
            if (strSBCardName != null && strSBCardName != String.Empty)
                GenListViewPagev(strPrjName, strCardName, strSBCardName);

            // generate typed instances
            if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
            {
                GenCardTypedInstanceV(strPrjName, strCardName);
                // Add ListView Page
                if (strSBCardName != null && strSBCardName != String.Empty)
                    GenCardTypedInstanceV(strPrjName, strSBCardName);
            }
       }

		/// <summary>
		/// Group generation works through a temporary card. A card with an unused name is created
		/// with the group as its only child, generated and then deleted in finally, even if
		/// generation throws.
		/// </summary>
		public void GenerateGroupItemV(string strPrjName, string strGroupName)
        {
            Card card = null;

			try
            {
                if (m_genTypedInstParam.m_strNamespace == string.Empty)
                    m_genTypedInstParam.m_strNamespace = strPrjName;

                //
                // create a card with the selected group as 
                // workining object to generate
                string strCardName = Utility.GetNotDefinedCardName(m_app);
                card = m_app.Cards.Add(strCardName);
                card.ChildCardGroups.Add(m_app.Groups[strGroupName]);

                // The temporary card, not the group, is what the template generator and
                // OnFileCreated see, so generated files are recorded under that card's module.
                InternalGeneratev(strPrjName, strCardName);

				// generate typed instances
				if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
					GenGroupTypedInstanceV(strPrjName, strGroupName);
			}
			finally
			{
                if (card != null)
                    card.Delete();
			}
        }

        /// <summary>
        /// Writes index&lt;card&gt;.html as a two-frame page. The left frame calls dispatch.rem
        /// with _card taken from the list-view card and _lvcard from the main card, each followed
        /// by its first child group, and targets FRMMAIN; the right frame starts empty. Both cards
        /// therefore need at least one child group.
        /// </summary>
        private void GenListViewPagev(string strPrjName, string strCardName, string strSBCardName)
        {
			Project project = GetProjectP(strPrjName);
            Card card = m_app.Cards[strCardName];
            Card sbCard = m_app.Cards[strSBCardName];

            string strFileName = Path.GetDirectoryName(project.FullName);
            // For example, card Orders in a project at C:\Web\MyWeb\MyWeb.csproj gives
            // C:\Web\MyWeb\indexOrders.html.
            strFileName = Path.Combine(strFileName, "index" + strCardName + ".html");

            // The page is overwritten without asking, unlike generator files, which go through
            // CanGenerateFileB.
            using(StreamWriter sw = Utility.CreateTextFile(strFileName, Utility.ReplaceFileModeE.sdReplaceWithoutAsk))
            {
                string strData =
        "<html>\r\n" +
        "    <head>\r\n" +
        "        <meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">\r\n" +
        "    </head>\r\n" +
        "    <frameset cols=\"250,*\" style=\"border: thin solid #4A5A7B\">\r\n" +
        "        <frame name=\"FRMLISTVIEW\" src=\"dispatch.rem?_appname=" + strPrjName + "&_card=" + sbCard.Name + "." + sbCard.ChildCardGroups[0].Group.Name + "&_lvcard=" + card.Name + "." + card.ChildCardGroups[0].Group.Name + "&_wo=FILLLISTVIEW()&_pk=&_lvtarget=FRMMAIN\" marginwidth=\"0\" marginheight=\"0\" scrolling=\"yes\" unselectable=\"on\">\r\n" +
        "        <frame name=\"FRMMAIN\" unselectable=\"on\">\r\n" +
        "    </frameset>\r\n" +
        "    <noframes>\r\n" +
        "        Votre navigateur doit supporter les 'frames'.\r\n" +
        "        Your navigator must support Frames.\r\n" +
        "    </noframes>\r\n" +
        "</html>";
                sw.Write(strData);
            }

			// The file is added after the using block has closed it, and it then becomes the
			// project's start page.
			project.ProjectItems.AddFromFile(strFileName);

            Utility.SetProjectStartPage(m_vsApp, strPrjName, "index" + strCardName + ".html");
        }

        /// <summary>
        /// Writes the framework configuration: a DTD, a file trace section and one application
        /// entry built from the repository connection's system, program, connection and user names.
        /// The password is written empty and the timeout as 30000.
        /// </summary>
        private void GenFrameworkXmlFilev(string strPrjName)
        {
            Project project = GetProjectP(strPrjName);

            string strFileName = Path.GetDirectoryName(project.FullName);

            //Generate DalteRiaInternetFramework.xml in project Path
            strFileName = Path.Combine(strFileName, "DalteRiaInternetFramework.xml");

            string strContent = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\r\n" +
                                "<!DOCTYPE configuration [\r\n" +
                                "\r\n" +
                                "<!ELEMENT configuration (trace,applications)>\r\n" +
                                "<!ELEMENT trace (category)*>\r\n" +
                                "<!ATTLIST trace type CDATA #FIXED \"file\"\r\n" +
                                "                name CDATA #REQUIRED>\r\n" +
                                "\r\n" +
                                "<!ELEMENT category\tEMPTY>\r\n" +
                                "<!ATTLIST category\tid (trcatStart | trcatFileSearch | trcatFileOpen | trcatCreateClass | trcatCallWorkingObject |  trcatAccessParameters | trcatAccessRequest | trcatAccessResponse | trcatAccessSession |trcatErrorMessage | trcatFrameworkSetup | trcatFrameworkUsage | trcatDBAccess ) #REQUIRED \r\n" +
                                "          level (1 | 2 | 3 | 4) \"3\">\r\n" +
                                "\r\n" +
                                "<!ELEMENT applications (application)+>\r\n" +
                                "<!ELEMENT application\tEMPTY>\r\n" +
                                "<!ATTLIST application\tname\t\tID\t#REQUIRED\r\n" +
                                "                       system\t\tCDATA\t#REQUIRED\r\n" +
                                "                       program\t\tCDATA\t#REQUIRED\r\n" +
                                "                       connection\tCDATA\t#REQUIRED\r\n" +
                                "                       user\t\tCDATA\t#REQUIRED\r\n" +
                                "                       password\tCDATA\t#IMPLIED\r\n" +
                                "                       language\tCDATA\t#REQUIRED\r\n" +
                                "                       option      (0)     #FIXED \"0\"\r\n" +
                                "                       timeout\t\tCDATA\t\"1200\">\r\n" +
                                "]>\r\n" +
                                "<!-- \r\n" +
                                "        default level is 3 for missing categories\r\n" +
                                "-->\r\n" +
                                "<configuration>\r\n" +
                                "    <trace type=\"file\" name=\"c:\\temp\\FrameworkInternet.trc\">\r\n" +
                                "        <category id=\"Dispatch\" \t\tlevel=\"3\"/>\r\n" +
                                "        <category id=\"History\" \t\tlevel=\"3\"/>\r\n" +
                                "        <category id=\"Parameter\" \tlevel=\"3\"/>\r\n" +
                                "        <category id=\"GenHTML\" \t    level=\"3\"/>\r\n" +
                                "    </trace>\r\n" +
                                "    <applications>\r\n" +
                                "        <application name=\"" + strPrjName + "\" system=\"" +
                                m_app.SystemName + "\" program=\"" + m_app.ProgramName + "\" connection=\"" +
                                m_app.ConnectionName + "\" user=\"" + m_app.UserName + "\" password=\"\" language=\"";

            string strLanguages = string.Empty;
            // Commas go only between entries, so languages EN and FR give "EN,FR".
            foreach (object lang in m_arrLanguages)
            {
                if (strLanguages != String.Empty)
                    strLanguages += ",";
                strLanguages += lang.ToString();
            }

            strContent +=       strLanguages +
                                "\" option=\"0\" timeout=\"30000\"/>\r\n" +
                                "    </applications>\r\n" +
                                "</configuration>";

            using (StreamWriter sw = Utility.CreateTextFile(strFileName, Utility.ReplaceFileModeE.sdReplaceWithoutAsk))
            {
                sw.Write(strContent);
            }

        }

        /// <summary>
        /// Each of the three runtime references is added from the tool's bin directory only when no
        /// reference with its lookup name exists yet, so rerunning on the same project adds no
        /// duplicates. The toolkit's lookup name differs from its file name.
        /// </summary>
        private void InitProject(string strPrjName)
        {
            Project project = GetProjectP(strPrjName);
            VSProject prjVs = project.Object as VSProject;

            string strBin = Utility.GetDalteRiaBinDir();
            string strFile;

			if (prjVs.References.Find("sdfwwebcsnet") == null)
			{
				strFile = Path.Combine(strBin, "sdfwwebcsnet.dll");
				prjVs.References.Add(strFile);
			}

			if (prjVs.References.Find("sddnet") == null)
			{
				strFile = Path.Combine(strBin, "sddnet.dll");
				prjVs.References.Add(strFile);
			}

			if (prjVs.References.Find("DalteRia.Toolkit") == null)
			{
				strFile = Path.Combine(strBin, "DalteRia.Toolkit.V1.dll");
				prjVs.References.Add(strFile);
			}

            // The session folder is created in the project directory.
            Utility.CreateSessionFolder(Path.GetDirectoryName(project.FullName));

            // The assembly attribute is added only when typed classes will be generated, and it
            // takes the subclass's code file extension.
            if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                Utility.AddAssemblyAttribute(project, "DalteRia.AssemblyIncludeTypes",
                    CodeFileExtension);
        }

        /// <summary>
        /// Registers the *.rem handler only when Web.config exists; if the file is missing, nothing
        /// changes. A new httpHandlers element holding one add entry for GET and POST is appended
        /// under system.web, with a type such as MyWeb.SCUserDispatch, MyWeb.
        /// </summary>
        private void UpdateConfigFilev(string strPrjName)
        {
            // Get web.config doc
            string strConfigFile = Path.GetDirectoryName(GetProjectP(strPrjName).FullName);
            strConfigFile = Path.Combine(strConfigFile, "Web.config");

            if (File.Exists(strConfigFile))
            {
                XmlDocument doc = new XmlDocument();
                // Clearing the resolver keeps XmlDocument from fetching any external DTD or entity
                // while loading the file.
                doc.XmlResolver = null;
                doc.Load(strConfigFile);

                XmlNode configurationNode = Utility.FindXmlNode(doc, null, "configuration");
                XmlNode systemWebNode = Utility.FindXmlNode(doc, configurationNode, "system.web");

                XmlNode httpHandlersNode, httpAddNode;

                // Create httpHandlers Node
                // Create add Node
                httpHandlersNode = doc.CreateNode(XmlNodeType.Element, "httpHandlers", "");
                systemWebNode.AppendChild(httpHandlersNode);

                httpAddNode = doc.CreateNode(XmlNodeType.Element, "add", "");
                httpHandlersNode.AppendChild(httpAddNode);

                Utility.AddXmlNodeAttribute(doc, httpAddNode, "verb", "GET,POST");
                Utility.AddXmlNodeAttribute(doc, httpAddNode, "path", "*.rem");
                Utility.AddXmlNodeAttribute(doc, httpAddNode, "type", strPrjName +
                    ".SCUserDispatch, " + strPrjName);

                // The document is saved back to the same path, replacing the original file.
                doc.Save(strConfigFile);

            }
        }

        /// <summary>
        /// Every step finds the project by name through this method rather than holding a Project
        /// reference.
        /// </summary>
        protected Project GetProjectP(string strPrjName)
        {
            return Utility.GetProject(m_vsApp, strPrjName);
        }
    }
}
