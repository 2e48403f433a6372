/*
 * Generates C# Windows Forms source inside an open Visual Studio solution by editing project items
 * through the EnvDTE code model and edit points. A form is created from two templates, a code file
 * and a nested Designer file. Controls and property assignments are written into the Designer
 * file's InitializeComponent, while constructors, overrides, fields, event wiring and Dispose
 * cleanup go into the class in the form's own .cs file. Nearly every method repeats one lookup:
 * project, form item, optionally the nested Designer item, the first namespace, then that
 * namespace's first member used as the class. Text is then inserted at positions found by markers
 * such as "//" banners, "/// ctor:" and "Application.Run", so AddForm must run before controls,
 * functions or lines are added to that form. The typed-instance settings decide whether extra
 * typed-instance code is emitted, and m_iTabIndex carries TabIndex numbering across AddControl
 * calls until AddForm resets it.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Windows.Forms;
using EnvDTE;
using DalteRia;
using DalteRia.Toolkit;
using DalteRia.VSNetWizard.Windows;


namespace DalteRia.VSNetWizard.Windows
{

    /// <summary>
    ///    WinGeneratorForCS: Class used to generate a Windows project in C#
    /// </summary>
    internal class WinGeneratorForCS : WinGeneratorBase
    {
        /// <summary>
        /// Every argument goes to the base constructor unchanged; the instance fields used below
        /// (m_vsApp, m_iTabIndex, m_genTypedInstParam and the application-model values) come from
        /// there.
        /// </summary>
        public WinGeneratorForCS(DTE vsApp, IApplication oRep, Label lblStatus, bool bUseBar, Utility.GenTypedInstParam genTypedInstParam) : base(vsApp, oRep, lblStatus, bUseBar, genTypedInstParam) { }


        //******************************************************************
        //
        /// <summary>
        /// CreateProject:Create a C# project
        /// </summary>
        /// <param name="strProjectDir">Directory where the project will be created</param>
        /// <param name="strProjectName">Project name</param>
        /// <returns>
        /// Project object
        /// </returns>
        // 
        //******************************************************************
        protected override Project CreateProject(string strProjectDir, string strProjectName)
        {
            // The directory argument plays no part here: the project is looked up by name in the
            // solution held by m_vsApp, so it must already exist under that name.
            return (Utility.GetProject(m_vsApp, strProjectName));
        }

        //******************************************************************
        //
        /// <summary>
        /// AddControl:Add a control to a form
        /// </summary>
        /// <param name="strProjectName">Project name</param>
        /// <param name="strFormName">Form name</param>
        /// <param name="strCtlName">Control name</param>
        /// <param name="strCtlType">Type of the control(full name)</param>
        /// <param name="aPropNames">Array of property names</param>
        /// <param name="aPropTypes">Array of property types</param>
        /// <param name="aPropValues">Array of property values</param>
        /// <param name="strParentName">Name of the parent</param>
        /// <param name="strCollName">Controls collection name</param>
        /// <param name="strCollType">Controls collection item type</param>
        /// <param name="bDeclareIt">true: Declare it</param>
        /// <returns>
        /// none
        /// </returns>
        // 
        //******************************************************************
        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName, string strCollName, string strCollType, bool bDeclareIt)
        {
            // The control is written into the Designer file, which is reached as a child item of
            // "<form>.cs", so AddForm must have added both items first.
            Project oPrj = GetProject(strProjectName);
            ProjectItem oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            oPI = oPI.ProjectItems.Item(strFormName + ".Designer.cs"); // Get the Designer.cs
            //
            FileCodeModel oFCM = oPI.FileCodeModel;
            //
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            // The first namespace in the file is taken, and its first member is taken to be the
            // form class; a file whose class is not the first namespace member would be edited in
            // the wrong place.
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            CodeFunction InitFunc = (CodeFunction)oClass.Members.Item("InitializeComponent");
            EditPoint startEP = InitFunc.StartPoint.CreateEditPoint();
            EditPoint endEP = InitFunc.EndPoint.CreateEditPoint();

            // The edit point starts at the beginning of the line where InitializeComponent begins,
            // so the field declaration lands directly above that method inside the class, e.g.
            // "\t\tprivate Button btnOk;".
            startEP.StartOfLine();
            // Declaration
            if (bDeclareIt)
            {
                startEP.Insert("\t\tprivate " + strCtlType + " " + strCtlName + ";" + "\r\n");
            }
            // Initialization
            this.FindText(ref startEP, endEP, "//");
            // Going back to the start of the line keeps the new statement from splitting the line
            // that holds the match.
            startEP.StartOfLine();
            if (bDeclareIt)
            {
                // The info component type takes the form's components container in its
                // constructor; every other type is created with a parameterless constructor.
                if (strCtlType == "DalteRia.DalteRiaInfo")
                {
                    startEP.Insert("\t\t\t" + strCtlName + " = new " + strCtlType + "(components);" + "\r\n");
                }
                else
                {
                    startEP.Insert("\t\t\t" + strCtlName + " = new " + strCtlType + "();" + "\r\n");
                }
            }
            // A three-line banner of the form "//", "// btnOk", "//" names the control; AddControl
            // and AddForm later search for such banner lines to place collection statements.
            string strText = "\t\t\t//" + "\r\n" +
                               "\t\t\t// " + strCtlName + "\r\n" +
                               "\t\t\t//" + "\r\n";
            startEP.Insert(strText);
            // Property arrays are parallel: entry i of names, types and values makes one line, so
            // aPropTypes and aPropValues must have at least as many entries as aPropNames. A null
            // aPropNames writes no property lines.
            if (aPropNames != null)
            {
                for (int i = 0; i <= aPropNames.Length - 1; i++)
                {
                    // Each EditPoint.Insert moves the point past the inserted text, so these lines
                    // come out in array order, each followed by its own line break.
                    startEP.Insert("\t\t\t" + FormatPropLine(strCtlName, aPropNames[i].ToString(), aPropTypes[i].ToString(), aPropValues[i].ToString()));
                    startEP.Insert("\r\n");
                }
            }
            // Set TabIndex
            if (strCtlType != "MainMenu" && strCtlType != "MenuItem" && strCtlType != "StatusBar" && strCtlType != "StatusBarPanel" && strCtlType != "DalteRia.DalteRiaInfo")
            {
                startEP.Insert("\t\t\t" + FormatPropLine(strCtlName, "TabIndex", "Integer", m_iTabIndex.ToString()));
                startEP.Insert("\r\n");
                m_iTabIndex++;
            }
            // Initialize collections
            if (strCtlType == "MainMenu")
            {
                // Find where to insert the new line
                strText = "// " + strFormName;
                // The form banner "// <form>" is found, then the point moves two lines down, past
                // the closing "//" of the banner; the trailing tabs restore the indentation of the
                // line that the insert pushes down.
                if (FindText(ref startEP, endEP, strText))
                {
                    startEP.LineDown(2);
                    startEP.Insert("this.Menu = " + strCtlName + ";\r\n");
                    startEP.Insert("\t\t\t");
                }
            }
            else if (strCtlType != "DalteRia.DalteRiaInfo")
            {
                if ((strParentName == null) || strParentName == "")
                {
                    strText = "this." + strCollName + ".AddRange(new System.Windows.Forms." + strCollType + "[] {";
                }
                else
                {
                    strText = "this." + strParentName + "." + strCollName + ".AddRange(new System.Windows.Forms." + strCollType + "[] {";
                }
                // When an AddRange call with exactly this prefix already exists in
                // InitializeComponent, the control name plus a comma is spliced in right after the
                // opening brace, e.g. "{btnOk," in front of the earlier entries, and nothing more
                // is needed.
                if (ReplaceFuncText(InitFunc, strText, strText + strCtlName + ","))
                {
                    return;
                }
                else
                {
                    string strFind;
                    if ((strParentName == null) || strParentName == "")
                    {
                        strFind = "// " + strFormName;
                    }
                    else
                    {
                        strFind = "// " + strParentName;
                    }
                    // With no AddRange call yet, a new one holding just this control is written
                    // two lines below the owner's banner, the form's for top-level controls or the
                    // parent's for nested ones; if the banner is not found, no collection
                    // statement is written.
                    if (FindText(ref startEP, endEP, strFind))
                    {
                        startEP.LineDown(2);
                        startEP.Insert(strText + "this." + strCtlName + "});" + "\r\n");
                        startEP.Insert("\t\t\t");
                    }
                }
            }
        }

        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues)
        {
            // The short overloads fill the defaults: no parent, the "Controls" collection,
            // "Control" as item type and a field declaration.
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, null, "Controls", "Control", true);
        }

        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName)
        {
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, strParentName, "Controls", "Control", true);
        }

        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName, string strCollName)
        {
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, strParentName, strCollName, "Control", true);
        }

        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName, string strCollName, string strCollType)
        {
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, strParentName, strCollName, strCollType, true);
        }


        //******************************************************************
        //
        /// <summary>
        /// AddForm:Add a form to a project
        /// </summary>
        /// <param name="strProjectName">Project name</param>
        /// <param name="strFormName">Form name</param>
        /// <param name="strBaseForm">Base form</param>
        /// <param name="aPropNames">Array of property names</param>
        /// <param name="aPropTypes">Array of property types</param>
        /// <param name="aPropValues">Array of property values</param>
        /// <returns>
        /// none
        /// </returns>
        // 
        //******************************************************************
        public override void AddForm(string strProjectName, string strFormName, string strBaseFormName, object[] aPropNames, object[] aPropTypes, object[] aPropValues)
        {
            // The base class receives the base form name with ".cs" appended; the code below still
            // uses the bare name as the base type written into the new class.
            base.AddForm(strProjectName, strFormName, strBaseFormName + ".cs", aPropNames, aPropTypes, aPropValues);
            // Each new form restarts TabIndex numbering at 2 for the controls added to it
            // afterwards.
            m_iTabIndex = 2;

            string strTemplateFile;
            Project oPrj = GetProject(strProjectName);

            // The flag false selects the form code template and true the Designer template; each
            // is added under its target name and then ReplaceFormTags rewrites the placeholders in
            // the file on disk, found in the project's directory.
            strTemplateFile = Utility.GetFormTemplateFileName(false, ProgramLanguageE.sdCSharp);
            oPrj.ProjectItems.AddFromTemplate(strTemplateFile, strFormName + ".cs");
            string strItemFilePath = Path.Combine(Path.GetDirectoryName(oPrj.FullName), strFormName + ".cs");
            ReplaceFormTags(strItemFilePath, strFormName, strProjectName);

            strTemplateFile = Utility.GetFormTemplateFileName(true, ProgramLanguageE.sdCSharp);
            oPrj.ProjectItems.AddFromTemplate(strTemplateFile, strFormName + ".Designer.cs");
            strItemFilePath = Path.Combine(Path.GetDirectoryName(oPrj.FullName), strFormName + ".Designer.cs");
            ReplaceFormTags(strItemFilePath, strFormName, strProjectName);


            ProjectItem objItem = oPrj.ProjectItems.Item(strFormName + ".cs"); // Get the .cs file
            FileCodeModel fileCodeModel = objItem.FileCodeModel;
            CodeElements iterate = fileCodeModel.CodeElements; // NamespaceMembers
            CodeNamespace codeNamespace = Utility.FindCodeElement(iterate, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass codeClass = codeNamespace.Members.Item(1) as CodeClass;
            //
            EditPoint startEP = codeClass.StartPoint.CreateEditPoint();
            EditPoint endEP = codeClass.EndPoint.CreateEditPoint();
            //
            // Change base class
            //
            ReplaceText(startEP, endEP, ": System.Windows.Forms.Form", ": " + strBaseFormName);
            //
            // In the Designer.cs
            //
            objItem = oPrj.ProjectItems.Item(strFormName + ".cs"); // Get the .cs file
            // The Designer file is reached as the nested child of the form's .cs item, so the
            // lookup must go through the parent item.
            objItem = objItem.ProjectItems.Item(strFormName + ".Designer.cs"); // Get the Designer.cs
            fileCodeModel = objItem.FileCodeModel;
            iterate = fileCodeModel.CodeElements; // NamespaceMembers
            codeNamespace = Utility.FindCodeElement(iterate, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            codeClass = codeNamespace.Members.Item(1) as CodeClass;
            CodeFunction InitFunc = (CodeFunction)codeClass.Members.Item("InitializeComponent");
            // From the start of the line where InitializeComponent ends, one line up puts the
            // form's banner and property lines just before the method's last line, after
            // everything else the template put there.
            startEP = InitFunc.EndPoint.CreateEditPoint();
            startEP.StartOfLine();
            startEP.LineUp(1);
            
            string strText = "\t\t\t//" + "\r\n" +
                              "\t\t\t// " + strFormName + "\r\n" +
                              "\t\t\t//" + "\r\n";
            startEP.Insert(strText);
            // The form's own properties are written with "this" as owner, e.g. "this.ClientSize =
            // new Size(700, 580);". Unlike AddControl, these arrays are read without a null check,
            // so callers pass non-null parallel arrays.
            for (int i = 0; i <= aPropNames.Length - 1; i++)
            {
                startEP.Insert("\t\t\t" + FormatPropLine("this", aPropNames[i].ToString(), aPropTypes[i].ToString(), aPropValues[i].ToString()));
                startEP.Insert("\r\n");
            }
        }

        /// <summary>
        /// Builds one assignment statement. For owner "this" the target stays "this.Name"; for any
        /// other owner "this." is prefixed, giving "this.btnOk.Text". "String" values are quoted
        /// with backslashes and quotes escaped, so Say "hi" becomes "Say \"hi\""; "Integer" values
        /// are written raw; "Object" values get "new " in front, so "Size(700, 580)" becomes "new
        /// Size(700, 580)". Any other type name writes nothing after the equals sign.
        /// </summary>
        private string FormatPropLine(string strOwner, string strPropName, string strPropType, string strPropValue)
        {
            string strText;
            strText = strOwner + "." + strPropName + " = ";
            if (strOwner != "this")
            {
                strText = "this." + strText;
            }
            switch (strPropType)
            {
                case "String":
                    strText = strText + "\"" + strPropValue.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                    break;
                case "Integer":
                    strText = strText + strPropValue;
                    break;
                case "Object":
                    strText = strText + "new " + strPropValue;
                    break;
            }
            strText = strText + ";";
            return (strText);
        }

        /// <summary>
        /// Reads a property value back from InitializeComponent in the Designer file, returning ""
        /// when the statement or an equals sign is not found.
        /// </summary>
        public override string GetProperty(string strProjectName, string strFormName, string strCtlName, string strPropName)
        {
            string strText = "";
            string strValue = "";
            Project oPrj = GetProject(strProjectName);
            ProjectItem oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            oPI = oPI.ProjectItems.Item(strFormName + ".Designer.cs"); // Get the Designer.cs
            //
            FileCodeModel oFCM = oPI.FileCodeModel;
            //
            // Find statement
            //
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            CodeFunction InitFunc = (CodeFunction)oClass.Members.Item("InitializeComponent");
            EditPoint startEP = InitFunc.StartPoint.CreateEditPoint();
            EditPoint endEP = InitFunc.EndPoint.CreateEditPoint();
            //
            // Find the right statement
            //
            if (strCtlName == "this")
            {
                strText = "this." + strPropName;
            }
            else
            {
                strText = "this." + strCtlName + "." + strPropName;
            }
            if (FindText(ref startEP, endEP, strText))
            {
                startEP.StartOfLine();                
                // GetLines with an exclusive end line returns the single line holding the match,
                // including its indentation.
                strText = startEP.GetLines(startEP.Line, startEP.Line + 1);
                // iTag is the index just after the first "="; IndexOf returning -1 makes it 0,
                // which the check below treats as no assignment.
                int iTag = strText.IndexOf("=") + 1;
                if (iTag > 0)
                {
                    // For "\t\t\tthis.ClientSize = new Size(700, 580);" the text after "=" starts
                    // with "new ", so iTag2 is the index of "new" and the value becomes "Size(700,
                    // 580);"; for "this.TabIndex = 2;" iTag2 is -1 and the value is "2;". The
                    // trailing semicolon stays in either case.
                    int iTag2 = strText.Substring(iTag).TrimStart().StartsWith("new ") ? strText.IndexOf("new", iTag) : -1;
                    if (iTag2 > 0)
                    {
                        strValue = strText.Substring(iTag2 + 4).Trim();
                    }
                    else
                    {
                        strValue = strText.Substring(iTag).Trim();
                    }
                }
            }
            return (strValue);
        }

        /// <summary>
        /// Replaces an existing assignment in InitializeComponent with a freshly formatted one; if
        /// no statement matches, nothing is written.
        /// </summary>
        public override void SetProperty(string strProjectName, string strFormName, string strCtlName, string strPropName, string strPropType, string strPropValue)
        {
            Project oPrj = GetProject(strProjectName);
            ProjectItem oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            oPI = oPI.ProjectItems.Item(strFormName + ".Designer.cs"); // Get the Designer.cs
            //
            FileCodeModel oFCM = oPI.FileCodeModel;
            //
            // Find statement
            //
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            CodeFunction InitFunc = (CodeFunction)oClass.Members.Item("InitializeComponent");
            EditPoint startEP = InitFunc.StartPoint.CreateEditPoint();
            EditPoint endEP = InitFunc.EndPoint.CreateEditPoint();
            // An empty control name means the form itself, so both the search text and
            // FormatPropLine use "this".
            if (strCtlName == "")
            {
                strCtlName = "this";
            }
            //
            // Find the right statement
            //
            string strText;
            if (strCtlName == "this")
            {
                strText = "this." + strPropName;
            }
            else
            {
                strText = "this." + strCtlName + "." + strPropName;
            }
            if (FindText(ref startEP, endEP, strText))
            {
                // The line's full text is read, then that many characters are deleted starting
                // from where FindText left startEP, and the new statement plus a line break and
                // two tabs is inserted at that point.
                strText = startEP.GetLines(startEP.Line, startEP.Line + 1);
                startEP.Delete(strText.Length);
                startEP.Insert(FormatPropLine(strCtlName, strPropName, strPropType, strPropValue) + "\r\n");
                startEP.Insert("\t\t");
            }
        }

        /// <summary>
        /// Writes the banner-style doc header used throughout this file at the edit point, each
        /// Insert advancing it. Parameter lines appear only when both the name and comment arrays
        /// are given, pairing entry i of each, and the returns block only when strReturnComment is
        /// not "".
        /// </summary>
        private void AddFunctionHeader(EditPoint ep, string strFuncName, string strFuncComment, string strReturnComment, object[] aParam, object[] aParamComment)
        {
            ep.Insert("\t\t//******************************************************************" + "\r\n");
            ep.Insert("\t\t//" + "\r\n");
            ep.Insert("\t\t/// <summary>" + "\r\n");
            ep.Insert("\t\t/// " + strFuncName + ":" + strFuncComment + "\r\n");
            ep.Insert("\t\t/// </summary>" + "\r\n");
            if (aParam != null && aParamComment != null)
            {
                for (int i = 0; i <= aParam.Length - 1; i++)
                {
                    ep.Insert("\t\t/// <param name=\"" + aParam[i] + "\">" + (aParamComment[i] + "</param>" + "\r\n"));
                }
            }
            if (strReturnComment != "")
            {
                ep.Insert("\t\t/// <returns>" + "\r\n");
                ep.Insert("\t\t/// " + strReturnComment + "\r\n");
                ep.Insert("\t\t/// </returns>" + "\r\n");
            }
            ep.Insert("\t\t// " + "\r\n");
            ep.Insert("\t\t//******************************************************************" + "\r\n");
        }

        /// <summary>
        /// Writes a whole method at the end of the form's .cs class and, when strEvent is set,
        /// wires it to an event from the form's constructor.
        /// </summary>
        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess, string strBody, string strCtlEvent, string strEvent, string strEventType, bool bAddDelegate)
        {
            string strText = "";
            // Only private, public and protected add a keyword; vsCMAccessDefault or any other
            // value leaves it empty, so the signature starts with a space before the return type.
            switch (eAccess)
            {
                case vsCMAccess.vsCMAccessPrivate:
                    strText = "private";
                    break;
                case vsCMAccess.vsCMAccessPublic:
                    strText = "public";
                    break;
                case vsCMAccess.vsCMAccessProtected:
                    strText = "protected";
                    break;
            }
            // Only vsCMFunctionShared changes the signature, adding " static"; every other
            // function kind gives an instance method.
            if (eKind == vsCMFunction.vsCMFunctionShared)
            {
                strText = strText + " static";
            }
            strText = strText + " " + strRetType;
            strText = strText + " " + strName + "(";
            // Parameters come from parallel arrays, e.g. types {"Object","EventArgs"} and names
            // {"sender","e"} give "(Object sender, EventArgs e) {"; a non-null name array must
            // have a type array at least as long.
            if (aParamNames != null)
            {
                strText = strText + aParamTypes[0] + " " + aParamNames[0];
                for (int i = 1; i <= aParamNames.Length - 1; i++)
                {
                    strText = strText + ", " + aParamTypes[i] + " " + aParamNames[i];
                }
            }
            strText = strText + ") {";
            if (strEvent != "")
            {
                // An empty event source means the form raises the event itself.
                if (strCtlEvent == "")
                {
                    strCtlEvent = "this";
                }
                // With a delegate, a private field m_del<Event> holds the handler: the constructor
                // end gets the creation and subscription, and Dispose gets a block that
                // unsubscribes and clears the field when it is set.
                if (bAddDelegate)
                {
                    this.AddVariable(strProjectName, strFormName, "m_del" + strEvent, strEventType, vsCMAccess.vsCMAccessPrivate, strEvent + " delegate object", false, null);
                    string strLine = "\t\t\tm_del" + strEvent + " = new " + strEventType + "(this." + strName + ");" + "\r\n" +
                                     "\t\t\t" + strCtlEvent + "." + strEvent + " += m_del" + strEvent + ";";
                    // The constructor is found by the form name, because a constructor's code
                    // element name equals its class name; -1 appends before its last line.
                    this.AddLineToFunction(strProjectName, strFormName, strFormName, strLine, -1);
                    string strStmt = "\t\t\t\tif (m_del" + strEvent + " != null) {" + "\r\n";
                    strStmt = strStmt + "\t\t\t\t\t" + strCtlEvent + "." + strEvent + " -= m_del" + strEvent + ";" + "\r\n" +
                                        "\t\t\t\t\tm_del" + strEvent + " = null;" + "\r\n";
                    strStmt = strStmt + "\t\t\t\t}";
                    this.AddToDispose(strProjectName, strFormName, strStmt);
                }
                else
                {
                    // Without a delegate field the handler is subscribed inline, e.g.
                    // "this.btnOk.Click += new System.EventHandler(this.btnOk_Click);", with no
                    // matching removal in Dispose.
                    string strLine = "\t\t\t" + strCtlEvent + "." + strEvent + " += new " + strEventType + "(this." + strName + ");";
                    this.AddLineToFunction(strProjectName, strFormName, strFormName, strLine, -1);
                }
            }
            Project oPrj = GetProject(strProjectName);
            ProjectItem oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            FileCodeModel oFCM = oPI.FileCodeModel;
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            // The method goes at the start of the class's last line, i.e. just before its closing
            // brace, so each added method follows the ones added earlier.
            EditPoint fEP = oClass.EndPoint.CreateEditPoint();
            fEP.StartOfLine();
            this.AddFunctionHeader(fEP, strName, strFuncComment, strReturnComment, aParamNames, aParamComment);
            fEP.Insert("\t\t" + strText + "\r\n");
            if (strBody != "")
            {
                // The body is inserted as given, so callers supply their own indentation and line
                // breaks between statements.
                fEP.Insert(strBody + "\r\n");
            }
            fEP.Insert("\t\t" + "}" + "\r\n");
        }

        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment)
        {
            // These overloads fill the defaults: no body, no event, System.EventHandler as the
            // event type and no delegate field; the shortest one also uses vsCMAccessDefault,
            // which emits no access keyword.
            AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, aParamTypes, strFuncComment, strReturnComment, aParamComment, vsCMAccess.vsCMAccessDefault, "", "", "", "System.EventHandler", false);
        }

        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess)
        {
            AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, "", "", "", "System.EventHandler", false);
        }

        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess, string strBody)
        {
            AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, "", "", "System.EventHandler", false);
        }

        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess, string strBody, string strCtlEvent)
        {
            AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, strCtlEvent, "", "System.EventHandler", false);
        }

        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess, string strBody, string strCtlEvent, string strEvent)
        {
            AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, strCtlEvent, strEvent, "System.EventHandler", false);
        }

        public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess, string strBody, string strCtlEvent, string strEvent, string strEventType)
        {
            AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, strCtlEvent, strEvent, strEventType, false);
        }


        //******************************************************************
        //
        /// <summary>
        /// AddConstructor:Add a constructor to a form
        /// </summary>
        /// <param name="strProjectName">Project name</param>
        /// <param name="strFormName">Form name</param>
        /// <param name="aParamNames">Array of parameter names</param>
        /// <param name="aParamTypes">Array of parameter types</param>
        /// <param name="aBaseParamNames">Array of base class parameters names</param>
        /// <param name="strFuncComment">Function comment</param>
        /// <param name="aParamComment">Parameter comment</param>
        /// <returns>
        /// none
        /// </returns>
        // 
        //******************************************************************
        public override void AddConstructor(string strProjectName, string strFormName, object[] aParamNames, object[] aParamTypes, object[] aBaseParamNames, string strBody, string strFuncComment, object[] aParamComment)
        {
            // Adds a constructor to the form's .cs class, placed relative to the "/// ctor:"
            // marker that the form template is expected to contain.
            Project oPrj = GetProject(strProjectName);
            ProjectItem oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            FileCodeModel oFCM = oPI.FileCodeModel;
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            EditPoint startEP = oClass.StartPoint.CreateEditPoint();
            // The search runs over the whole class; the point then moves to the start of the
            // marker's line and three lines up, and the new header and constructor are inserted
            // there.
            FindText(ref startEP, oClass.EndPoint.CreateEditPoint(), "/// ctor:");
            startEP.StartOfLine();
            startEP.LineUp(3);
            string strText = "public " + strFormName + "(";
            if (aParamNames != null)
            {
                strText = strText + aParamTypes[0] + " " + aParamNames[0];
                for (int i = 1; i <= aParamNames.Length - 1; i++)
                {
                    strText = strText + ", " + aParamTypes[i] + " " + aParamNames[i];
                }
            }
            strText = strText + ")";
            // Base arguments are written as raw expressions, not names only: callers pass literals
            // such as "0" or "true" or whole lookup expressions, e.g. ": base(fatherEditor,
            // strCardName, 0)".
            if (aBaseParamNames != null)
            {
                strText = strText + " : base(" + aBaseParamNames[0];
                for (int i = 1; i <= aBaseParamNames.Length - 1; i++)
                {
                    strText = strText + ", " + aBaseParamNames[i];
                }
                strText = strText + ")";
            }
            strText = strText + " {";
            // The header always uses "Constructor" as its title and never a returns block; the
            // signature follows, then the body, then the closing brace.
            this.AddFunctionHeader(startEP, "Constructor", strFuncComment, "", aParamNames, aParamComment);
            //" public frmPassport(DalteRia.ShipUnit oShipUnit)
            startEP.Insert("\t\t" + strText + "\r\n");
            if (strBody != "")
            {
                startEP.Insert(strBody + "\r\n");
            }
            startEP.Insert("\t\t" + "}" + "\r\n");
        }


        //******************************************************************
        //
        /// <summary>
        /// AddLineToFunction:Add a line in a function
        /// </summary>
        /// <param name="strProjectName">Project name</param>
        /// <param name="strFormName">Form name</param>
        /// <param name="strFuncName">Function name</param>
        /// <param name="strLine">Line</param>
        /// <param name="iLinePos">Line to insert</param>
        /// <returns>
        /// none
        /// </returns>
        // 
        //******************************************************************
        public override void AddLineToFunction(string strProjectName, string strFormName, string strFuncName, string strLine, int iLinePos)
        {
            // Inserts one line into a method of the form's .cs class, chosen by its code element
            // name.
            Project oPrj;
            ProjectItem oPI;
            CodeClass oClass;
            EditPoint oEP;
            CodeFunction oF = null;
            oPrj = GetProject(strProjectName);
            oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            CodeNamespace oNS = Utility.FindCodeElement(oPI.FileCodeModel.CodeElements, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            oClass = oNS.Members.Item(1) as CodeClass;
            // The first member whose name matches is used; callers pass the form name to reach the
            // constructor, or names such as "OnLoad" and "AttachChildEditor" that earlier calls
            // must already have created.
            foreach (CodeElement oElem in oClass.Members)
            {
                if (oElem.Name == strFuncName)
                {
                    oF = oElem as CodeFunction;
                    break;
                }
            }
            // -1 means just before the line where the method ends, i.e. ahead of its closing
            // brace, so repeated calls append in call order; any other value counts lines down
            // from the line where the method starts, e.g. 1 is the line right after it.
            if (iLinePos == -1)
            {
                oEP = oF.EndPoint.CreateEditPoint();
                oEP.StartOfLine();
            }
            else
            {
                oEP = oF.StartPoint.CreateEditPoint();
                oEP.StartOfLine();
                oEP.LineDown(iLinePos);
            }
            // A line break is added after the text, which may itself hold several lines joined
            // with "\r\n".
            oEP.Insert(strLine + "\r\n");
        }


        //******************************************************************
        //
        /// <summary>
        /// AddToDispose:Add a code snippet to the Dispose
        /// </summary>
        /// <param name="strProjectName">Project name</param>
        /// <param name="strFormName">Form name</param>
        /// <param name="strBody">Body</param>
        /// <returns>
        /// none
        /// </returns>
        // 
        //******************************************************************
        public override void AddToDispose(string strProjectName, string strFormName, string strBody)
        {
            // Inserts a code block into the Dispose method of the form's .cs class, so the
            // template has to provide Dispose there.
            Project oPrj = GetProject(strProjectName);
            ProjectItem oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            FileCodeModel oFCM = oPI.FileCodeModel;
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            CodeFunction oF = (CodeFunction)oClass.Members.Item("Dispose");
            EditPoint oEP = oF.EndPoint.CreateEditPoint();
            oEP.StartOfLine();
            // From the start of the line where Dispose ends, two lines up places the block above
            // the last two lines of the method, so blocks added later end up below earlier ones.
            oEP.LineUp(2);
            oEP.Insert(strBody + "\r\n");
        }


        /// <summary>
        /// Emits the startup code of a main editor form, one of two ways chosen by
        /// bUseSelectBuffer, and in both cases declares the typed card instance field when typed
        /// instances are being generated.
        /// </summary>
        public override void AddBeginFormCode(string strProjectName, string strFormName, string strBaseFormName, string strCardName, bool bUseSelectBuffer, string strClassWrapName)
        {
            string strText;
            // Without a selection buffer the form sets itself up in its constructor: a local
            // application variable is declared one line below the constructor's start, and the
            // creation, Init and InitV calls are appended before its end.
            if (bUseSelectBuffer == false)
            {
                strText = "\t\t\tDalteRia.Application  app;\r\n";
                this.AddLineToFunction(strProjectName, strFormName, strFormName, strText, 1);
                //
                string strAppCfgFile = "./" + strFormName + ".cfg";
                // The application is initialised from the inherited model values: system, program,
                // connection and user names, an empty string argument, the language code written
                // as an enum member name, and 0.
                strText = "\t\t\tapp = DalteRia.Application.Create();\r\n" +
                          "\t\t\tapp.Init(\"" + m_oDalteRia.SystemName + "\", \"" + m_oDalteRia.ProgramName + "\", \"" + m_oDalteRia.ConnectionName + "\", \"" + m_oDalteRia.UserName + "\", \"\", DalteRia.LanguageCode." + m_oDalteRia.LanguageCode.ToString() + ", 0);";
                // For any typed-instance generation mode, registration of all typed instances
                // follows Init, and after InitV the card instance is cast into the m_cinst<Card>
                // field declared at the end of this method.
                if(m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                {
                    strText += "\r\n" + "\t\t\tapp.TypedInstance.RegisterAll(true);";
                }

                strText = strText + "\r\n" +
                          "\t\t\tInitV(app, \"" + strAppCfgFile + "\", \"" + strFormName + "\", \"" + strCardName + "\", null, null);";
                if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                {
                    strText = strText + "\r\n" +
                              "\t\t\tm_cinst" + strCardName + " = CardFramework.CardInstance as " + strClassWrapName + ";";
                }
                this.AddLineToFunction(strProjectName, strFormName, strFormName, strText, -1);

                // The program entry point is pointed at this form as well.
                AddMainFunction(strProjectName, strFormName);
            }
            else
            {
                string strClassWrapLocalVar = "";
                if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                {
                    strClassWrapLocalVar = "m_cinst" + strCardName + ".gi" + m_oDalteRia.Cards.Find(strCardName).ChildCardGroups[0].Name;
                }
                strText = "\t\t\tInitializeComponent();";
                AddConstructor(
                    strProjectName, strFormName,
                    new object[2] { "fatherEditor", "strCardName" },
                    new object[2] { "DalteRia.Framework.Window.frmSBEditorBase", "string" },
                    new object[3] { "fatherEditor", "strCardName", "0" },
                    strText,
                    "",
                    new object[2] { "      Father editor", "       Name of the card attached to the child editor"}
                    );
                // AttachChildEditor is where AddCardGroupInitCode later appends card group setup
                // for forms that are not popups, so it is written here before that happens.
                strText = "\t\t\tbase.AttachChildEditor(ctlFather);";
                if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                {
                    strText +=
                            "\r\n" + "\t\t\tm_cinst" + strCardName + " = CardInstance as " + strClassWrapName + ";";
                }
                this.AddFunction(strProjectName, strFormName, "AttachChildEditor", 
                    vsCMFunction.vsCMFunctionSub, 
                    "override void", 
                    new object[1] { "ctlFather" }, 
                    new object[1] { "Control" }, 
                    "           Attach this child editor to the father editor", 
                    "", 
                    new object[1] { "        Container control" },
                    vsCMAccess.vsCMAccessPublic,
                    strText);
                strText = "\t\t\tbool bRetVal;" + "\r\n" +
                          "" + "\r\n" +
                          "\t\t\tbRetVal = base.SelectItem(arrPK);" + "\r\n" +
                          "\t\t\tif (bRetVal) {" + "\r\n" +
                          "\t\t\t    //TODO: Add user code after selectiong an item" + "\r\n" +
                          "\t\t\t}" + "\r\n" +
                          "\t\t\treturn(bRetVal);";
                this.AddFunction(strProjectName, strFormName, "SelectItem",
                    vsCMFunction.vsCMFunctionSub,
                    "override bool",
                    new object[1] { "arrPK" },
                    new object[1] { "string[]" },
                    "             Select an item using its primary key",
                    "True: Set openned, False: Set not openned",
                    new object[1] { "    Primary key values" },
                    vsCMAccess.vsCMAccessPublic,
                    strText);
                strText = "\t\t\tbool bRetVal;" + "\r\n" +
                          "" + "\r\n" +
                          "\t\t\tbRetVal = base.InsertNewLine(bAtEnd);" + "\r\n" +
                          "\t\t\tif (bRetVal) {" + "\r\n" +
                          "\t\t\t    //TODO: Add user code after inserting a new item" + "\r\n" +
                          "\t\t\t}" + "\r\n" +
                          "\t\t\treturn(bRetVal);";
                this.AddFunction(strProjectName, strFormName, "InsertNewLine",
                    vsCMFunction.vsCMFunctionSub,
                    "override bool",
                    new object[1] { "bAtEnd" },
                    new object[1] { "bool" },
                    "           Insert a new item",
                    "True: Item inserted, False: Error",
                    new object[1] { "    True to insert at the end of the list" },
                    vsCMAccess.vsCMAccessPublic,
                    strText);
                strText = "\t\t\tbool bRetVal;" + "\r\n" +
                          "" + "\r\n" +
                          "\t\t\tbRetVal = base.DuplicateLine();" + "\r\n" +
                          "\t\t\tif (bRetVal) {" + "\r\n" +
                          "\t\t\t    //TODO: Add user code after duplicating the current item" + "\r\n" +
                          "\t\t\t}" + "\r\n" +
                          "\t\t\treturn(bRetVal);";
                this.AddFunction(strProjectName, strFormName, "DuplicateLine",
                    vsCMFunction.vsCMFunctionSub,
                    "override bool",
                    null,
                    null,
                    "             Duplicate the current item",
                    "True: Item duplicated, False: Error",
                    null,
                    vsCMAccess.vsCMAccessPublic,
                    strText);
                strText = "\t\t\tbool bRetVal;" + "\r\n" +
                          "" + "\r\n" +
                          "\t\t\tbRetVal = base.DeleteCurrentLine();" + "\r\n" +
                          "\t\t\tif (bRetVal) {" + "\r\n" +
                          "\t\t\t    //TODO: Add user code after deleting the current item" + "\r\n" +
                          "\t\t\t}" + "\r\n" +
                          "\t\t\treturn(bRetVal);";
                this.AddFunction(strProjectName, strFormName, "DeleteCurrentLine",
                    vsCMFunction.vsCMFunctionSub,
                    "override bool",
                    null,
                    null,
                    "             Delete the current item",
                    "True: Item deleted, False: Error",
                    null,
                    vsCMAccess.vsCMAccessPublic,
                    strText);
                strText = "\t\t\tbool bRetVal;" + "\r\n" +
                          "" + "\r\n" +
                          "\t\t\t//TODO): Add user code before saving the current item" + "\r\n" +
                          "\t\t\tbRetVal = base.SaveLine();" + "\r\n" +
                          "\t\t\tif (bRetVal) {" + "\r\n" +
                          "\t\t\t    //TODO: Add user code after saving the current item" + "\r\n" +
                          "\t\t\t}" + "\r\n" +
                          "\t\t\treturn(bRetVal);";
                this.AddFunction(strProjectName, strFormName, "SaveLine",
                    vsCMFunction.vsCMFunctionSub,
                    "override bool",
                    null,
                    null,
                    "             Save the current item",
                    "True: Item saved, False: Error",
                    null,
                    vsCMAccess.vsCMAccessPublic,
                    strText);

            }
            // The field typed as the wrapper class, named m_cinst<Card>, is added in both
            // branches, since both assign it when typed instances are generated.
            if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
            {
                //" cinstXXX variable declaration
                this.AddVariable(strProjectName, strFormName, "m_cinst" + strCardName, strClassWrapName, vsCMAccess.vsCMAccessPrivate, strCardName + " card instance", false, null);
            }
        }

        /// <summary>
        /// Declares a card group handler field for a group, builds the code that creates or takes
        /// the handler and links it to the group control, then appends that code to OnLoad or
        /// AttachChildEditor.
        /// </summary>
        public override void AddCardGroupInitCode(string strProjectName, string strFormName, string strGrpCtlName, string strGrpName, string strFatherCrdGrpCtl, string strGridName, bool bPopupChildForm, int iChildIndex, bool bUseSelectBuffer)
        {
            string strText;
            string strCrdgrpHandlerName = "m_cgrpHandler" + strGrpName;
            // Add variable declaration for the card group handler object
            this.AddVariable(strProjectName, strFormName, strCrdgrpHandlerName, "DalteRia.Framework.Window.CardGroupHandler", vsCMAccess.vsCMAccessPrivate, strGrpName + " card group manager object", false, null);
            // Add initialization of the card group handler object
            if (strFatherCrdGrpCtl == "")
            {
                strText = "\t\t\t" + strCrdgrpHandlerName + " = Handler;" + "\r\n" +
                          "\t\t\t" + strGrpCtlName + ".CardGroupHandler = " + strCrdgrpHandlerName + ";";
            }
            else
            {
                // A child group owns the handler it creates, so a Dispose block is added that
                // disposes it and clears the field when it is set.
                string strDeleteCrdGrpHandler = "\t\t\t\tif (" + strCrdgrpHandlerName + " != null) {" + "\r\n" +
                                                "\t\t\t\t\t" + strCrdgrpHandlerName + ".Dispose();" + "\r\n" +
                                                "\t\t\t\t\t" + strCrdgrpHandlerName + " = null;" + "\r\n" +
                                                "\t\t\t \t}";
                this.AddToDispose(strProjectName, strFormName, strDeleteCrdGrpHandler);




                // The child handler is built from the father group control and the group found by
                // name on the card, with true as its last argument.
                strText = "\t\t\t" + strCrdgrpHandlerName + " = new DalteRia.Framework.Window.CardGroupHandler(" + strFatherCrdGrpCtl + ", CardGroup.Card.FindCardGroup(\"" + strGrpName + "\"), true);" + "\r\n" +
                            "\t\t\t" + strGrpCtlName + ".CardGroupHandler = " + strCrdgrpHandlerName + ";";
            }

            
            // An optional grid becomes the handler's line list, e.g.
            // "m_cgrpHandlerLot.LineListHandler = gridLot;".
            if (strGridName != "")
            {
                //" m_cgrpHandlerLot.LineListHandler = gridLot;
                strText = strText + "\r\n" +
                            "\t\t\t" + strCrdgrpHandlerName + ".LineListHandler = " + strGridName + ";";
            }
            // Popup child forms run this setup in OnLoad, which AddBeginChildCode creates; other
            // forms run it in AttachChildEditor, which the selection-buffer path of
            // AddBeginFormCode creates. The target method must exist before this is called.
            if (bPopupChildForm == true)
            {
                this.AddLineToFunction(strProjectName, strFormName, "OnLoad", strText, -1);
            }
            else
            {
                this.AddLineToFunction(strProjectName, strFormName, "AttachChildEditor", strText, -1);
            }
        }

        public override void AddCardGroupCleanCode(string strProjectName, string strFormName, string strGrpCtlName, string strGrpName)
        {
            string strText;
            // Appended to OnFormClosing, which must already be in the form class: closing is
            // cancelled when the group's current line fails validation, and a close already
            // cancelled is left as it is.
            strText = "\t\t\tif (e.Cancel == false) {" + "\r\n" +
                      "\t\t\t\te.Cancel = !" + strGrpCtlName + ".ValidateCurLine();" + "\r\n" +
                      "\t\t\t}";
            this.AddLineToFunction(strProjectName, strFormName, "OnFormClosing", strText, -1);
        }

        /// <summary>
        /// Sets up a popup child editor: a constructor taking the top editor and the father card
        /// group handler, and an OnLoad override that AddCardGroupInitCode later extends.
        /// </summary>
        public override void AddBeginChildCode(string strProjectName, string strFormName, string strBaseFormName, string[] arrCrdGrpName, bool bUseSelectBuffer)
        {
            //" frmPOLine
            string strText;
            string strCrdgrp;
            // The fourth base argument is an expression that looks up the first listed card group
            // by name on the father handler's card, so arrCrdGrpName must hold at least one name.
            strCrdgrp = "crdGrpFather.CardGroup.Card.FindCardGroup(\"" + arrCrdGrpName[0] + "\")";
            strText = "\t\t\tInitializeComponent();";
            this.AddConstructor(
                strProjectName, strFormName,
                new object[2] { "fatherEditor", "crdGrpFather" },
                new object[2] { "DalteRia.Framework.Window.frmSBEditorBase", "DalteRia.Framework.Window.CardGroupHandler" },
                new object[4] { "fatherEditor", "crdGrpFather", strCrdgrp, "true" },
                strText,
                "",
                new object[2] { "     Top editor form", "  Father card group handler" }
            );
            this.AddFunction(strProjectName, strFormName, "OnLoad",
                vsCMFunction.vsCMFunctionSub,
                "override void",
                new object[1] { "e" },
                new object[1] { "System.EventArgs" },
                "           Raise the load event",
                "",
                new object[1] { "        Event arguments" },
                vsCMAccess.vsCMAccessProtected,
                "base.OnLoad(e);");
        }

        public override void AddEndChildCode(string strProjectName, string strFormName, bool bUseSelectBuffer)
        {
        }

        /// <summary>
        /// Finds a member name not yet used in the Designer class. Once a candidate clashes, the
        /// next candidates are built from the unadjusted strCtlName plus a counter: if "grid" is
        /// taken it tries "grid1", then "grid2", until no class member has that name.
        /// </summary>
        protected override string GetUniqueCtlName(string strProjectName, string strFormName, string strCtlName)
        {
            string strCtlRegName;
            Project oPrj;
            ProjectItem oPI;
            int iCpt = 1;
            strCtlRegName = this.AdjustComponentName(strCtlName, "Control1");
            oPrj = GetProject(strProjectName);
            oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            oPI = oPI.ProjectItems.Item(strFormName + ".Designer.cs"); // Get the Designer.cs
            //
            FileCodeModel oFCM = oPI.FileCodeModel;
            //
            CodeElements arrElem = oFCM.CodeElements; // NamespaceMembers
            CodeNamespace oNS = Utility.FindCodeElement(arrElem, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            CodeClass oClass = oNS.Members.Item(1) as CodeClass;
            bool bDone = false;
            while (bDone == false)
            {
                bDone = true;
                // The whole member list is checked on every pass, so a name is accepted only when
                // nothing in the class matches it.
                foreach (CodeElement oElem1 in oClass.Members) // "this.dataGrid1" statement
                {
                    if (oElem1.Name == strCtlRegName)
                    {
                        bDone = false;
                    }
                }
                if (bDone == false)
                {
                    strCtlRegName = strCtlName + iCpt;
                    iCpt = iCpt + 1;
                }
            }
            return (strCtlRegName);
        }

        /// <summary>
        /// Picks a form name whose ".cs" item is not among the project's top-level items. As with
        /// controls, the first clash switches to strFormName plus a counter: "frmMain", then
        /// "frmMain1", "frmMain2".
        /// </summary>
        protected override string GetUniqueFormName(string strProjectName, string strFormName)
        {
            string strFormRegName;
            Project oPrj;
            int iCpt = 1;
            strFormRegName = this.AdjustComponentName(strFormName, "Form1");
            oPrj = GetProject(strProjectName);
            bool bDone = false;
            while (bDone == false)
            {
                bDone = true;
                foreach (ProjectItem oPI in oPrj.ProjectItems) // ex. oPI.Name = kodMacro.cs"
                {
                    if (oPI.Name == strFormRegName + ".cs")
                    {                        
                        bDone = false;
                        break;
                    }
                }
                if (bDone == false)
                {
                    strFormRegName = strFormName + iCpt;
                    iCpt = iCpt + 1;
                }
            }
            return (strFormRegName);
        }

        public override void AddCallToChildForm(string strProjectName, string strFormName, string strChildName, string strBtnName, string strCrdgrpFather, bool bUseSelectBuffer, bool bInMainForm)
        {
            string strText;
            strText = "\t\t\tusing (" + strChildName + " frm = new " + strChildName + "(FatherEditor, " + strCrdgrpFather + ")) {" + "\r\n" +
                    "\t\t\t\tfrm.ShowDialog();" + "\r\n" +
                    "\t\t\t}";
            //" mnuTarifDetailExtChList_Click
            this.AddFunction(strProjectName, strFormName, strBtnName + "_Click",
                vsCMFunction.vsCMFunctionSub,
                "void",
                new object[2] { "sender", "e" },
                new object[2] { "Object", "EventArgs" },
                "        Handle the " + strBtnName + " button click event",
                "",
                new object[2] { "  Event sender", "       Event arguments" },
                vsCMAccess.vsCMAccessPrivate,
                strText,
                strBtnName,
                "Click");
        }

        /// <summary>
        /// Adds a field through the code model; position 0 places it at the start of the class, so
        /// fields added later appear above earlier ones.
        /// </summary>
        protected override void AddVariable(string strProjectName, string strFormName, string strVarName, string strVarType, vsCMAccess eAccess, string strComment, bool bIsConstant, string strInitValue)
        {
            Project oPrj;
            ProjectItem oPI;
            CodeClass oClass;
            CodeVariable oCVar;
            oPrj = GetProject(strProjectName);
            oPI = oPrj.ProjectItems.Item(strFormName + ".cs");
            CodeNamespace oNS = Utility.FindCodeElement(oPI.FileCodeModel.CodeElements, vsCMElement.vsCMElementNamespace) as CodeNamespace;
            oClass = oNS.Members.Item(1) as CodeClass;
            oCVar = oClass.AddVariable(strVarName, strVarType, 0, eAccess, null);
            oCVar.IsConstant = bIsConstant;
            // The constant flag and initial value are applied after creation; callers in this
            // class pass false and null.
            oCVar.InitExpression = strInitValue;
        }

        /// <summary>
        /// Points the Program.cs line that contains "Application.Run" at a new instance of the
        /// given form.
        /// </summary>
        private void AddMainFunction(string strProjectName, string strMainFormName)
        {
            this.ReplaceLineInProjItem(strProjectName, "Program.cs", "Application.Run", "Application.Run(new " + strMainFormName + "());" + "\r\n");
        }

        /// <summary>
        /// Builds the top-level selection-buffer form: optional typed instance class for its card,
        /// the form on a list-view editor base chosen by the inherited flag, the info component,
        /// startup code and the program entry point.
        /// </summary>
        protected override void AddMainSBForm(string strProjectName, string strCardName, string strSBFormName, string strSBCardName, string strChildFormName, string strClassWrapName)
        {
            if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
            {
                //" TargetDelegDetail.DelegDetail.cs
                this.GenCardTypedInstance(strProjectName, strSBCardName);
            }

            //" frmTarifDetailSBExt
            this.AddForm(
                strProjectName,
                strSBFormName,
                m_bUseDotNetBar ? "DalteRia.Framework.Window.Ext.frmListViewSBEditor" : "DalteRia.Framework.Window.frmSBEditorListView",
                new object[2] { "Name", "ClientSize" },
                new object[2] { "String", "Object" },
                new object[2] { strSBFormName, "Size(700, 580)" }
            );
            //" dalteRia
            this.AddControl(strProjectName, strSBFormName, "repInfo", "DalteRia.DalteRiaInfo", null
                                            , null, null);
            //" frmUpdSBExt0Load
            string strText;
            // The startup code is guarded by DesignMode so it runs only at run time. It creates
            // the application from resources, registers typed instances, initialises the editor
            // with "<project>.cfg", and installs the selection buffer with a factory that opens
            // strChildFormName for strCardName.
            strText = "            DalteRia.Application app;" + "\r\n" +
                      "" + "\r\n" +
                      "            if (!DesignMode) {" + "\r\n" +
                      "                app = DalteRia.Application.CreateFromRes();" + "\r\n" +
                      "                app.TypedInstance.RegisterAll(true);" + "\r\n" +
                      "                InitEditor(app, new DalteRia.Toolkit.Window.UIConfigurationHelper(\"" + strProjectName + ".cfg\"), null, null);" + "\r\n" +
                      "                InitSelectionBuffer(\"" + strSBCardName + "\", new DalteRia.Framework.Window.SingleChildEditorFactory(this, \"" + strCardName + "\", typeof(" + strChildFormName + ")));" + "\r\n" +
                      "            }";
            // Appended at the end of the new form's constructor, found by the form name.
            this.AddLineToFunction(strProjectName, strSBFormName, strSBFormName, strText, -1);
            //
            this.AddMainFunction(strProjectName, strSBFormName);
        }

        protected override int GetLanguage()
        {
            return (1);
        }

        /// <summary>
        /// Hands the typed-instance settings to the shared generator along with a C# code
        /// generator; the web-service adapter flag is true only in TypedInstAndWSAdapter mode, and
        /// existing files are replaced without asking.
        /// </summary>
        protected override void GenCardTypedInstance(string strPrjName, string strCardName)
        {
            Project prj = Utility.GetProject(m_vsApp, strPrjName);
            Utility.GenCardTypedInstance(prj,
                                         m_genTypedInstParam.m_strCardInstClassPrefix,
                                         m_genTypedInstParam.m_strGroupInstClassPrefix,
                                         m_genTypedInstParam.m_strGroupInstPropPrefix,
                                         m_genTypedInstParam.m_strFieldPropPrefix,
                                         m_genTypedInstParam.m_strNamespace,
                                         m_genTypedInstParam.m_strRootNamespace,
                                         m_genTypedInstParam.m_strCardInstBaseClass,
                                         m_genTypedInstParam.m_strGroupInstBaseClass,
                                         new DalteRia.Toolkit.TypedInstanceGenForCS(),
                                         (m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter),
                                         m_oDalteRia.Cards[strCardName],
                                         Utility.ReplaceFileModeE.sdReplaceWithoutAsk,
                                         string.Empty, // no begin tag
                                         true);
        }
        /// <summary>
        /// Like the card variant, but for one group looked up by name and without the card base
        /// class or the final flag.
        /// </summary>
        protected override void GenGroupTypedInstance(string strPrjName, string strGroupName)
        {
            Project prj = Utility.GetProject(m_vsApp, strPrjName);
            Utility.GenGroupTypedInstance(prj,
                m_genTypedInstParam.m_strCardInstClassPrefix,
                m_genTypedInstParam.m_strGroupInstClassPrefix,
                m_genTypedInstParam.m_strGroupInstPropPrefix,
                m_genTypedInstParam.m_strFieldPropPrefix,
                m_genTypedInstParam.m_strNamespace,
                m_genTypedInstParam.m_strRootNamespace,                
                m_genTypedInstParam.m_strGroupInstBaseClass,
                new DalteRia.Toolkit.TypedInstanceGenForCS(),
                m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter,
                m_oDalteRia.Groups[strGroupName],
                Utility.ReplaceFileModeE.sdReplaceWithoutAsk,
                string.Empty); // no begin tag
        }

        /// <summary>
        /// Fills the typed-instance namespace only when it is empty: first from the project's root
        /// namespace, and if that is empty too, from the project name.
        /// </summary>
        protected override void SetTypedInstNamespace(string strProjectName)
        {
            if (m_genTypedInstParam.m_strNamespace == string.Empty)
            {
                m_genTypedInstParam.m_strNamespace = Utility.GetProjectRootNamespace(m_vsApp, strProjectName);
                if (m_genTypedInstParam.m_strNamespace == string.Empty)
                    m_genTypedInstParam.m_strNamespace = strProjectName;
            }

        }

    }
}
