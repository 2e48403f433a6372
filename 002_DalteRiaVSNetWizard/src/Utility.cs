/*
 * Provides static helpers for a Visual Studio wizard that builds projects for the toolkit and
 * generates typed card and group classes into them. Project creation launches a template wizard,
 * takes the newly appended project from the solution and removes its default page or form. The
 * typed-instance path resolves the TypedInstances folder, creates it when needed, writes files
 * through CreateTextFile under a ReplaceFileModeE policy and adds them to the project. Other
 * helpers read and write registry values under the current user, query and create XML nodes, and
 * copy files and directories. A name-clash check runs before generation and shows a log dialog
 * when it fails.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.AccessControl;
using System.Xml;
using System.Windows.Forms;
using Microsoft.Win32;
using VSLangProj;
using EnvDTE;
using DalteRia.Toolkit;
using DalteRia.Dispenser;
using EnvDTE80;

namespace DalteRia.VSNetWizard
{
	/// <summary>
	/// Holds only static members; the only shared state is TYPED_INST_FOLDER_NAME, which both the
	/// generators and the config readers depend on.
	/// </summary>
	internal class Utility
	{
		/// <summary>
		/// Serves both as the folder name on disk and as the project item name searched by
		/// GenTypedInstanceConfigFile and ExtractConfigInfo, so changing it at run time redirects
		/// both generation and config lookup.
		/// </summary>
		public static string TYPED_INST_FOLDER_NAME = "TypedInstances";

		#region project & project item manipulation

		/// <summary>
		/// Finds a ProjectItem
		/// </summary>
		/// <param name="projectItems">a ProjectItems collection</param>
		/// <param name="strItemName">the name of the ProjectItem to search for</param>
		/// <returns>The ProjectItem or null if not found</returns>
		public static ProjectItem FindProjectItem(ProjectItems projectItems, string strItemName)
		{
			// Walks the tree depth-first and returns the first item whose Name equals strItemName
			// exactly, using case-sensitive comparison, or null; a match in an earlier sibling's
			// subtree wins over a later top-level item.
			ProjectItem itemFound = null;
			ProjectItem projitem;
			foreach (ProjectItem item in projectItems)
			{
				projitem = item;
				if (projitem.Name == strItemName)
				{
					itemFound = projitem;
					break;
				}
				// Recurses into every item with children, folders and nested files alike, so a
				// name such as "X.cs" is found even inside "TypedInstances\X.cs".
				if (projitem.ProjectItems != null && projitem.ProjectItems.Count > 0)
				{
					itemFound = FindProjectItem(projitem.ProjectItems, strItemName);
					if (itemFound != null)
						break;
				}
			}

			return itemFound;
		}

		/// <summary>
		/// Finds a ProjectItem
		/// </summary>
		/// <param name="project">a EnvDTE.Project</param>
		/// <param name="strItemName">the name of the ProjectItem to search for</param>
		/// <returns>The ProjectItem or null if not found</returns>
		public static ProjectItem FindProjectItem(Project project, string strItemName)
		{
			// Searches the whole project tree, not only its top level.
			return FindProjectItem(project.ProjectItems, strItemName);
		}

		/// <summary>
		/// Deletes a ProjectItem
		/// </summary>
		/// <param name="project">A Project</param>
		/// <param name="strItemName">The ProjectItem to search for</param>
		public static void DeleteProjectItem(Project project, string strItemName)
		{
			// Removes only the first match found by the depth-first search; any further items with
			// the same name stay.
			ProjectItem item = FindProjectItem(project, strItemName);
			if (item != null)
				item.Delete();
		}

		/// <summary>
		/// Create a web project
		/// </summary>
		/// <param name="vsApp">A vs dte application object</param>
		/// <param name="eLang">The language to use when creating the project</param>
		/// <param name="strPrjName">In input the name of the project to create, in output the name of the created project</param>
		/// <param name="strPrjFullName">In input the name of the project to create, in output the name of the created project</param>
		/// <returns>The created web project</returns>
		public static Project CreateWebProject(DTE vsApp, ProgramLanguageE eLang, ref string strPrjName, ref string strPrjFullName)
		{
			// specify the project template
			string strProjectTemplate;
			Project newProject;
			int nProjectsBeforeCreation;

			// The second and third entries pass the requested name and full name to the wizard;
			// the remaining entries are fixed values.
			object[] contextParams = new object[]
				{"{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}",
					strPrjName,
					strPrjFullName,
					"",
					false, 
					"",
					false};

			DTE2 dte2 = (DTE2)vsApp;
			Solution2 soln = (Solution2)dte2.Solution;

			// Selects the web application template for the language; any language other than C# or
			// VB gets an empty template path.
			switch (eLang)
			{
				case ProgramLanguageE.sdCSharp:
					strProjectTemplate = soln.GetProjectTemplate("WebApplication.zip", "Web\\CSharp");
					break;

				case ProgramLanguageE.sdVisualBasic:
					strProjectTemplate = soln.GetProjectTemplate("WebApplication.zip", "Web\\VisualBasic");
					break;

				// LaunchWizard then receives an empty template string.
				default:
					strProjectTemplate = string.Empty;
					break;
			}

			// The project count is taken before launching so the new project can be located
			// afterwards.
			nProjectsBeforeCreation = vsApp.Solution.Projects.Count;

			vsApp.LaunchWizard(strProjectTemplate, ref contextParams);
			// Solution.Item is 1-based, and this relies on the new project being appended last;
			// for example, with 2 projects before creation the new one is Item(3).
			newProject = vsApp.Solution.Item(nProjectsBeforeCreation+1);
			// The ref parameters are overwritten with the names Visual Studio actually assigned,
			// which may differ from the ones requested.
			strPrjName = newProject.Name;
			strPrjFullName = newProject.FullName;

			// delete the unnecessary files from the web project
			DeleteProjectItem(newProject, "Default.aspx");

			return newProject;
		}

		/// <summary>
		/// Create a windows project
		/// </summary>
		/// <param name="vsApp">A vs dte application object</param>
		/// <param name="eLang">The language to use when creating the project</param>
		/// <param name="strPrjName">In input the name of the project to create, in output the name of the created project</param>
		/// <param name="strPrjFullName">In input the name of the project to create, in output the name of the created project</param>
		/// <returns>The created windows project</returns>
		public static Project CreateWindowsProject(DTE vsApp, ProgramLanguageE eLang, ref string strPrjName, ref string strPrjFullName)
		{
			// specify the project template
			string strProjectTemplate;
			Project newProject;
			int nProjectsBeforeCreation;

			// Stays empty for languages other than C# and VB, so the later delete looks for a
			// plain "Form1" item.
			string strFormExt = "";

			object[] contextParams = new object[]
				{"{0F90E1D0-4999-11D1-B6D1-00A0C90F2744}",
					strPrjName,
					strPrjFullName,
					"",
					false, 
					"",
					false};

			DTE2 dte2 = (DTE2)vsApp;
			Solution2 soln = (Solution2)dte2.Solution;

			switch (eLang)
			{
				case ProgramLanguageE.sdCSharp:
					strFormExt = ".cs";
					strProjectTemplate = soln.GetProjectTemplate("WindowsApplication.zip", "CSharp");
					break;

				case ProgramLanguageE.sdVisualBasic:
					strFormExt = ".vb";
					strProjectTemplate = soln.GetProjectTemplate("WindowsApplication.zip", "VisualBasic");
					break;

				default:
					strProjectTemplate = string.Empty;
					break;
			}

			nProjectsBeforeCreation = vsApp.Solution.Projects.Count;

			// Uses the same count-then-index lookup as CreateWebProject to take the project the
			// wizard just appended.
			vsApp.LaunchWizard(strProjectTemplate, ref contextParams);
			newProject = vsApp.Solution.Item(nProjectsBeforeCreation+1);
			strPrjName = newProject.Name;
			strPrjFullName = newProject.FullName;

			// delete the unnecessary files from the windows project
			DeleteProjectItem(newProject, "Form1" + strFormExt);

			return newProject;
		}

		/// <summary>
		/// Retrieves a project given its name
		/// </summary>
		/// <param name="vsApp">The VS application object</param>
		/// <param name="strPrjName">The name of the project to look for</param>
		/// <returns>The project object or null if the project wasn't found</returns>
		public static Project GetProject(DTE vsApp, string strPrjName)
		{
			Project project = null;
			
			// Returns the first top-level project whose name matches exactly and is
			// case-sensitive, or null; projects nested in solution folders are not searched.
			foreach(Project item in vsApp.Solution.Projects)
			{
				if (item.Name == strPrjName)
				{
					project = item;
					break;
				}
			}

			return project;
		}

		#endregion

		#region xml manipulation

		/// <summary>
		/// Returns an Xmlnode creates it as child of its parent if the node doesn't already exists 
		/// </summary>
		/// <param name="xmlDoc">The XmlDocument that contains the node</param>
		/// <param name="node">The parent of the node to get</param>
		/// <param name="strName">The name of tthe node to get</param>
		/// <returns>The node with the specified name</returns>
		public static XmlNode FindXmlNode(XmlDocument xmlDoc, XmlNode node, string strName)
		{
			// Gets or creates a node. It returns null only when xmlDoc is null; otherwise it
			// always returns a node, appending a new empty element when no child matches.
			XmlNode xmlNode = null;
			XmlNodeList childNodes;

			if (xmlDoc != null)
			{
				// Matching is case-insensitive because both sides are lowercased, so "Settings"
				// matches an existing "settings" or "SETTINGS" child.
				strName = strName.ToLower();
				
				childNodes = node == null ? xmlDoc.ChildNodes : node.ChildNodes;

				foreach(XmlNode item in childNodes)
				{
					if (item.Name.ToLower() == strName)
					{
						xmlNode = item;
						break;
					}
				}

				if (xmlNode == null)
				{
					// The created element uses the lowercased name, so asking for "MyNode" on a
					// miss creates "mynode".
					xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, strName, "");
					// With no parent, the search runs over the document's children but a new node
					// is appended under the document's root element.
					if (node == null)
						xmlDoc.DocumentElement.AppendChild(xmlNode);
					else 
						node.AppendChild(xmlNode);
				}
			}

			return xmlNode;
		}

		/// <summary>
		/// FIndXMLNode overlaod that finds by attribute
		/// </summary>
		/// <param name="xmlDoc">The XmlDocument that contains the node</param>
		/// <param name="node">The parent of the node to get</param>
		/// <param name="strNodeName">The name of tthe node to get</param>
		/// <param name="strAttrName">The name of the attribute to match</param>
		/// <param name="strAttrValue">The value of the attribute to match</param>
		/// <returns>The node with the specified name and attribute</returns>
		public static XmlNode FindXmlNode(XmlDocument xmlDoc, XmlNode node, string strNodeName, string strAttrName, string strAttrValue)
		{
			XmlNode xmlNode = null;
			XmlNodeList childNodes;

			if (xmlDoc != null)
			{
				strNodeName = strNodeName.ToLower();
				// Only the attribute name is lowercased before the lookup, so the attribute in the
				// document must be spelled in lower case to be found.
				strAttrName = strAttrName.ToLower();

				childNodes = node == null ? xmlDoc.ChildNodes : node.ChildNodes;

				XmlAttribute xmlAttr;

				foreach(XmlNode item in childNodes)
				{
					if (item.Name.ToLower() == strNodeName)
					{
						xmlAttr = item.Attributes[strAttrName];
						// The attribute value comparison is exact and case-sensitive, unlike the
						// node and attribute name matching.
						if (xmlAttr != null && xmlAttr.Value == strAttrValue)
						{
							xmlNode = item;
							break;
						}
					}
				}

				if (xmlNode == null)
				{
					// The element created on a miss has the lowercased name and carries none of
					// the searched attribute.
					xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, strNodeName, "");
					if (node == null)
						xmlDoc.ChildNodes[0].AppendChild(xmlNode);
					else 
						node.AppendChild(xmlNode);
				}
			}

			return xmlNode;
		}

		/// <summary>
		/// Aggiunge un attributo ad un XmlNode
		/// </summary>
		/// <param name="xmlDoc">The XMLDocument that contains the xmlnode</param>
		/// <param name="xmlNode">The node that will receive the attribute</param>
		/// <param name="strAttrName">The name of the attribute to add</param>
		/// <param name="strAttrValue">The value of the attribute to add</param>
		/// <returns>The new XML attribute</returns>
		public static XmlAttribute AddXmlNodeAttribute(XmlDocument xmlDoc, XmlNode xmlNode, string strAttrName, string strAttrValue)
		{
			// Creates the attribute through xmlDoc so that it belongs to the same document as
			// xmlNode.
			XmlAttribute xmlAttr = xmlDoc.CreateAttribute(strAttrName);
			xmlAttr.Value = strAttrValue;
			xmlNode.Attributes.Append(xmlAttr);

			return xmlAttr;
		}

		/// <summary>
		/// Returns an xmlnode attribute value if it exists, otherwise it returns a default value
		/// </summary>
		/// <param name="xmlNode">The node to query</param>
		/// <param name="strAttrName">The attribute name</param>
		/// <param name="strDefValue">The default value</param>
		/// <returns>The xmlnode attribute value or the default valueif the search fails</returns>
		public static string GetXmlNodeAttributeValue(XmlNode xmlNode, string strAttrName, string strDefValue)
		{
			string strValue;

			// This lookup uses the attribute name as given and is case-sensitive, unlike the
			// FindXmlNode overloads.
			XmlAttribute xmlAttr = xmlNode.Attributes[strAttrName];
			if (xmlAttr != null)
				strValue = xmlAttr.Value;
			else
				strValue = strDefValue;

			return strValue;
		}

		#endregion

		#region registry manipulation

		/// <summary>
		/// Writes a string value under HKEY_CURRENT_USER, creating the key path when it doesn't
		/// exist yet.
		/// </summary>
		public static void SetRegistryKeyValue(string strKey, string strName, string strValue)
		{
			RegistryKey rkey = null;

			try
			{
				// The key is opened writable; if it is missing, CreateSubKey creates it and
				// returns it already writable.
				rkey = Registry.CurrentUser.OpenSubKey(strKey, true);
				if (rkey == null)
					rkey = Registry.CurrentUser.CreateSubKey(strKey);
					
				if (rkey != null)
					rkey.SetValue(strName, strValue);
			}
			finally
			{
				// The key is closed on every path, including when SetValue throws.
				if (rkey != null)
					rkey.Close();
			}
		}

		/// <summary>
		/// Returns an empty string when the key or the value is absent; otherwise returns the
		/// stored value converted to a string.
		/// </summary>
		public static string GetRegistryKeyValue(string strKey, string strName)
		{
			string strValue = string.Empty;
			RegistryKey rkey = null;

			try
			{
				rkey = Registry.CurrentUser.OpenSubKey(strKey);
				if (rkey != null)
					strValue = rkey.GetValue(strName, "").ToString();
			}
			finally
			{
				if (rkey != null)
					rkey.Close();
			}
			return strValue;
		}

		/// <summary>
		/// Returns the rep++ installation directory
		/// </summary>
		/// <returns>The rep++ installation directory</returns>
		public static string GetDalteRiaDir()
		{
			// Reads the default (unnamed) value of the install key under HKEY_LOCAL_MACHINE and
			// returns an empty string when the key or value is missing.
			string strDalteRiaPath = string.Empty;
			// find the root directory used by rep++V70	
			using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Elvirio SQL\\Rep++studio\\07.00.000\\InstallDir"))
			{
				if (rkey != null)
					strDalteRiaPath = rkey.GetValue("", "").ToString();
			}

			return strDalteRiaPath;
		}

		/// <summary>
		/// Returns the rep++ binary distribution
		/// </summary>
		public static string GetDalteRiaBinDir()
		{
			string strDalteRiaPath = GetDalteRiaDir();
			// The sub-path is appended only when an install directory was found, so a missing
			// installation yields an empty string rather than a relative path.
			if (strDalteRiaPath != string.Empty)
			{
				string strDir = "bin\\sdwin32\\V20\\public";
				strDalteRiaPath = Path.Combine(strDalteRiaPath, strDir);
			}

			return strDalteRiaPath;
		}
		#endregion

		#region file maniplulation

		/// <summary>
		/// Returns the full form template file name for C# or vb.net
		/// </summary>
		/// <param name="bForDesign">If true indicates that we need the template for the design form</param>
		/// <param name="eLang">The language to use</param>
		/// <returns>The form template file name for C# or vb</returns>
		public static string GetFormTemplateFileName(bool bForDesign, ProgramLanguageE eLang)
		{
			string strTemplateName;
			// Every language other than C# maps to ".vb".
			string strExt = eLang == ProgramLanguageE.sdCSharp ? ".cs" : ".vb";

			strTemplateName = GetDalteRiaDir();

			// For example, a design template in C# resolves to "<install
			// dir>\bin\sdwin32\V20\private\FormTemplate.Designer.cs"; with no install dir the
			// result is a relative path.
			if (bForDesign)
				strTemplateName = Path.Combine(strTemplateName, "bin\\sdwin32\\V20\\private\\FormTemplate.Designer");
			else
				strTemplateName = Path.Combine(strTemplateName, "bin\\sdwin32\\V20\\private\\FormTemplate");

			return strTemplateName + strExt;
		}

		/// <summary>
		/// Creates the DalteRiaSession folder under the specified path and gives it full access to the aspnet process user
		/// </summary>
		public static bool CreateSessionFolder(string strFullPath)
		{
			// Creates the folder only if it is absent; the access rights are applied on every call
			// either way.
			string strSessionDir = Path.Combine(strFullPath, "DalteRiaSession");
			if (!Directory.Exists(strSessionDir))
				Directory.CreateDirectory(strSessionDir);

			// Returns whatever SetFileAccessRights reports for granting full control to the ASPNET
			// account.
			return SCFileSecurity.SetFileAccessRights(strSessionDir, "ASPNET", FileSystemRights.FullControl);
		}

		/// <summary>
		/// Returns the full path of the specified project directory
		/// </summary>
		/// <param name="project">The project for which the directory must be retrieved</param>
		/// <returns>The directory of the project</returns>
		public static string GetProjectDirectoryName(Project project)
		{
			// retrieve the web project folder 
			string strProjectDir = project.Properties.Item("FullPath").Value.ToString();
				
			// Reads the project's FullPath property; a null project or a project type without this
			// property throws.
			return strProjectDir;
		}

		/// <summary>
		/// Adds a folder to the project
		/// </summary>
		/// <param name="project">the project that will receive the folder</param>
		/// <param name="strFolderName">the floder to add</param>
		public static void AddProjectFolder(Project project, string strFolderName)
		{
			// Does nothing when the folder already exists on disk, even if it isn't part of the
			// project.
			string strProjectDir = GetProjectDirectoryName(project);
			strProjectDir = Path.Combine(strProjectDir, strFolderName);
			// A nested path such as "Web\TypedInstances" is only created on disk, so that folder
			// is not added as a project item here.
			if (!Directory.Exists(strProjectDir))
			{
				// if strFolderName is a simple name (i.e. no subdirs) then mricosoft.
				// wizards should be used in order to keep vs dte updated
				// otherwise we can break internal vs data structures
				if (strFolderName.IndexOf("\\") == -1)
					project.ProjectItems.AddFolder(strFolderName, "");
				else
					Directory.CreateDirectory(strProjectDir);
			}
		}

		/// <summary>
		/// Retrieves the project default namespace with a workaround for C++ projects.
		/// </summary>
		/// <param name="project">The project for which the default namespace needs to be retrieved</param>
		/// <returns>The default namespace name or empty else</returns>
		public static string GetProjectRootNamespace(Project project)
		{
			string strRootNamespace = string.Empty;
			// Any failure, including a null project or a project type without RootNamespace, is
			// swallowed and yields an empty string.
			try
			{
				EnvDTE.Properties properties = project.Properties;
				if (properties.Item("RootNamespace") != null)
				{
					strRootNamespace = properties.Item("RootNamespace").Value.ToString();
				}
			}
			catch
			{
			}

			return strRootNamespace;
		}

		/// <summary>
		/// Retrieves the project default namespace with a workaround for C++ projects.
		/// </summary>
		/// <param name="vsApp">The VS application object</param>
		/// <param name="strProjectName">The project name for which the namespace needs to be retrieved</param>
		/// <returns>The default namespace name or empty else</returns>
		public static string GetProjectRootNamespace(DTE vsApp, string strProjectName)
		{
			// When no project has that name, GetProject returns null and the other overload's
			// catch turns this into an empty string.
			Project project = GetProject(vsApp, strProjectName);
			return GetProjectRootNamespace(project);
		}
		
		/// <summary>
		/// Set the start page of a web project
		/// </summary>
		/// <param name="vsApp">The VS application object</param>
		/// <param name="strPrjName">The name of the project</param>
		/// <param name="strPage">The page name</param>
		public static void SetProjectStartPage(DTE vsApp, string strPrjName, string strPage)
		{
			Project project = GetProject(vsApp, strPrjName);
			EnvDTE.Properties properties = project.Properties;
			// StartAction is set before StartPage; a missing project makes the property access
			// throw.
			properties.Item("StartAction").Value = 1;
			properties.Item("StartPage").Value = strPage;
		}

		/// <summary>
		/// Creates a file if it doesn't exists, otherwise it uses the eReplaceMode parameter to decide what to do.
		/// Returns null eiter it fails or the user answered noin answering to 'file already exists' question
		/// </summary>
		/// <param name="strFullFileName">The path name of the file to be created</param>
		/// <param name="eReplaceMode">Tells whether an existing file is kept, replaced after asking the user or replaced without asking</param>
		/// <returns>The StreamWriter or null</returns>
		public static StreamWriter CreateTextFile(string strFullFileName, ReplaceFileModeE eReplaceMode)
		{
			// Returns a new writer that the caller owns and must dispose. It returns null when the
			// file exists and is kept, when the user answers No, or when any error occurs.
			StreamWriter textfile = null;
			bool bCreateNewFile = false;
			try
			{
				// A missing file is always created, whatever eReplaceMode says.
				if (!File.Exists(strFullFileName))
					bCreateNewFile = true;
				else
				{
					switch (eReplaceMode)
					{
						// Leaves bCreateNewFile false, so an existing file is kept and null is
						// returned.
						case ReplaceFileModeE.sdDoNotReplace:
							break;

						case ReplaceFileModeE.sdAskBeforeReplace:		// ask the user
							if (MessageBox.Show( "The file " + strFullFileName + " already exists.\r\n Do you want ro replace it?",
								"Rep++ Wizard", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								// The old file is deleted before it is re-created, so a failure
								// after this point leaves no file at all.
								File.Delete(strFullFileName);
								bCreateNewFile = true;
							}
							break;

						case ReplaceFileModeE.sdReplaceWithoutAsk:		// replace without ask
							File.Delete(strFullFileName);
							bCreateNewFile = true;
							break;
					}
				}

				if (bCreateNewFile)
				{
					// CreateText opens the file with UTF-8 encoding and truncates anything already
					// there.
					textfile = File.CreateText(strFullFileName);
				}
			}
			catch (Exception ex)
			{
				// Errors are reported to the user in a dialog instead of being thrown, so callers
				// only see null.
				MessageBox.Show(ex.Message, "Rep++ Wizard",  MessageBoxButtons.OK, MessageBoxIcon.Warning);
				textfile = null;
			}

			return textfile;                    
		}

		/// <summary>
		/// Copies a file if it doesn't exists, otherwise it uses the eReplaceMode parameter to decide what to do.
		/// </summary>
		/// <param name="strSrcFullFileName">The source file name name</param>
		/// <param name="strDestFullFileName">The destination file name name</param>
		/// <param name="eReplaceMode">Tells whether an existing file is kept, replaced after asking the user or replaced without asking</param>
		public static void CopyFile(string strSrcFullFileName, string strDestFullFileName, ReplaceFileModeE eReplaceMode)
		{
			// Uses the same keep, ask or replace decision as CreateTextFile, but shows failures in
			// a dialog and returns nothing.
			bool bReplaceFile = false;
			try
			{
				if (!File.Exists(strDestFullFileName))
					bReplaceFile = true;
				else
				{
					switch (eReplaceMode)
					{
						case ReplaceFileModeE.sdDoNotReplace:
							break;

						case ReplaceFileModeE.sdAskBeforeReplace:		// ask the user
							if (MessageBox.Show( "The file " + strDestFullFileName + " already exists.\r\n Do you want ro replace it?",
								"Rep++ Wizard", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
							{
								File.Delete(strDestFullFileName);
								bReplaceFile = true;
							}
							break;

						case ReplaceFileModeE.sdReplaceWithoutAsk:		// replace without ask
							File.Delete(strDestFullFileName);
							bReplaceFile = true;
							break;
					}
				}

				if (bReplaceFile)
				{
					// The copy is made without overwrite, which works because any existing
					// destination was deleted above.
					File.Copy(strSrcFullFileName, strDestFullFileName);
					// reset the read only attribute (it my be set when copying from a CD )
					File.SetAttributes(strDestFullFileName, File.GetAttributes(strDestFullFileName) & ~FileAttributes.ReadOnly);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Rep++ Wizard",  MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		#endregion

		#region Typed instance classes stuff

		/// <summary>
		/// Returns the project directory
		/// </summary>
		/// <param name="vsApp">The app main object</param>
		/// <param name="strPrjName">The project name ofr which the directory is needed</param>
		/// <returns>The project directory</returns>
		public static string GetProjectDirectoryName(DTE vsApp, string strPrjName)
		{
			// Throws when no project has that name, because GetProject returns null.
			return GetProjectDirectoryName(GetProject(vsApp, strPrjName));
		}

		/// <summary>
		/// Generates cards and groups typed instances
		/// </summary>
		/// <param name="project">The project ran by the wizard</param>
		/// <param name="strNamespace">The namespace to assign to the typed objects</param>
		/// <param name="crd">The card for which we need the object</param>
		/// <param name="eReplaceMode">The generation mode ragarding if create new files or if maintain existing ones</param>
		/// <param name="strSubFolderName">The sub folder name under TypedInstance to place the generation into</param>
		public static void GenCardTypedInstance(
			Project project, 
			string strCrdClassPrefix, 
			string strGrpClassPrefix, 
			string strGrpPropertyPrefix, 
			string strFldPropertyPrefix, 
			string strNamespace, 
			string strRootNamespace, 
			string strCrdBaseClassName, 
			string strGrpBaseClassName, 
			TypedInstanceGenBase generator, 
			bool bGenWS, 
			Card crd, 
			ReplaceFileModeE eReplaceMode, 
			string strSubFolderName,
			bool bGenGroupTypedInstance)
		{
			string strOutFileName, strUserOutFileName, strFullFolderName, strExt, strTypedText;
			StreamWriter sTextFile;
			string strFolderName;

			// Group classes are written before the card class, one per name from GetGroupNameList;
			// each group name is looked up in the card's application.
			if (bGenGroupTypedInstance)
			{
				string[] groupNames = GetGroupNameList(crd);
				foreach (string strGroupName in groupNames)
				{
					GenGroupTypedInstance(
						project, 
						strCrdClassPrefix,
						strGrpClassPrefix,
						strGrpPropertyPrefix,
						strFldPropertyPrefix,
						strNamespace,
						strRootNamespace,
						strGrpBaseClassName,
						generator,
						bGenWS,
						crd.Application.Groups[strGroupName],
						eReplaceMode,
						strSubFolderName);
				}
			}

			// For example, sub folder "Web" gives "Web\TypedInstances", and an empty sub folder
			// gives "TypedInstances".
			strFolderName = strSubFolderName != string.Empty ? 
				Path.Combine(strSubFolderName, TYPED_INST_FOLDER_NAME) : 
				TYPED_INST_FOLDER_NAME;
			
			// make sure that the folder for typed instances exists
			AddProjectFolder(project, strFolderName);

			// create the typed instance file for the card
			strFullFolderName = Path.Combine(GetProjectDirectoryName(project), strFolderName);

			// The file extension follows the generator's runtime type: the C# generator gets
			// ".cs", and any other generator gets ".vb".
			strExt = (generator is TypedInstanceGenForCS) ? ".cs" : ".vb";

			// create the typed card instance
			strOutFileName = generator.BuildCardFileName("I_" + strCrdClassPrefix, crd, strExt);
			strOutFileName = Path.Combine(strFullFolderName, strOutFileName);
			// The "I_"-prefixed generated file follows eReplaceMode, so it can be regenerated over
			// an older copy.
			sTextFile = CreateTextFile(strOutFileName, eReplaceMode);
			if (sTextFile != null)
			{
				using (sTextFile)
				{
					strTypedText = generator.GenerateTypedCardInstance(crd, 
						strCrdClassPrefix, 
						strGrpClassPrefix, 
						strGrpPropertyPrefix, 
						strFldPropertyPrefix, 
						strNamespace, 
						strRootNamespace,
						strCrdBaseClassName,
						strGrpBaseClassName,
						bGenWS);
					sTextFile.Write(strTypedText);
				}
				// The file is added to the project only after the using block has disposed the
				// writer, so the content is flushed before Visual Studio picks it up.
				project.ProjectItems.AddFromFile(strOutFileName);
			}
			
			// The user file uses the plain prefix and is never overwritten, so edits made to it
			// survive regeneration.
			strUserOutFileName = generator.BuildCardFileName(strCrdClassPrefix, crd, strExt);
			// The lookup searches the whole project by file name, so an item with the same name
			// anywhere in the project suppresses creating the user file.
			if (FindProjectItem(project, strUserOutFileName) == null)
			{
				// create the user typed object. It is created ONLY if it does not exist
				strUserOutFileName = Path.Combine(strFullFolderName, strUserOutFileName);
				// sdDoNotReplace also returns null when the file exists on disk but isn't in the
				// project, so the user file is then neither rewritten nor added.
				sTextFile = CreateTextFile(strUserOutFileName, ReplaceFileModeE.sdDoNotReplace);
				if (sTextFile != null)
				{
					using (sTextFile)
					{
						strTypedText = generator.GenerateUserTypedCardInstance(crd, strCrdClassPrefix, strNamespace, strRootNamespace);
						sTextFile.Write(strTypedText);
					}
					project.ProjectItems.AddFromFile(strUserOutFileName);
				}
			}
		}

		public static void GenGroupTypedInstance(
			Project project, 
			string strCrdClassPrefix, 
			string strGrpClassPrefix, 
			string strGrpPropertyPrefix, 
			string strFldPropertyPrefix, 
			string strNamespace, 
			string strRootNamespace, 
			string strBaseClassName, 
			TypedInstanceGenBase generator, 
			bool bGenWS, 
			Group grp, 
			ReplaceFileModeE eReplaceMode, 
			string strSubFolderName)
		{
			string strOutFileName, strUserOutFileName, strFullFolderName, strExt, strTypedText;
			StreamWriter sTextFile;
			// Uses the same folder layout as GenCardTypedInstance, so card and group classes for
			// one sub folder end up side by side.
			string strFolderName = strSubFolderName != string.Empty ? Path.Combine(strSubFolderName, TYPED_INST_FOLDER_NAME) : TYPED_INST_FOLDER_NAME;

			// make sure that the folder for typed instances exists
			AddProjectFolder(project, strFolderName);

			// create the typed instance file for the group
			strFullFolderName = Path.Combine(GetProjectDirectoryName(project), strFolderName);

			strExt = (generator is TypedInstanceGenForCS) ? ".cs" : ".vb";

			// create the typed group instance
			strOutFileName = generator.BuildGroupFileName("I_" + strGrpClassPrefix, grp, strExt);
			// The generated group file ("I_" plus the group prefix) is written according to
			// eReplaceMode and added to the project after the writer is disposed.
			strOutFileName = Path.Combine(strFullFolderName, strOutFileName);
			sTextFile = CreateTextFile(strOutFileName, eReplaceMode);
			if (sTextFile != null)
			{
				using (sTextFile)
				{
					strTypedText = generator.GenerateTypedGroupInstance(grp,
						strCrdClassPrefix,
						strGrpClassPrefix, 
						strGrpPropertyPrefix, 
						strFldPropertyPrefix, 
						strNamespace, 
						strRootNamespace, 
						strBaseClassName,
						bGenWS);
					sTextFile.Write(strTypedText);
				}
				project.ProjectItems.AddFromFile(strOutFileName);
			}

			strUserOutFileName = generator.BuildGroupFileName(strGrpClassPrefix, grp, strExt);
			// As for cards, the user group file is created only when no project item of that name
			// exists anywhere in the project.
			if (FindProjectItem(project, strUserOutFileName) == null)
			{
				// create the user typed object. It is created ONLY if it does not exist
				strUserOutFileName = Path.Combine(strFullFolderName, strUserOutFileName);
				sTextFile = CreateTextFile(strUserOutFileName, ReplaceFileModeE.sdDoNotReplace);
				if (sTextFile != null)
				{
					using (sTextFile)
					{
						strTypedText = generator.GenerateUserTypedGroupInstance(grp, strGrpClassPrefix, strNamespace, strRootNamespace);
						sTextFile.Write(strTypedText);
					}
					project.ProjectItems.AddFromFile(strUserOutFileName);
				}
			}
		}

		/// <summary>
		/// Generates the configuration file for the typed instances
		/// </summary>
		/// <param name="project">The project ran by the wizard</param>
		/// <param name="strSysName">The system name</param>
		/// <param name="strPrgName">The program name</param>
		/// <param name="strConName">The connection name</param>
		/// <param name="strUsrName">The user name</param>
		/// <param name="eLangCode">The language code</param>
		/// <param name="strCrdClassPrefix">The Card class prefix</param>
		/// <param name="strGrpClassPrefix">The Group class prefix</param>
		/// <param name="strGrpPropertyPrefix">The group property prefix</param>
		/// <param name="strFldPropertyPrefix">The Field property prefix</param>
		/// <param name="strRootNamespace">The namespace for typed instances</param>
		/// <param name="strCardBaseClassName">Base class name for card typed instances</param>
		/// <param name="strGroupBaseClassName">Base class name for group typed instances</param>
		/// <param name="bGenWS">True if we need to generate code ready to act as WS backend</param>
		public static void GenTypedInstanceConfigFile(Project project, string strSysName, string strPrgName, string strConName, string strUsrName, LanguageCode eLangCode, string strCrdClassPrefix, string strGrpClassPrefix, string strGrpPropertyPrefix, string strFldPropertyPrefix, string strNamespace, string strRootNamespace, string strCardBaseClassName, string strGroupBaseClassName, bool bGenWS)
		{
			// Finds the first item named TypedInstances anywhere in the project, which for a sub
			// folder layout is the nested one.
			ProjectItem typedInstancesFolderProjectItem = FindProjectItem(project, TYPED_INST_FOLDER_NAME);
			ProjectFolderInterface projectInterface = new ProjectFolderInterface(typedInstancesFolderProjectItem);

			// Writing the settings is delegated entirely to SaveConfigInfo, using the folder item
			// wrapped in a ProjectFolderInterface.
			TypedInstanceGenBase.SaveConfigInfo(projectInterface, 
				strSysName, 
				strPrgName, 
				strConName, 
				strUsrName, 
				eLangCode, 
				strCrdClassPrefix, 
				strGrpClassPrefix, 
				strGrpPropertyPrefix, 
				strFldPropertyPrefix, 
				strNamespace, 
				strRootNamespace, 
				strCardBaseClassName, 
				strGroupBaseClassName,
				bGenWS);

		}

		// reads for the <TypedInstances> section and extract all of its values.
		public static void ExtractConfigInfo(Project project, out string strSysName, out string strAppName, out string strConName, out string strUsrName, out LanguageCode eLangCode, out string strCrdClassPrefix, out string strGrpClassPrefix, out string strGrpPropertyPrefix, out string strFldPropertyPrefix, out string strNameSpace, out string strRootNameSpace, out string strCardBaseClass, out string strGroupBaseClass, out bool bGenWS)
		{
			// Every out parameter is set to a default first, because the method can return early
			// and the language requires all of them to be assigned.
			strSysName = "";
			strAppName = "";
			strConName = "";
			strUsrName = "";
			eLangCode = LanguageCode.sdLCenus;
			strCrdClassPrefix = "";
			strGrpClassPrefix = "";
			strGrpPropertyPrefix = "";
			strFldPropertyPrefix = "";
			strNameSpace = "";
			strRootNameSpace = "";
			strCardBaseClass = "";
			strGroupBaseClass = "";

			bGenWS = false;

			ProjectItem typedInstancesFolderProjectItem = FindProjectItem(project, TYPED_INST_FOLDER_NAME);

			// Without a TypedInstances item anywhere in the project, the caller gets the defaults
			// above.
			if (typedInstancesFolderProjectItem == null)
				// File not found if present in project.
				return;

			ProjectFolderInterface projectInterface = new ProjectFolderInterface(typedInstancesFolderProjectItem);
            
			// Because the out arguments are written through directly, an exception partway through
			// leaves some values read and others at their defaults.
			try
			{
				// This part is tricky since the C++ configuration window hides the REAL PROPERTIES for each option. The ugly
				// reason is that Managed Extensions for C++ has no concept of Dynamic Properties, tho they have static ones,
				// so they chose to hide the real *C++ ones* into attributes and show the managed-xxx in the drop down combobox of
				// the configuration dialog. For this reason you cannot access the attributes directly anymore from the item
				// properties()...they'll throw an exception (type mismatch) or return null. The only way to access them is
				// using the real item's object, which you cannot touch from this class....are u beginning to get the point?
				//
				// The major problem is that we don't know which type of project the user selected this time:
				//
				// Project type = C#:     C# manages both Dynamic and static props.
				// Project Type = C++:    C++ manages only static and transforms Dynamic to static, but displays Dynamic.
				//
				// What we do is wrapped inside the try .. catch block since we accesses "properties" a class which is maintained
				// by vs internally by vs and we don't know its details. VB doesn't either.
				
				TypedInstanceGenBase.ExtractConfigInfo(projectInterface, out strSysName,		out strAppName,				out strConName,				out strUsrName, 
													   out eLangCode, 
													   out strCrdClassPrefix,		out strGrpClassPrefix, 
													   out strGrpPropertyPrefix,	out strFldPropertyPrefix,	out strNameSpace, 
													   out strRootNameSpace,		out strCardBaseClass,		out strGroupBaseClass, 
													   out bGenWS);
			}
			catch
			{
			}
		}

		#endregion

		#region Utility
		
		/// <summary>
		/// Copy all files of a directory to another one
		/// </summary>
		/// <param name="strSrcDir">The source directory</param>
		/// <param name="strDestDir">The dest directory</param>
		public static void CopyDirectory(string strSrcDir, string strDestDir)
		{
			// Passing null means no file is excluded.
			CopyDirectory(strSrcDir, strDestDir, null);
		}

		/// <summary>
		/// Copy all files of a directory to another one except some files
		/// </summary>
		/// <param name="strSrcDir">The source directory</param>
		/// <param name="strDestDir">The dest directory</param>
		/// <param name="arrFilesToNotCopy">An array of files to exclude from copy</param>
		public static void CopyDirectory(string strSrcDir, string strDestDir, ArrayList arrFilesToNotCopy)
		{
			// Both directories must already exist; otherwise a plain Exception naming the
			// directory is thrown.
			if (!Directory.Exists(strSrcDir))
				throw new Exception("The directory '" + strSrcDir + " doesn't exist");
			if (!Directory.Exists(strDestDir))
				throw new Exception("The directory '" + strDestDir + " doesn't exist");

			string  strFileName;
			string destEntryFullName;
			foreach(string strEntry in Directory.GetFileSystemEntries(strSrcDir))
			{
				strFileName = Path.GetFileName(strEntry);
				destEntryFullName = Path.Combine(strDestDir, strFileName);
				// Each entry is classified as a file or a directory; anything that is neither is
				// skipped.
				if (File.Exists(strEntry))
				{
					// Existing destination files are never overwritten; they are skipped silently.
					if (!File.Exists(destEntryFullName))
					{
						// The exclusion compares the bare file name with case-sensitive string
						// equality, so "App.config" doesn't exclude "app.config".
						if (arrFilesToNotCopy == null || !arrFilesToNotCopy.Contains(strFileName))
							File.Copy(strEntry, destEntryFullName, false);
					}
				}
				else if (Directory.Exists(strEntry))
				{
					if (!Directory.Exists(destEntryFullName))
						Directory.CreateDirectory(destEntryFullName);
					// The recursive call passes no exclusion list, so excluded names apply only to
					// files directly in strSrcDir.
					CopyDirectory(strEntry, destEntryFullName);
				}
			}
		}

		/// <summary>
		/// Returns the card name which is not used in the application
		/// </summary>
		/// <param name="app">The application in which the not used card name must be returned</param>
		/// <returns>A not used card name</returns>
		public static string GetNotDefinedCardName(IApplication app)
		{
			// Tries "$DUMMY" first, then "$DUMMY0", "$DUMMY1" and so on; if "$DUMMY" and "$DUMMY0"
			// are taken, the result is "$DUMMY1".
			string strCardName = "$DUMMY";

			int nIndex = 0;
			// Find returning null is taken to mean the name is free.
			while (app.Cards.Find(strCardName) != null)
			{
				strCardName = "$DUMMY" + nIndex.ToString();
				nIndex++;
			}

			return strCardName;
		}

		/// <summary>
		/// Returns the group name which is not used in the application
		/// </summary>
		/// <param name="app">The application in which the not used group name must be returned</param>
		/// <returns>A not used group name</returns>
		public static string GetNotDefinedGroupName(IApplication app)
		{
			// Uses the same "$DUMMY", "$DUMMY0", "$DUMMY1" sequence as GetNotDefinedCardName,
			// checked against the groups.
			string strGroupName = "$DUMMY";

			int nIndex = 0;
			while (app.Groups.Find(strGroupName) != null)
			{
				strGroupName = "$DUMMY" + nIndex.ToString();
				nIndex++;
			}

			return strGroupName;
		}

		/// <summary>
		/// Returns the wizard assemnbly version number
		/// </summary>
		/// <returns>The assembly version number</returns>
		public static string GetAssemblyVersion()
		{
			string strVersion = string.Empty;

			// Reads the version of the assembly that contains this class, not of the calling
			// assembly.
			Assembly assembly = typeof(Utility).Assembly;
			if (assembly != null)
				strVersion = assembly.GetName().Version.ToString();

			return strVersion;
		}
		
		/// <summary>
		/// Returns a filename without its extension
		/// </summary>
		/// <param name="strFileName">The file name that needs to be transformed</param>
		/// <returns>The file name without its extension</returns>
		public static string GetFileNameWithoutExtension(string strFileName)
		{
			string strFileNameWithouExt;

			// Cuts at the first dot, so "Form.Designer.cs" becomes "Form".
			int nPos = strFileName.IndexOf(".");
			if (nPos != -1)
				strFileNameWithouExt = strFileName.Substring(0, nPos);
			else
				strFileNameWithouExt = strFileName;

			return strFileNameWithouExt;
		}

		/// <summary>
		/// Returns the file'e extension
		/// </summary>
		/// <param name="strFileName">The file name that needs to be transformed</param>
		/// <returns>The file's extension</returns>
		public static string GetFileExtension(string strFileName)
		{
			string strFileExt;

			// Takes everything from the first dot on, so "Form.Designer.cs" yields ".Designer.cs";
			// a name with no dot yields an empty string.
			int nPos = strFileName.IndexOf(".");
			if (nPos != -1)
				strFileExt = strFileName.Substring(nPos);
			else
				strFileExt = string.Empty;

			return strFileExt;
		}
		
		/// <summary>
		/// Returns the file name with the specified suffix during the transofmration
		/// </summary>
		/// <param name="strFileName">The file name that needs to be transformed</param>
		/// <param name="strSuffix">The suffix that will be appended to file name (excluding extension)</param>
		/// <returns>The file name with the suffix</returns>
		public static string SuffixFileName(string strFileName, string strSuffix)
		{
			// The suffix goes before the first dot: SuffixFileName("Form.Designer.cs", "_1") gives
			// "Form_1.Designer.cs".
			return GetFileNameWithoutExtension(strFileName) + strSuffix + GetFileExtension(strFileName);
		}

		/// <summary>
		/// Returns the full path for a file given its directory and a path that can be absolute or relative
		/// </summary>
		/// <param name="strCurrentDir">The meaning of te path if not absolute</param>
		/// <param name="strPath">The path of the file</param>
		/// <returns>The entire path of the file</returns>
		public static string GetFullPath(string strCurrentDir, string strPath)
		{
			string strFullPath;

			// Relative paths are resolved by temporarily switching the process current directory
			// and then restoring it.
			string curr = Environment.CurrentDirectory;
			Environment.CurrentDirectory = strCurrentDir;
			
			// For example, strCurrentDir "C:\a\b" and strPath "..\c.txt" give "C:\a\c.txt"; an
			// absolute strPath is only normalized.
			strFullPath = Path.GetFullPath(strPath);

			Environment.CurrentDirectory = curr;

			return strFullPath;
		}
		#endregion

		#region assembly attributes

		/// <summary>
		/// This function forces an attribute in the AssemblyInfo.?? files
		/// </summary>
		/// <param name="project">The project for which we want to update AssemblyInfo</param>
		/// <param name="strAttr">The attribute line to append</param>
		/// <param name="strExt">The AssemblyInfo language</param>
		public static void AddAssemblyAttribute(Project project, string strAttr, string strExt)
		{
			// Looks for "AssemblyInfo" plus strExt anywhere in the project; if none exists,
			// nothing happens.
			ProjectItem item = FindProjectItem(project, "AssemblyInfo" + strExt);
			if (item != null)
			{
				// FileNames is 1-based, so index 1 is the item's first file path.
				string filename = item.get_FileNames(1);
				bool bAttributeMissing;
				using (StreamReader sr = System.IO.File.OpenText(filename))
				{
					// This is a plain substring search over the whole file, so the attribute text
					// appearing anywhere, even in a comment, counts as present.
					bAttributeMissing = (sr.ReadToEnd().IndexOf(strAttr) == -1);
				}
				if (bAttributeMissing)
				{
					// The reader is disposed before the file is opened for appending, so the two
					// never hold the file open at the same time.
					using (StreamWriter sw = System.IO.File.AppendText(filename))
					{
						// Only ".cs" gets C# "[assembly: ...]" syntax; every other extension gets
						// VB "<Assembly: ...>" syntax.
						if (strExt == ".cs")
							sw.WriteLine("\r\n" + "[assembly: " + strAttr + "]");
						else
							sw.WriteLine("\r\n" + "<Assembly: " + strAttr + ">");
					}
				}
			}
		}
		#endregion

		#region code element retrieving

		/// <summary>
		/// FIndCodeElement
		/// </summary>
		/// <param name="elements">Elements collection</param>
		/// <param name="kind">Rthe element kind to search for</param>
		/// <returns>The element found</returns>
		public static object FindCodeElement(CodeElements elements, vsCMElement kind)
		{
			object element = null;
			// CodeElements is 1-based, and the loop stops at the first element of the requested
			// kind; it returns null when there is none.
			for (int i = 1; element == null && i <= elements.Count; i++)
			{
				CodeElement item = elements.Item (i);
				if (item.Kind == kind)
				{
					element = item;
				}
			}
			return element;
		}
		#endregion

		#region Rep++ flags & structures manipulation

		/// <summary>
		/// Selects whether no typed classes, typed classes only, or typed classes plus a WS adapter
		/// are generated.
		/// </summary>
		public enum GenTypedInstTypeE
		{
			None = 0,
			TypedInstOnly = 1,
			TypedInstAndWSAdapter = 2,
		}

		/// <summary>Language of the generated code (the Windows generators' GetLanguage).</summary>
		public enum GenCodeLangMode { eVisualBasic = 0, eCSharp = 1 }

		/// <summary>Where a card group's children go (the form tree's FormOptionE).</summary>
		public enum ChildAlign { eVertical = 0, eHorizontal = 1, eEachInTab = 2, eAllInTab = 3 }

		/// <summary>Size of a card group's toolbar (the form tree's toolbar slot).</summary>
		public enum ToolbarSize { eSmall = 0, eLarge = 2 }

        /// <summary>
        /// Policy for existing files used by CreateTextFile and CopyFile; a missing file is always
        /// created regardless of the mode.
        /// </summary>
        public enum ReplaceFileModeE
        {
            sdAskBeforeReplace = 1,
            sdReplaceWithoutAsk = 2,
            sdDoNotReplace = 3
        }

		/// <summary>
		/// Carries the typed-instance generation options as public fields set once by the
		/// constructor.
		/// </summary>
		internal class GenTypedInstParam
		{
			public GenTypedInstTypeE m_eGenType;
			public string m_strNamespace;
			public string m_strRootNamespace;
			public string m_strCardInstBaseClass;
			public string m_strGroupInstBaseClass;
			public string m_strCardInstClassPrefix;
			public string m_strGroupInstClassPrefix;
			public string m_strGroupInstPropPrefix;
			public string m_strFieldPropPrefix;
			public GenTypedInstParam(
				GenTypedInstTypeE eGenType, 
				string strNamespace,
				string strRootNamespace,
				string strCardInstBaseClass, 
				string strGroupInstBaseClass, 
				string strCardInstClassPrefix, 
				string strGroupInstClassPrefix, 
				string strGroupInstPropPrefix,
				string strFieldPropPrefix)
			{
				m_eGenType = eGenType;
				m_strNamespace = strNamespace;
				m_strRootNamespace = strRootNamespace;
				m_strCardInstBaseClass = strCardInstBaseClass;
				m_strGroupInstBaseClass	 = strGroupInstBaseClass;
				m_strGroupInstBaseClass	 = strGroupInstBaseClass;
				m_strCardInstClassPrefix	 = strCardInstClassPrefix;
				m_strGroupInstClassPrefix    = strGroupInstClassPrefix;
				m_strGroupInstPropPrefix    = strGroupInstPropPrefix;
				m_strFieldPropPrefix	 = strFieldPropPrefix;
			}
		}
		#endregion

		/// <summary>
		/// Tells whether the Rep++ program has been started
		/// </summary>
		/// <returns>True if the program is started</returns>
		public static bool IsDalteRiaInitialized()
		{
			bool bInitialized = false;
			// Returns false when no application object is available, and otherwise reports whether
			// its program has been started.
			Application app = Application.GetApplication();
			if (app != null)
				bInitialized = app.IsProgramStarted();

			return bInitialized;
		}

		/// <summary>
		/// Creates the Rep++ info file
		/// </summary>
public static void UpdateInfoResxFile(DTE vsApp, string strPrjName, IApplication app, bool bUseResDispencer)
{
	// Throws when the project isn't found, because GetProjectDirectoryName dereferences it.
	Project project = GetProject(vsApp, strPrjName);
		
	string strProjectDir = GetProjectDirectoryName(project);
		
	// retrieve the web project folder 
	string strProjPath = System.IO.Path.Combine(strProjectDir, "App_GlobalResources");

	// Ensures the App_GlobalResources folder exists before the resource file path inside it is
	// used.
	AddProjectFolder(project, "App_GlobalResources");
	strProjPath = System.IO.Path.Combine(strProjPath, "DalteRiaInfo.resx");
		
	// An empty file is created and added to the project only the first time, so the project item
	// exists; later calls just rewrite its content.
	if (!System.IO.File.Exists(strProjPath))
	{
		using (System.IO.File.CreateText(@strProjPath))
		{
		}
		project.ProjectItems.AddFromFile(strProjPath);
	}

	// The writer replaces the whole file with these entries when it is disposed, so any other
	// resources in the file are lost.
	using (ResXResourceWriter writer = new ResXResourceWriter(@strProjPath))
	{
		writer.AddResource("ConnName", (string)app.ConnectionName);
		writer.AddResource("UserName", (string)app.UserName);
		writer.AddResource("SysName", (string)app.SystemName);
		writer.AddResource("PrgName", (string)app.ProgramName);
		// The password entry is always written empty.
		writer.AddResource("Pwd", (string)"");
		// The language code is stored as its integer value in text form.
		writer.AddResource("Language", ((int)app.LanguageCode).ToString());
		// "1" records that the resource dispenser is used and "0" that it isn't.
		writer.AddResource("Method", bUseResDispencer ? "1" : "0");
		writer.AddResource("PromptLogin", "0");
	}
}

		/// <summary>
		/// Returns the DataConnection shared by all VS.NET applications that corresponds to input Rep++ data connection
		/// </summary>
		public static string GetDataConnectionName(string strRepConnName)
		{			
			string strDataConnName = string.Empty;
			// Points at a sibling key next to InstallDir under the same product key.
			string strKey = @"SOFTWARE\Elvirio SQL\Rep++studio\07.00.000\InstallDir".Replace("InstallDir", "DataConnections");
			RegistryKey rkey = Registry.LocalMachine.OpenSubKey(strKey);
			if (rkey != null)
			{
				// The value is looked up by the toolkit connection name, and a missing value gives
				// an empty string.
				strDataConnName = rkey.GetValue(strRepConnName, "").ToString();
				// A value equal to the connection name itself is also treated as no mapping.
				if (strDataConnName == strRepConnName)
					strDataConnName = string.Empty;

				rkey.Close();
			}

			return strDataConnName;
		}

		#region stuff to support card & groups code generation

		/// <summary>
		/// Adds the group name in arrCardGroups to arrGroupNames list if not already there
		/// </summary>
		/// <param name="arrCardGroup">The group name to add</param>
		/// <param name="arrGroupName">The group names list in which to add</param>
		private static void GetGroupNameList(CardGroups arrCardGroup, ref ArrayList arrGroupName)
		{
			// Depth-first and parent before children; every name is appended as met, with no
			// duplicate check.
			foreach (CardGroup cardGroup in arrCardGroup)
			{
				// add current group name
				arrGroupName.Add(cardGroup.Group.Name);
				
				// Child groups follow their parent in the list, so a list like "Parent, Child,
				// Sibling" mirrors the tree order.
				if (cardGroup.ChildCardGroups.Count > 0)
					GetGroupNameList(cardGroup.ChildCardGroups, ref arrGroupName);
			}
		}

		/// <summary>
		/// Returns the group names list under the input card
		/// </summary>
		/// <param name="crd">The card from which get the group names list</param>
		/// <returns>An array of string containing the group names list</returns>
		public static string[] GetGroupNameList(Card crd)
		{
			ArrayList arrGroupNames = new ArrayList();
			
			// Collects group names from the card's whole group tree, not only its top level.
			GetGroupNameList(crd.ChildCardGroups, ref arrGroupNames);

			// The collected names are copied into a string array in the same depth-first order.
			string[] retValues = new string[arrGroupNames.Count];
			arrGroupNames.CopyTo(retValues);

			return retValues;
		}

		#endregion

		#region typed instance stuff

		/// <summary>
		/// Checks for clash between typedobject names to be generated based on input options
		/// </summary>
		/// <param name="app">Application object to load cards and groups from</param>
		/// <param name="arrCardNames">Array containing names of cards to generate</param>
		/// <param name="arrGroupNames">Array containing names of groups to generate</param>
		/// <param name="strBaseCardClass">Name for bae class name for cards typed objects</param>
		/// <param name="strBaseGroupClass">Name for bae class name for groups typed objects</param>
		/// <param name="strCrdClsPrefix">Prefix characters for card typed object names</param>
		/// <param name="strGrpClsPrefix">Prefix characters for group typed object names</param>
		/// <param name="strGrpPropPrefix">Prefix characters for group accessor property names</param>
		/// <param name="strFldPropPrefix">Prefix characters for field accessor property names</param>
		/// <param name="bChekForWS">If true name clash checking need to respect WS data needs</param>
		/// <returns>True if no name clash was found</returns>
		public static bool CheckForTypedInstNameClash(
			Application app, 
			ArrayList arrCardNames, 
			ArrayList arrGroupNames, 
			string strBaseCardClass, 
			string strBaseGroupClass, 
			string strCrdClsPrefix, 
			string strGrpClsPrefix, 
			string strGrpPropPrefix, 
			string strFldPropPrefix,
			bool bChekForWS)
		{
			// The log form is always disposed, whether or not it was shown.
			using (frmTypedInstNameClashLog frmLog = new frmTypedInstNameClashLog())
			{
				bool bRetVal;

				// When WS checking is on, a prefix starting with "WS" fails at once without
				// checking any names; the check is case-sensitive, so "ws" passes.
				if (bChekForWS && 
					(strCrdClsPrefix.StartsWith("WS") || strGrpClsPrefix.StartsWith("WS") || 
					strGrpPropPrefix.StartsWith("WS") || strFldPropPrefix.StartsWith("WS")))
				{
					frmLog.MessageText = "WS is a reserved prefix. Using this prefix can cause name clash.";
					bRetVal = false;
				}
				else
				{
					// Card and group names are resolved through the application's indexers before
					// the clash check.
					Card[] arrCards = new Card[arrCardNames.Count];
					for (int i = 0; i < arrCardNames.Count; i++)
					{
						string strName = arrCardNames[i].ToString();
						arrCards[i] = app.Cards[strName];
					}
			
					Group[] arrGroups = new Group[arrGroupNames.Count];
					for (int i = 0; i < arrGroupNames.Count; i++)
					{
						string strName = arrGroupNames[i].ToString();
						arrGroups[i] = app.Groups[strName];
					}

					// The check always uses the C# generator and the toolkit's typed base types,
					// whatever the target language or the base class names passed in.
					TypedInstanceGenBase instGenerator = new TypedInstanceGenForCS();
					bRetVal = instGenerator.CheckForNameClash(frmLog,
						arrCards, 
						arrGroups,
						typeof(TypedCardInstanceBase),
						typeof(TypedGroupInstanceBase),
						strCrdClsPrefix,
						strGrpClsPrefix,
						strGrpPropPrefix,
						strFldPropPrefix);
				}

				// The log dialog appears only when a clash or a reserved prefix was found; the
				// result is still returned to the caller.
				if (!bRetVal)
					frmLog.ShowDialog();

				return bRetVal;
			}
		}
		#endregion

	}
}
