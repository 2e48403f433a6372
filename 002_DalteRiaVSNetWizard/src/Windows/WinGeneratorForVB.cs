/*
 * Generates Visual Basic Windows Forms code inside an open Visual Studio project through the
 * EnvDTE automation model. Each form is a .vb code file with a nested .Designer.vb file. Control
 * fields, property assignments and AddRange calls are written into InitializeComponent of the
 * designer file. Functions, constructors, event handlers and fields go into the class of the code
 * file. The higher-level methods build on the lower-level ones, so order matters: AddForm must run
 * before AddControl, and a function must exist before lines are added to it by name. m_iTabIndex
 * is shared state: AddForm resets it and each tab-indexed control takes the next value.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

using EnvDTE;
using VSLangProj;
using DalteRia;
using DalteRia.Toolkit;

using CardDefinition = DalteRia.CardDefinition;
using CardGroupDefinition = DalteRia.CardGroupDefinition;
using FieldDefinition = DalteRia.FieldDefinition;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.Windows
{
	/// <summary>
	/// Visual Basic implementation of the generator hooks. Every public method finds its target by
	/// project name plus form name, then edits text through EditPoints or the code model.
	/// </summary>
	internal class WinGeneratorForVB : WinGeneratorBase
	{
		/// <summary>
		/// All arguments are passed unchanged to the base constructor.
		/// </summary>
		public WinGeneratorForVB(DTE vsApp, IApplication oRep, Label lblStatus, bool bUseBar, Utility.GenTypedInstParam genTypedInstParam)
            : base(vsApp, oRep, lblStatus, bUseBar, genTypedInstParam)
		{}

        /// <summary>
        /// The directory argument is ignored. The project is looked up by name in the running DTE
        /// instance instead of being created.
        /// </summary>
        protected override Project CreateProject(string strProjectDir, string strProjectName)
        {
            return Utility.GetProject(m_vsApp, strProjectName);
        }

		//////////////////////////////////////////////////////////////////////////
		//AddControl
		public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName, string strCollName, string strCollType, bool bDeclareIt)
		{
			// Gets the project the form belongs to, by name.
			Project prj = GetProject(strProjectName);

			// The designer file is a child item of the form's code file, so it is reached through
			// the code file item's own ProjectItems.
			ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");
			projItemForm = projItemForm.ProjectItems.Item(strFormName + ".Designer.vb");
			
			// DTE collections are 1-based, so Item(1) is the first code element of the designer
			// file, taken as the form class.
			CodeClass clsForm = projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
			CodeFunction func = (CodeFunction)clsForm.Members.Item("InitializeComponent");

			// The start point sits on the InitializeComponent declaration line. After StartOfLine,
			// a declaration inserted here lands just above the method, at class level.
			EditPoint startOfBody = func.StartPoint.CreateEditPoint();
			EditPoint endOfBody = func.EndPoint.CreateEditPoint();
            startOfBody.StartOfLine();
			
			//Insert variable declaration
			if(bDeclareIt)
                {startOfBody.Insert("\tFriend WithEvents " + strCtlName + " As " + strCtlType + "\r\n");}
			
			//Insert the line in "InitializeComponent" method
			FindText(ref startOfBody, endOfBody, "'");
            startOfBody.StartOfLine();
            if (bDeclareIt)
            {
                // Only the DalteRiaInfo component is given the form's components container in its
                // constructor. Every other type gets an empty constructor call.
                if (strCtlType == "DalteRia.DalteRiaInfo")
                    {startOfBody.Insert("\t\t\tMe." + strCtlName + " = New " + strCtlType + "(components)\r\n");}
                else
                    {startOfBody.Insert("\t\t\tMe." + strCtlName + " = new " + strCtlType + "()\r\n");}
            }
			// This three-line comment block holding the control name is what later calls search
			// for as "'" plus the name, to find where this control's section is.
			string strToInsert = "\t\t'\r\n" + 
								 "\t\t'" + strCtlName + "\r\n" +
								 "\t\t'\r\n";
			startOfBody.Insert(strToInsert);

			//Set the control's properties
			if(aPropNames != null)
			{
				// The three property arrays are parallel and indexed together, so they need equal
				// lengths. Only aPropNames is checked for null. Example: {"Text"}, {"String"},
				// {"OK"} for btnOk writes a line of Me.btnOk.Text = "OK".
				for(int i=0; i<(aPropNames.Length);i++)
				{
					startOfBody.Insert("\t\t" + FormatPropLine(strCtlName, aPropNames[i].ToString(), aPropTypes[i].ToString(), aPropValues[i].ToString()));
					startOfBody.Insert("\r\n");
				}
			}
			
			//Set the control's TabIndex property if it's needed so
			if(strCtlType != "MainMenu" && strCtlType != "MenuItem" &&
			   strCtlType != "StatusBar" && strCtlType != "StatusBarPanel" && 
               strCtlType != "DalteRia.DalteRiaInfo")
            {
				startOfBody.Insert("\t\t" + FormatPropLine(strCtlName, "TabIndex", "Integer", m_iTabIndex.ToString()));
				startOfBody.Insert("\r\n");
				m_iTabIndex ++;	
			}
			
			//Manage container control collection
			if(strCtlType == "MainMenu")
			{
				//Set to form menu
				strToInsert = "'" + strFormName;
				// The search runs forward from the current edit point for the form's marker
				// comment.
				if(FindText(ref startOfBody, endOfBody, strToInsert))
				{
					// The match is on the middle line of the three-line block. Two lines down is
					// the first line after the closing apostrophe line.
					startOfBody.LineDown(2);
					startOfBody.Insert("Me.Menu = " + strCtlName + "\r\n\t\t");
				}
			}
			else if(strCtlType != "DalteRia.DalteRiaInfo")
			{
				// strMarker names the comment block whose section will receive a new AddRange
				// line.
				string strMarker;
				// With no parent, the control joins the form's own collection. With a parent, it
				// joins that control's collection.
				if(strParentName == null || strParentName == "")
				{
					strToInsert = "Me." + strCollName + ".AddRange(";
					strToInsert += "New System.Windows.Forms." + strCollType + "() {";
					strMarker = "'" + strFormName;
				}
				else
				{
					// Example: parent pnlTop, collection Controls, type Control gives
					// Me.pnlTop.Controls.AddRange(New System.Windows.Forms.Control() {.
					strToInsert = "Me." + strParentName + "." + strCollName + ".AddRange(";
					strToInsert += "New System.Windows.Forms." + strCollType + "() {";
					strMarker = "'" + strParentName;
				}
				
				//Add to an existing AddRange call if there is one
				func = (CodeFunction)clsForm.Members.Item("InitializeComponent");
				// If an AddRange call for the same owner and collection already exists, the new
				// name is spliced in right after its opening brace, followed by a comma. Example:
				// {Me.btnOk}) becomes {btnCancel,Me.btnOk}). The later control therefore comes
				// first, and the method returns without adding a new line.
				if(ReplaceFuncText(func, strToInsert, strToInsert + strCtlName + ","))
				{
				    return;
				}	
				
				// Otherwise a new one-element AddRange line goes two lines below the owner's
				// marker, past the block's closing apostrophe line. If the marker is not found,
				// nothing is added.
				if (FindText(ref startOfBody, endOfBody, strMarker))
				{
					startOfBody.LineDown(2);
                    startOfBody.Insert(strToInsert + "Me." + strCtlName + "})\r\n\t\t");
				}
			}
		}
        /// <summary>
        /// Shortest form: the control has no parent, joins the form's Controls collection as
        /// Control, and gets declared.
        /// </summary>
        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues)
        {
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, null, "Controls", "Control", true);
        }
        /// <summary>
        /// The collection element type defaults to Control, and the control is declared.
        /// </summary>
        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName, string strCollName)
        {
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, strParentName, strCollName, "Control", true);
        }
        /// <summary>
        /// Same as the full overload, with the field declaration always written.
        /// </summary>
        public override void AddControl(string strProjectName, string strFormName, string strCtlName, string strCtlType, object[] aPropNames, object[] aPropTypes, object[] aPropValues, string strParentName, string strCollName, string strCollType)
        {
            AddControl(strProjectName, strFormName, strCtlName, strCtlType, aPropNames, aPropTypes, aPropValues, strParentName, strCollName, strCollType, true);
        }

		//AddForm
		public override void AddForm(string strProjectName, string strFormName, string strBaseFormName, object[] aPropNames, object[] aPropTypes, object[] aPropValues)
		{
			// The base class receives the form name with the .vb extension already appended.
			base.AddForm(strProjectName, strFormName + ".vb", strBaseFormName, aPropNames, aPropTypes, aPropValues);

			// Each new form restarts tab numbering at 0 for its controls.
			m_iTabIndex = 0;
			Project prj = GetProject(strProjectName);

			//Add code file from template
			string strTemplateFile = Utility.GetFormTemplateFileName(false, ProgramLanguageE.sdVisualBasic);
			prj.ProjectItems.AddFromTemplate(strTemplateFile, strFormName + ".vb");
			
			// The file path is built from the folder that holds the project file. Example: project
			// App\App.vbproj and form frmMain give App\frmMain.vb.
			string strFileName = Path.Combine(Path.GetDirectoryName(prj.FullName), strFormName + ".vb");
			ReplaceFormTags(strFileName, strFormName, strProjectName);
			
			//Add designer file from template
			strTemplateFile = Utility.GetFormTemplateFileName(true, ProgramLanguageE.sdVisualBasic);
			prj.ProjectItems.AddFromTemplate(strTemplateFile, strFormName + ".Designer.vb");
			strFileName = Path.Combine(Path.GetDirectoryName(prj.FullName), strFormName + ".Designer.vb");
			ReplaceFormTags(strFileName, strFormName, strProjectName);

			// The designer item is reached through the code file item, the same way AddControl
			// finds it.
			ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");
			projItemForm = projItemForm.ProjectItems.Item(strFormName + ".Designer.vb");
            CodeClass clsForm = projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;

			//Adjust base form
			ReplaceText(clsForm.StartPoint.CreateEditPoint(), clsForm.EndPoint.CreateEditPoint(), "Inherits System.Windows.Forms.Form", "Inherits " + strBaseFormName);

			//Add code to InitializeComponent method
			CodeFunction func = (CodeFunction)clsForm.Members.Item("InitializeComponent");
			// The edit point moves to the start of the line just above InitializeComponent's
			// closing line. Whatever that line holds stays after the form's section.
			EditPoint edtPoint = func.EndPoint.CreateEditPoint();
			edtPoint.StartOfLine();
			edtPoint.LineUp(1);

			string strToInsert = "\t\t'\r\n" + 
								 "\t\t'" + strFormName + "\r\n" +
								 "\t\t'\r\n";
			edtPoint.Insert(strToInsert);

			// Here the property arrays must not be null. The owner is Me, so lines come out as
			// Me.Name = "frmList" or Me.ClientSize = New Size(700, 580).
			for(int i=0; i<(aPropNames.Length);i++)
			{
				edtPoint.Insert("\t\t" + FormatPropLine("Me", aPropNames[i].ToString(), aPropTypes[i].ToString(), aPropValues[i].ToString()));
				edtPoint.Insert("\r\n");
			}
		}

		//Set the application's main form
        private void AddMainFunction(string strProjectName, string strMainFormName)
        {
            string strProjFormat = "Me.MainForm = Global." + strProjectName + "." + strMainFormName + "\r\n";
            ReplaceLineInProjItem(strProjectName, "Application.Designer.vb", "Me.MainForm", strProjFormat);
            ReplaceLineInProjItem(strProjectName, "Application.myapp", "<MainForm>", "<MainForm>" + strMainFormName + "</MainForm>\r\n");
		}

		/// <summary>
		/// Builds a complete selection-buffer main form in this order: typed instance sources if
		/// enabled, the form, the repository info component, start-up code in New, and finally
		/// registration as the main form. AddControl needs the designer file that AddForm creates,
		/// so AddForm must come first.
		/// </summary>
		protected override void AddMainSBForm(string strProjectName, string strCardName, string strSBFormName, string strSBCardName, string strChildFormName, string strClassWrapName)
		{
			if(m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
			{
				GenCardTypedInstance(strProjectName, strSBCardName);
			}
            
			//Add the form									
			AddForm(strProjectName, strSBFormName, m_bUseDotNetBar ? "DalteRia.Framework.Window.Ext.frmListViewSBEditor" : "DalteRia.Framework.Window.frmSBEditorListView", new object[]{"Name", "ClientSize"}, new object[]{"String", "Object"},new object[]{strSBFormName, "Size(700, 580)"});	

			//Add the repository information component									
			AddControl(strProjectName, strSBFormName, "repInfo", "DalteRia.DalteRiaInfo", null, null, null);

			//Add the code to the new sub
			string strCode = "            Dim app As DalteRia.Application\r\n\r\n" +
							 "            If Not DesignMode Then\r\n" +
							 "                app = DalteRia.Application.CreateFromRes()\r\n" +
							 "                app.TypedInstance.RegisterAll(True)\r\n" +
                             "                InitEditor(app, New DalteRia.Toolkit.Window.UIConfigurationHelper(\"" + strProjectName + ".cfg\"), Nothing, Nothing)\r\n" +
                             "                InitSelectionBuffer(\"" + strSBCardName + "\", New DalteRia.Framework.Window.SingleChildEditorFactory(Me, \"" + strCardName + "\", GetType(" + strChildFormName + ")))\r\n" +
							 "            End If";

			// With no line position given, the code is appended just before the end line of the
			// Sub New that must already exist in the code file.
			AddLineToFunction(strProjectName, strSBFormName, "New", strCode);

			AddMainFunction(strProjectName, strSBFormName);
		}

		/// <summary>
		/// Builds one VB assignment line. A non-Me owner is prefixed with Me. A String value is
		/// quoted, and its inner quotes are doubled as VB requires. Example: owner lbl, value Say
		/// "hi" gives Me.lbl.Text = "Say ""hi""". An Integer value is written as is, and an Object
		/// value gets New in front. Any other type leaves the right side empty.
		/// </summary>
		private string FormatPropLine(string strOwner, string strPropName, string strPropType, string strPropValue)
		{
			string strRetVal = strOwner + "." + strPropName + " = ";
			if(strOwner != "Me"){strRetVal = "Me." + strRetVal;}
			switch(strPropType)
			{
			case "String":
				strRetVal = strRetVal + "\"" + strPropValue.Replace("\"", "\"\"") + "\"";
				break;
			case "Integer":
				strRetVal = strRetVal + strPropValue;
				break;
			case "Object":
				strRetVal = strRetVal + "New " + strPropValue;
				break;
			}
			return strRetVal;		
		}

		//Retrieve a property
		public override string GetProperty(string strProjectName, string strFormName, string strCtlName, string strPropName)
		{
			string strValue = "";
			Project prj = GetProject(strProjectName);

			ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");		
			projItemForm = projItemForm.ProjectItems.Item(strFormName + ".Designer.vb");
			
			CodeClass clsForm = projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
			CodeFunction func = (CodeFunction)clsForm.Members.Item("InitializeComponent");

			EditPoint startOfBody = func.StartPoint.CreateEditPoint();
			EditPoint endOfBody = func.EndPoint.CreateEditPoint();

			string strSearch;
			if(strCtlName == "Me")
				{strSearch = "Me." + strPropName;}
			else
				{strSearch = "Me." + strCtlName + "." + strPropName;}

			if(FindText(ref startOfBody, endOfBody, strSearch))
			{
				startOfBody.StartOfLine();
				
				// GetLines from the current line to the next returns just the current line's text.
				strSearch = startOfBody.GetLines(startOfBody.Line, startOfBody.Line + 1);
				int iPos = strSearch.IndexOf("=") + 1;

				if(iPos > 0)
				{
					//First search for New, if found it's an object property
					int iPosObj = strSearch.IndexOf("New", iPos);
					if(iPosObj > 0)
					{
						//New object found -> retrieve its value
						strValue = strSearch.Substring(iPosObj + 4).Trim();
						
					}
					else
					{
						strValue = strSearch.Substring(iPos).Trim();
					}
				}
			}
			return strValue;
		}
		
		//Defines a control's property
		public override void SetProperty(string strProjectName, string strFormName, string strCtlName, string strPropName, string strPropType, string strPropValue)
		{
			Project prj = GetProject(strProjectName);

			ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");		
			projItemForm = projItemForm.ProjectItems.Item(strFormName + ".Designer.vb");

			CodeClass clsForm = projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
			CodeFunction func = (CodeFunction)clsForm.Members.Item("InitializeComponent");

			EditPoint startOfBody = func.StartPoint.CreateEditPoint();
			EditPoint endOfBody = func.EndPoint.CreateEditPoint();

			// An empty control name means the form itself. The rest of the method then uses Me as
			// the owner.
			strCtlName = (strCtlName == "") ? "Me" : strCtlName;
			string strSearch;
			if(strCtlName == "Me")
				{strSearch = "Me." + strPropName;}
			else
				{strSearch = "Me." + strCtlName + "." + strPropName;}

			// Only the first matching assignment is rewritten. If the property was never assigned,
			// nothing is written.
			if(FindText(ref startOfBody, endOfBody, strSearch))
			{
				// The matched line's text is read. That many characters are then deleted from the
				// edit point, and the new assignment goes in their place with a line break and a
				// tab.
				strSearch = startOfBody.GetLines(startOfBody.Line, startOfBody.Line + 1);
				startOfBody.Delete(strSearch.Length);
				startOfBody.Insert(FormatPropLine(strCtlName, strPropName, strPropType, strPropValue) + "\r\n\t");
			}
		}

		/// <summary>
		/// Writes a VB XML doc comment at the edit point. The summary reads Name:comment. One param
		/// tag is written per parameter when both arrays are given, so aParamComment needs at least
		/// as many entries as aParam. A returns block is written only when strReturnComment is not
		/// empty.
		/// </summary>
		private void AddFunctionHeader(EditPoint ep, string strFuncName, string strFuncComment, string strReturnComment, object[] aParam, object[] aParamComment)
        {
			ep.Insert("\t''' <summary>\r\n");
            ep.Insert("\t''' " + strFuncName + ":" + strFuncComment + "\r\n");
            ep.Insert("\t''' </summary>\r\n");
			if(aParam != null && aParamComment != null)
			{
				for(int i=0; i<(aParam.Length);i++)
				{
					ep.Insert("\t''' <param name=\"" + aParam[i] + "\">" + aParamComment[i] + "</param>\r\n");
				}
            }
            if(strReturnComment != "")
            {
                ep.Insert("\t''' <returns>\r\n");
                ep.Insert("\t''' " + strReturnComment + "\r\n");
                ep.Insert("\t''' </returns>\r\n");
            }
		}

		//Add a function declaration
		public override void AddFunction (string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment, vsCMAccess eAccess, string strBody, string strCtlEvent, string strEvent, string strEventType, bool bAddDelegate)
		{
			string strFull = "";
			string strCode;
			// Only Private, Public and Protected produce a keyword. Any other access value, such
			// as vsCMAccessDefault from the shorter overloads, leaves no modifier.
			switch (eAccess)
			{
				case vsCMAccess.vsCMAccessPrivate:
					strFull = "Private";
					break;
				case vsCMAccess.vsCMAccessPublic:
					strFull = "Public";
					break;
				case vsCMAccess.vsCMAccessProtected:
					strFull = "Protected";
					break;
			}			

			// The Virtual flag is turned into Overrides. Example: Public with Virtual|Function,
			// name SaveLine and return type Boolean gives Public Overrides Function SaveLine() As
			// Boolean.
			if((eKind & vsCMFunction.vsCMFunctionVirtual) != 0)
			{
				strFull = strFull + " Overrides";
			}
			
			// Sub takes precedence over Shared. Shared alone gives Shared Sub, and anything else
			// gives Function. The closing keyword below follows the same order.
			if((eKind & vsCMFunction.vsCMFunctionSub) != 0)
			{
				strFull = strFull + " Sub";
			}
			else if((eKind & vsCMFunction.vsCMFunctionShared) != 0)
			{
				strFull = strFull + " Shared Sub";
			}
			else
			{
				strFull = strFull + " Function";
			}
			
			strFull = strFull + " " + strName + "(";
			if (aParamNames != null)
			{
				// The first parameter is written before the loop. A non-null name array must
				// therefore have at least one element, and aParamTypes must match it.
				strFull = strFull + aParamNames[0] + " As " + aParamTypes[0];
				for(int i=1; i<(aParamNames.Length);i++)
				{
					strFull = strFull + ", " + aParamNames[i] + " As " + aParamTypes[i];
				}
			}
			strFull = strFull + ")";
			if(strRetType != "")
			{
				strFull = strFull + " As " + strRetType;
			}

			// A non-empty event name wires the method to the event. An empty control name means
			// Me. Without bAddDelegate a Handles clause is added, for example Handles btnOk.Click.
			// With it, an AddHandler line is appended to New and a matching RemoveHandler line
			// goes into Dispose.
			if(strEvent != "")
			{
				strCtlEvent = (strCtlEvent == "") ? "Me" : strCtlEvent;
				if (!bAddDelegate)
				{
					strFull = strFull + " Handles " + strCtlEvent + "." + strEvent;
				}
				else
				{
					strCode = "\t\tAddHandler " + strCtlEvent + "." + strEvent + ", AddressOf " + strName;
					AddLineToFunction(strProjectName, strFormName, "New", strCode);
					if (bAddDelegate)
					{
						strCode = "\t\t\tRemoveHandler " + strCtlEvent + "." + strEvent + ", AddressOf " + strName;
						AddToDispose (strProjectName, strFormName, strCode);
					}
				}
			}

			// New functions go into the code file, not the designer file.
			Project prj = GetProject (strProjectName);
			ProjectItem projItemForm = prj.ProjectItems.Item (strFormName + ".vb");
			CodeClass clsForm = projItemForm.FileCodeModel.CodeElements.Item (1) as CodeClass;
			
			// Text is inserted at the start of the class's closing line, so each function lands
			// just before End Class, after any added earlier.
			EditPoint endOfBody = clsForm.EndPoint.CreateEditPoint ();
			endOfBody.StartOfLine ();
			
			AddFunctionHeader(endOfBody, strName, strFuncComment, strReturnComment, aParamNames, aParamComment);

			endOfBody.Insert("\t" + strFull + "\r\n");
			if (strBody != "") 
				{endOfBody.Insert(strBody + "\r\n");}

			if((eKind & vsCMFunction.vsCMFunctionSub) != 0)
			{
				endOfBody.Insert("\tEnd Sub\r\n");
			}
			else if((eKind & vsCMFunction.vsCMFunctionShared) != 0)
			{
				endOfBody.Insert("\tEnd Sub\r\n");
			}
			else
			{
				endOfBody.Insert("\tEnd Function\r\n");
			}
		}
		/// <summary>
		/// The shorter overloads fill in default access, empty body and event strings, the
		/// EventHandler type, and no delegate wiring.
		/// </summary>
		public override void AddFunction(string strProjectName, string strFormName, string strName, vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes, string strFuncComment, string strReturnComment, object[] aParamComment)
        {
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

        //Add a constructor 
        public override void AddConstructor(string strProjectName, string strFormName, object[] aParamNames, object[] aParamTypes, object[] aBaseParamNames, string strBody, string strFuncComment, object[] aParamComment)
        {
            // The constructor goes into the code file class.
            Project prj = GetProject(strProjectName);
            
            ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");
            CodeClass clsForm = projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
            
            EditPoint startOfBody = clsForm.StartPoint.CreateEditPoint();
            startOfBody.StartOfLine();
            // Starts two lines below the class declaration line, so the constructor goes in ahead
            // of the existing members.
            startOfBody.LineDown(2);
            string strFull = "public Sub New(";
            if (aParamNames != null)
            {
                strFull = strFull + aParamNames[0] + " As " + aParamTypes[0];
                for (int i = 1; i < (aParamNames.Length); i++)
                {
                    strFull = strFull + ", " + aParamNames[i] + " As " + aParamTypes[i];
                }
            }
            strFull = strFull + ")";
            // Base arguments are written as given, so they can be expressions as well as names.
            // Example: {"fatherEditor", "crdGrpFather", "true"} gives MyBase.New(fatherEditor,
            // crdGrpFather, true) on the line after the declaration.
            if (aBaseParamNames != null)
            {
                strFull = strFull + "\r\n\t\tMyBase.New(" + aBaseParamNames[0];
                for (int i = 1; i < (aBaseParamNames.Length); i++)
                {
                    strFull = strFull + ", " + aBaseParamNames[i];
                }
                strFull = strFull + ")";
            }

            AddFunctionHeader(startOfBody, "Constructor", strFuncComment, "", aParamNames, aParamComment);
            
            startOfBody.Insert("\t" + strFull + "\r\n");
            if (strBody != "") { startOfBody.Insert(strBody + "\r\n"); }

            startOfBody.Insert("\tEnd Sub\r\n");
        }

		/// <summary>
		/// Appends strLine to a named member of the code file class, using the first member with
		/// that name. That member must exist, or func stays null and creating the edit point fails.
		/// </summary>
		public override void AddLineToFunction(string strProjectName, string strFormName, string strFuncName, string strLine, int iLinePos = -1)
		{
			Project prj = GetProject(strProjectName);
			ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");

			CodeClass clsForm =projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
			CodeFunction func = null;
			foreach (CodeElement memb in clsForm.Members)
			{
				if(memb.Name == strFuncName)
				{
					func = (memb as CodeFunction);
					break;
				}
			}

			EditPoint startOfBody;
			// -1 means insert just before the function's closing line. Any other value counts
			// lines down from the declaration line. AddBeginFormCode passes 3 to place the Dim
			// near the top of New.
			if (iLinePos == -1)
			{
				startOfBody = func.EndPoint.CreateEditPoint ();
				startOfBody.StartOfLine ();
			}
			else
			{
				startOfBody = func.StartPoint.CreateEditPoint ();
				startOfBody.StartOfLine ();
				startOfBody.LineDown (iLinePos);
			}
			startOfBody.Insert(strLine + "\r\n");
		}

		/// <summary>
		/// Dispose is looked up in the code file, not the designer file.
		/// </summary>
		public override void AddToDispose(string strProjectName, string strFormName, string strBody)
		{
			Project prj = GetProject(strProjectName);
			ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");

			CodeClass clsForm =projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
			CodeFunction func = (CodeFunction)clsForm.Members.Item("Dispose");

			EditPoint startOfBody = func.EndPoint.CreateEditPoint();
            startOfBody.StartOfLine();
			// Text goes in at the start of the line two lines above Dispose's closing line. The
			// last two lines of Dispose therefore stay after the inserted code.
			startOfBody.LineUp (2);
			startOfBody.Insert (strBody + "\r\n");
		}

        // Generate code at the beginning of the Form or the Child Form code sub.
        // In this case it's the "New" sub
        public override void AddBeginFormCode(
                string strProjectName, 
                string strFormName,
                string strBaseForm,
                string strCardName,
                bool bUseSelectBuffer,
                string strClassWrapName)
        {
            // Main forms and child forms get different start-up code. Both branches add a typed
            // instance field when generation is enabled.
            string strCode;

            //Main form
            if(!bUseSelectBuffer)
            {
                strCode = "\t\tDim app As DalteRia.Application\r\n";
                // The local Dim goes three lines into New, ahead of the appended initialisation
                // code that uses it.
                AddLineToFunction(strProjectName, strFormName, "New", strCode, 3);

			    // The configuration file is named after the form. Example: frmMain gives
			    // ./frmMain.cfg.
			    string strCfgFile = ("./" + strFormName + ".cfg");

                // The Init arguments are taken from the repository object's current system,
                // program, connection, user and language settings. The fifth argument is an empty
                // string.
                strCode = "\t\t\tapp = DalteRia.Application.Create()" + 
					        "\r\n\t\t\tapp.Init(\"" + m_oDalteRia.SystemName + "\", \"" + m_oDalteRia.ProgramName + "\", \"" + m_oDalteRia.ConnectionName + "\", \"" + m_oDalteRia.UserName + "\", \"\", DalteRia.LanguageCode." + m_oDalteRia.LanguageCode.ToString() + ", 0)";
                if(m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
		        {
			        strCode += "\r\n\t\tapp.TypedInstance.RegisterAll(true)";
		        }
		        strCode += "\r\n\t\tInitV(app, \"" + strCfgFile + "\", \"" + strFormName + "\", \"" + strCardName + "\", Nothing, Nothing)";
                // With typed instances enabled, the framework's card instance is cast to the
                // wrapper class and stored in the m_cinst field added at the end of this method.
                if(m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                {
			        strCode += "\r\n\t\tm_cinst" + strCardName + " = CType(CardFramework.CardInstance, " + strClassWrapName + ")";
                }
			    AddLineToFunction(strProjectName, strFormName, "New", strCode);

			    AddMainFunction(strProjectName, strFormName);
            }
                //Child form
            else
            {
                strCode = "\t\tInitializeComponent()";
				// A child form gets a constructor taking the father editor and a card name. It
				// passes "0" as a third base argument, and its body only calls
				// InitializeComponent.
				AddConstructor(strProjectName, strFormName, new object[]{"fatherEditor", "strCardName"}, new object[]{"DalteRia.Framework.Window.frmSBEditorBase", "string"}, new object[]{"fatherEditor", "strCardName", "0"}, strCode, "", new object[]{"      Father editor", "       Name of the card attached to the child editor"});

                strCode = "\t\tMyBase.AttachChildEditor(ctlFather)";

                if(m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
                {
                    strCode += "\r\n\t\tm_cinst" + strCardName + " = CType(CardInstance, " + strClassWrapName + ")";
                }
			    // The overrides below are each appended at the class end, so they appear in this
			    // order. AttachChildEditor is created here so that AddCardGroupInitCode can later
			    // append to it.
			    AddFunction(strProjectName, strFormName, "AttachChildEditor", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionSub, "", new object[]{"ctlFather"}, new object[]{"Control"}, "           Attach this child editor to the father editor", "", new object[]{"        Container control"}, vsCMAccess.vsCMAccessPublic, strCode);
                
                strCode = "\t\tDim bRetVal As Boolean\r\n\r\n" +
                            "\t\tbRetVal = MyBase.SelectItem(arrPK)\r\n" + 
		                    "\t\tIf bRetVal Then\r\n" +
		                    "\t\t    'TODO: Add user code after selectiong an item\r\n" +
		                    "\t\tEnd If\r\n" + 
		                    "\t\tReturn(bRetVal)";
                AddFunction(strProjectName, strFormName, "SelectItem", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionFunction, "Boolean", new object[]{"arrPK"}, new object[]{"String()"}, "             Select an item using its primary key", "True: Set openned, False: Set not openned", new object[]{"    Primary key values"}, vsCMAccess.vsCMAccessPublic, strCode);

                strCode = "\t\tDim bRetVal As Boolean\r\n\r\n" +
                            "\t\tbRetVal = MyBase.InsertNewLine(bAtEnd)\r\n" + 
		                    "\t\tIf bRetVal Then\r\n" +
		                    "\t\t    'TODO: Add user code after inserting a new item\r\n" +
		                    "\t\tEnd If\r\n" + 
		                    "\t\tReturn(bRetVal)";
                AddFunction(strProjectName, strFormName, "InsertNewLine", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionFunction, "Boolean", new object[]{"bAtEnd" }, new object[]{"Boolean" }, "           Insert a new item", "True: Item inserted, False: Error", new object[]{"    True to insert at the end of the list" }, vsCMAccess.vsCMAccessPublic, strCode);

                strCode = "\t\tDim bRetVal As Boolean\r\n\r\n" +
                            "\t\tbRetVal = MyBase.DuplicateLine()\r\n" + 
		                    "\t\tIf bRetVal Then\r\n" +
		                    "\t\t    'TODO: Add user code after duplicating the current item\r\n" +
		                    "\t\tEnd If\r\n" + 
		                    "\t\tReturn(bRetVal)";
                AddFunction(strProjectName, strFormName, "DuplicateLine", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionFunction, "Boolean", null, null, "             Duplicate the current item", "True: Item duplicated, False: Error", null, vsCMAccess.vsCMAccessPublic, strCode);

                strCode = "\t\tDim bRetVal As Boolean\r\n\r\n" +
                            "\t\tbRetVal = MyBase.DeleteCurrentLine()\r\n" + 
		                    "\t\tIf bRetVal Then\r\n" +
		                    "\t\t    'TODO: Add user code after deleting the current item\r\n" +
		                    "\t\tEnd If\r\n" + 
		                    "\t\tReturn(bRetVal)";
                AddFunction(strProjectName, strFormName, "DeleteCurrentLine", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionFunction, "Boolean", null, null, "             Delete the current item", "True: Item deleted, False: Error", null, vsCMAccess.vsCMAccessPublic, strCode);

                strCode = "\t\tDim bRetVal As Boolean\r\n\r\n" +
                            "\t\t'TODO: Add user code before saving the current item\r\n" +
                            "\t\tbRetVal = MyBase.SaveLine()\r\n" + 
		                    "\t\tIf bRetVal Then\r\n" +
		                    "\t\t    'TODO: Add user code after saving the current item\r\n" +
		                    "\t\tEnd If\r\n" + 
		                    "\t\tReturn(bRetVal)";
                AddFunction(strProjectName, strFormName, "SaveLine", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionFunction, "Boolean", null, null, "             Save the current item", "True: Item saved, False: Error", null, vsCMAccess.vsCMAccessPublic, strCode);
            }

            //Add the variable holding the typed card instance
            if(m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
            {
                // Adds the typed card instance field, named m_cinst plus the card name, with the
                // wrapper class as its type.
                AddVariable(strProjectName, strFormName, "m_cinst" +  strCardName, strClassWrapName, vsCMAccess.vsCMAccessPrivate, strCardName + " card instance", false, null);
            }
        }

        public override void AddCardGroupInitCode(string strProjectName, 
                                              string strFormName, 
                                              string strGrpCtlName, 
                                              string strGrpName, 
                                              string strFatherCrdGrpCtl,
                                              string strGridName,
                                              bool bPopupChildForm,
                                              int iChildIndex,
                                              bool bUseSelectBuffer)
        {
			 string strCode;
            string strVarName = "m_cgrpHandler" + strGrpName;
            // Each card group gets a private CardGroupHandler field, named m_cgrpHandler plus the
            // group name.
            AddVariable(strProjectName, strFormName, strVarName, "DalteRia.Framework.Window.CardGroupHandler", vsCMAccess.vsCMAccessPrivate, strGrpName + " card group manager object", false, null);

			// With no father control, the field takes the existing Handler. With a father, a new
			// handler is built from the father control and the group found in the card, and
			// disposal code is added to Dispose.
			if(strFatherCrdGrpCtl == "")
			{
				strCode = "\t\t" + strVarName + " = Handler" + "\r\n" + 
							"\t\t" + strGrpCtlName + ".CardGroupHandler = " + strVarName;
			}
			else
			{
                string strDispose = "\t\t\tIf Not " + strVarName + " Is Nothing Then\r\n" +
                                    "\t\t\t\t" + strVarName + ".Dispose()\r\n" +
                                    "\t\t\t\t" + strVarName + " = Nothing\r\n" +
                                    "\t\t\tEnd If";
                AddToDispose(strProjectName, strFormName, strDispose);

				strCode = "\t\t" + strVarName + " = new DalteRia.Framework.Window.CardGroupHandler("+
					strFatherCrdGrpCtl + ", CardGroup.Card.FindCardGroup(\"" + strGrpName + "\"), true)\r\n" +
					"\t\t" + strGrpCtlName+ ".CardGroupHandler = " + strVarName;
			}

			// When a grid is named, it becomes the handler's line list.
			if(strGridName != "")
			{
                strCode += "\r\n\t\t\t" + strVarName + ".LineListHandler = " + strGridName;
			}

			// Pop-up child forms initialise in OnLoad, which AddBeginChildCode creates. Other
			// forms initialise in AttachChildEditor, which the child branch of AddBeginFormCode
			// creates. That function must be generated first.
			if(bPopupChildForm)
			{
				AddLineToFunction(strProjectName, strFormName, "OnLoad", strCode);
			}
			else
			{
				AddLineToFunction(strProjectName, strFormName, "AttachChildEditor", strCode);
			}
        }

		public override void AddCardGroupCleanCode(string strProjectName, string strFormName, string strGrpCtlName, string strGrpName)
		{
            // A close already cancelled stays cancelled. Otherwise the close is cancelled when the
            // group control's ValidateCurLine returns False. OnFormClosing, with its parameter e,
            // must already exist in the code file.
            string strCode = "\t\tIf e.Cancel = False Then\r\n" +
                            "\t\t\te.Cancel = Not Me." + strGrpCtlName + ".ValidateCurLine()\r\n" +
                            "\t\tEnd If";
            AddLineToFunction(strProjectName, strFormName, "OnFormClosing", strCode);
		}

        public override void AddBeginChildCode(string strProjectName, string strFormName, string strBaseFormName, string[] arrCrdGrpName, bool bUseSelectBuffer)
        {
            string strCode;

            // Only the first group name in the array is used, through the father handler's card.
            string strCardGroupName = "crdGrpFather.CardGroup.Card.FindCardGroup(\"" + arrCrdGrpName[0] + "\")";
            strCode = "\t\tInitializeComponent()";
            // The constructor passes four base arguments: the two parameters, the group lookup
            // expression, and true.
            AddConstructor(strProjectName, strFormName, new object[] { "fatherEditor", "crdGrpFather" }, new object[] { "DalteRia.Framework.Window.frmSBEditorBase", "DalteRia.Framework.Window.CardGroupHandler" }, new object[] { "fatherEditor", "crdGrpFather", strCardGroupName, "true" }, strCode, "", new object[] { "     Top editor form", "  Father card group handler" });

            strCode = "MyBase.OnLoad(e)";
            // The protected OnLoad override created here is where AddCardGroupInitCode puts pop-up
            // child initialisation.
            AddFunction(strProjectName, strFormName, "OnLoad", vsCMFunction.vsCMFunctionVirtual | vsCMFunction.vsCMFunctionSub, "", new object[]{"e"}, new object[]{"System.EventArgs"}, "           Raise the load event", "", new object[]{"        Event arguments"}, vsCMAccess.vsCMAccessProtected, strCode);
        }

        /// <summary>
        /// No closing code is generated for Visual Basic child forms.
        /// </summary>
        public override void AddEndChildCode(string strProjectName, string strFormName, bool bUseSelectBuffer)
        {}

        protected override string GetUniqueCtlName(string strProjectName, string strFormName, string strCtlName)
        {
			// The name is first passed through AdjustComponentName with "Control1".
			string strUniqueName = AdjustComponentName(strCtlName, "Control1");
			
            Project prj = GetProject(strProjectName);

            ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");
	        projItemForm = projItemForm.ProjectItems.Item(strFormName + ".Designer.vb");
	        
            CodeClass clsForm =projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
			
			int iCpt;
			bool bIsUnique = false;
			iCpt = 1;

			// Candidate names are checked against every member of the designer class. On a clash,
			// the counter is appended to the original strCtlName. Example: if btnOk and btnOk1
			// both exist, the result is btnOk2.
			while (!bIsUnique)
			{
				bIsUnique = true;
				foreach (CodeElement memb in clsForm.Members)
				{
					if(memb.Name == strUniqueName)
					{
						bIsUnique = false;
						break;
					}
				}
				if(!bIsUnique)
				{
					strUniqueName = strCtlName + iCpt;
					iCpt++;
				}
			}
			return strUniqueName;
        }

        protected override string GetUniqueFormName(string strProjectName, string strFormName)
        {
			// Same numbering scheme as GetUniqueCtlName, with "Form1" passed to
			// AdjustComponentName.
			string strUniqueName = AdjustComponentName(strFormName, "Form1");
			
			Project prj = GetProject(strProjectName);
			int iCpt;
			bool bIsUnique = false;
			iCpt = 1;

			while (!bIsUnique)
			{
				bIsUnique = true;
				// Only the project's top-level items are compared, by name with the .vb extension.
				foreach (ProjectItem projitem in prj.ProjectItems)
				{
					if(projitem.Name == strUniqueName + ".vb")
					{
						bIsUnique = false;
						break;
					}
				}
				if(!bIsUnique)
				{
					strUniqueName = strFormName + iCpt;
					iCpt++;
				}
			}
			return strUniqueName;
        }


        public override void AddCallToChildForm(string strProjectName, string strFormName, string strChildName, string strBtnName, string strCrdgrpFather,bool bUseSelectBuffer, bool bInMainForm)
        {
			string strCode;
            // The child form is shown modally. The Using block disposes it when the dialog closes,
            // and the father handler expression is passed through as written.
            strCode = "\t\tUsing frm as New " + strChildName + "(FatherEditor, " + strCrdgrpFather + ")\r\n" +  "\t\t\tfrm.ShowDialog()\r\n" +  "\t\tEnd Using";
			// The click handler is named after the button plus _Click. It is wired by a Handles
			// clause because the delegate flag is left false.
			AddFunction(strProjectName, strFormName, strBtnName + "_Click", vsCMFunction.vsCMFunctionSub, "", new object[]{"sender", "e"}, new object[]{"Object", "EventArgs"}, "        Handle the " + strBtnName + " button click event", "", new object[]{"  Event sender", "       Event arguments"}, vsCMAccess.vsCMAccessPrivate, strCode, strBtnName, "Click");
        }

        protected override void AddVariable(string strProjectName, string strFormName, string strVarName, string strVarType, vsCMAccess eAccess, string strComment, bool bIsConstant, string strInitValue)
        {
            Project prj = GetProject(strProjectName);

            ProjectItem projItemForm = prj.ProjectItems.Item(strFormName + ".vb");
            CodeClass clsForm =projItemForm.FileCodeModel.CodeElements.Item(1) as CodeClass;
            // The field is added through the code model. Position 0 puts it at the start of the
            // class.
            clsForm.AddVariable(strVarName, strVarType, 0, eAccess, null);
        }

        /// <summary>
        /// Forwards the typed instance naming settings to the toolkit with the VB generator. The
        /// web-service adapter flag is set only for TypedInstAndWSAdapter, and existing files are
        /// replaced without asking.
        /// </summary>
        protected override void GenCardTypedInstance(string strPrjName, string strCardName)
        {
            //Generate the typed instance sources
            Utility.GenCardTypedInstance(
				Utility.GetProject(m_vsApp,strPrjName),
                m_genTypedInstParam.m_strCardInstClassPrefix,
                m_genTypedInstParam.m_strGroupInstClassPrefix,
                m_genTypedInstParam.m_strGroupInstPropPrefix,
                m_genTypedInstParam.m_strFieldPropPrefix,
                m_genTypedInstParam.m_strNamespace,
                m_genTypedInstParam.m_strRootNamespace,
                m_genTypedInstParam.m_strCardInstBaseClass,
                m_genTypedInstParam.m_strGroupInstBaseClass,
                new DalteRia.Toolkit.TypedInstanceGenForVB(),
                (m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter),
                m_oDalteRia.Cards[strCardName], 
				Utility.ReplaceFileModeE.sdReplaceWithoutAsk
				, string.Empty, true);

        }

        /// <summary>
        /// Same as the card version, but for one repository group, with no card base class.
        /// </summary>
        protected override void GenGroupTypedInstance(string strPrjName, string strGroupName)
        {
            //Generate the typed instance sources
            Utility.GenGroupTypedInstance(
				Utility.GetProject(m_vsApp,strPrjName),
                m_genTypedInstParam.m_strCardInstClassPrefix,
                m_genTypedInstParam.m_strGroupInstClassPrefix,
                m_genTypedInstParam.m_strGroupInstPropPrefix,
                m_genTypedInstParam.m_strFieldPropPrefix,
                m_genTypedInstParam.m_strNamespace,
                m_genTypedInstParam.m_strRootNamespace,
                m_genTypedInstParam.m_strGroupInstBaseClass,
                new DalteRia.Toolkit.TypedInstanceGenForVB(),
                (m_genTypedInstParam.m_eGenType == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter),
                m_oDalteRia.Groups[strGroupName],
				Utility.ReplaceFileModeE.sdReplaceWithoutAsk, string.Empty);
        }

		/// <summary>
		/// Runs only when both the namespace and the root namespace are empty. It takes the
		/// project's root namespace, and falls back to the project name as the namespace when that
		/// is empty too. Example: root namespace App sets the root namespace to App and leaves the
		/// namespace empty.
		/// </summary>
		protected override void SetTypedInstNamespace(string strProjectName)
		{
            if(m_genTypedInstParam.m_strNamespace == string.Empty && m_genTypedInstParam.m_strRootNamespace == string.Empty)
            {
				m_genTypedInstParam.m_strRootNamespace = Utility.GetProjectRootNamespace(m_vsApp, strProjectName);
				if(m_genTypedInstParam.m_strRootNamespace == string.Empty)
				{
					m_genTypedInstParam.m_strNamespace = strProjectName;
				}
            }
		}

    }
}
