/*
 * Generates the forms, controls and wiring code of a Windows Forms project from repository cards
 * and groups, through the Visual Studio automation model. CreateApplication, AddCardForm and
 * AddGroupForm take a TreeNode whose Tag is an object[] holding the card group, the form names,
 * the group kind, the child alignment and the layout options. InitProject first adds references
 * and imports. GenerateGroup and AddChildGroup then recurse over the tree, placing a toolbar, a
 * field list or a grid, and then the child groups, stacked, tabbed or in popup forms. Each step
 * returns a height that is used to size its container. Every emission goes through virtual hooks
 * whose base bodies are empty, and the form names collected by AddForm are saved at the end by
 * SaveForms.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows;
using EnvDTE;
using EnvDTE80;
using VSLangProj;
using Debug = System.Diagnostics.Debug;

namespace DalteRia.VSNetWizard.Windows
{

	/// <summary>
	/// Holds the shared state and the layout arithmetic. The methods that write code (AddForm,
	/// AddControl, SetProperty, AddFunction and the Add*Code hooks) do nothing here, so a derived
	/// generator must override them before anything reaches the project.
	/// </summary>
	class WinGeneratorBase
	{
		#region Constants
		/// <summary>
		/// Horizontal gap in pixels. It is the left margin of labels, the gap between a label and
		/// its field, and the offset of nested boxes and tab controls, which are therefore the
		/// father's width minus 24.
		/// </summary>
		protected const int HORIZ_MARGE_SPACE = 12;
		/// <summary>
		/// Vertical gap. Rows advance by the control height plus this value minus 4, which leaves 8
		/// pixels between rows. A vertical list of children starts this far below its parent's
		/// fields.
		/// </summary>
		protected const int VERT_MARGE_SPACE = 12;

		/// <summary>
		/// Estimated pixel width of one prompt character. A 13-character prompt gives (int)(13 *
		/// 5.6) = 72 pixels of label width.
		/// </summary>
		protected const double POINTS_PER_CHAR = 5.6;

		/// <summary>
		/// Upper limit for label width in GetMaxWidths. Popup child forms also use it as the x
		/// position of their Ok button.
		/// </summary>
		protected const int MAX_STAT_WIDTH = 200;
		/// <summary>
		/// Client width of every generated form. Nested widths are derived from it, for example 500
		/// - 24 = 476 for a first-level box.
		/// </summary>
		protected const int FORM_WIDTH = 500;

		/// <summary>
		/// Added to the tallest tab page's content so that the TabControl also fits its row of tab
		/// headers.
		/// </summary>
		protected const int TAB_NAME_HEIGHT = 26;

		/// <summary>
		/// Value of AddChildGroup's iChildIndex that means "lay out every child" instead of one
		/// child picked by index.
		/// </summary>
		protected const int ALL_CHILD = -1;
		/// <summary>
		/// Height of one single-line label or field row, and of each choice control inside a check
		/// or radio panel.
		/// </summary>
		protected const int DEFAULT_CTL_HEIGHT = 22;
		/// <summary>
		/// Height per choice for radio and check fields in GetBestSizes. Three choices give 48.
		/// </summary>
		protected const int DEFAULT_RADIO_HEIGHT = 16;
		/// <summary>
		/// Height given to list box fields by GetBestSizes.
		/// </summary>
		protected const int DEFAULT_LIST_HEIGHT = 60;
		/// <summary>
		/// Fixed height of every generated grid in AddGridGroup.
		/// </summary>
		protected const int DEFAULT_GRID_HEIGHT = 150;

		#endregion

		#region Members
		/// <summary>
		/// Automation root. GetProject searches its open solution by project name.
		/// </summary>
		protected DTE m_vsApp;
		/// <summary>
		/// Repository object. Its Groups.Find resolves group names. When a name is not found, the
		/// layout methods show a message and return an empty or minimal height.
		/// </summary>
		protected IApplication m_oDalteRia;
		/// <summary>
		/// Optional progress label. Every write is guarded by a null check, so passing null only
		/// turns off progress text.
		/// </summary>
		protected Label m_lblStatus;
		protected int m_iTabIndex;
		/// <summary>
		/// When set, AddCardForm copies the bar-manager XML layout file into the project, but only
		/// on the select-buffer path.
		/// </summary>
		protected bool m_bUseDotNetBar;
		/// <summary>
		/// Typed-instance settings. When m_eGenType is None, the assembly attribute, the wrapper
		/// class name and typed-instance generation are all skipped.
		/// </summary>
		protected Utility.GenTypedInstParam m_genTypedInstParam;
		/// <summary>
		/// Every form name passed to the base AddForm, in call order. SaveForms reopens and saves
		/// each of them.
		/// </summary>
		protected System.Collections.ArrayList m_arrFormName;	
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves all fields unset. Only the other constructor creates the form-name list that the
		/// base AddForm appends to.
		/// </summary>
		public WinGeneratorBase()
		{
		}
		public WinGeneratorBase(DTE vsApp, IApplication oRep, Label lblStatus, bool bUseBar,
			Utility.GenTypedInstParam genTypedInstParam)
		{
			m_vsApp = vsApp;
			m_oDalteRia = oRep;
			m_lblStatus = lblStatus;
			m_bUseDotNetBar = bUseBar;
			m_genTypedInstParam = genTypedInstParam;
			// The list must exist before the first AddForm call of a generation run.
			m_arrFormName = new System.Collections.ArrayList();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Hook that creates the target project. The base returns null, so CreateApplication
		/// reports failure unless a derived generator supplies a project.
		/// </summary>
		protected virtual Project CreateProject(string strProjectDir, string strProjectName)
		{
			return null;
		}

		/// <summary>
		/// Adds the reference strBinPath\strRefName.dll once. If a reference of that name already
		/// exists it returns true without touching the disk. If the file is absent it shows an
		/// error box and returns false.
		/// </summary>
		private bool AddDalteRiaRefToProject(VSProject prj,string strBinPath, string strRefName)
		{
			bool bResult = true;
			
			// Looking up by assembly name lets repeated generation into the same project skip
			// references it already has.
			if (prj.References.Find(strRefName) == null)
			{
				string strDllName = Path.Combine(strBinPath, strRefName + ".dll");
				if (System.IO.File.Exists(strDllName))
				{
					prj.References.Add(strDllName);
				}
				else
				{
					bResult = false;
					System.Windows.Forms.MessageBox.Show("Rep++ dll not found: " + strDllName, "Rep++ Windows Wizard", 
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
			return bResult;
		}

		/// <summary>
		/// Prepares the project before any form is added: an optional assembly attribute, framework
		/// references, the three product references added in order, and project-level imports. It
		/// returns false, after telling the user, when the install directory or a product DLL is
		/// missing.
		/// </summary>
		protected bool InitProject(string strProjectname, bool bUseSelectBuffer)
		{
			bool bResult = true;
			Project oPrj = GetProject(strProjectname);

			// With typed instances on, the assembly gets an attribute whose value is the source
			// extension picked from GetLanguage: ".vb" for Visual Basic output, ".cs" for anything
			// else.
			if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
				Utility.AddAssemblyAttribute(oPrj, "DalteRia.AssemblyIncludeTypes", 
					(GetLanguage() == (int)Utility.GenCodeLangMode.eVisualBasic ? ".vb" : ".cs"));

			// The project's Object must be a VSProject. Any other project kind makes the cast
			// throw, and the public entry points catch that and show the exception.
			VSProject oVsPrj = (VSProject)oPrj.Object;

			// The Visual Basic runtime reference is needed only when the generated code is Visual
			// Basic.
			if (GetLanguage() == (int)Utility.GenCodeLangMode.eVisualBasic &&
				oVsPrj.References.Find("Microsoft.VisualBasic") ==null)
				oVsPrj.References.Add("Microsoft.VisualBasic");

			// Each framework reference is added only when it is missing, so rerunning the wizard
			// adds none twice.
			if (oVsPrj.References.Find("System") == null)
				oVsPrj.References.Add("System");
			if (oVsPrj.References.Find("System.Data") == null)
				oVsPrj.References.Add("System.Data");
			if (oVsPrj.References.Find("System.Drawing") == null)
				oVsPrj.References.Add("System.Drawing");
			if (oVsPrj.References.Find("System.Windows.Forms") == null)
				oVsPrj.References.Add("System.Windows.Forms");

			// An empty bin directory is taken to mean the product is not installed. The else
			// branch then fails the whole preparation.
			string strDalteRiaBinPath = Utility.GetDalteRiaBinDir();
			if (strDalteRiaBinPath != string.Empty)
			{
				// add Rep++ references to the generated project
				//sddnet.dll, DalteRia.Toolkit.V1.dll, DalteRia.Framework.Window.V2.dll
				bResult = AddDalteRiaRefToProject(oVsPrj, strDalteRiaBinPath, "sddnet");
				if (bResult)
				{
					bResult = AddDalteRiaRefToProject(oVsPrj, strDalteRiaBinPath, "DalteRia.Toolkit.V1");
					if (bResult)
						bResult = AddDalteRiaRefToProject(oVsPrj, strDalteRiaBinPath, "DalteRia.Framework.Window.V2");
				}

				// Imports are added only when all three references succeeded and the project
				// exposes a project-level Imports collection. FindImport keeps each one from being
				// added twice.
				if (bResult && oVsPrj.Imports != null)
				{
					if (FindImport(oVsPrj, "DalteRia.Framework.Window") == false)
						oVsPrj.Imports.Add("DalteRia.Framework.Window");
					if (FindImport(oVsPrj, "DalteRia.Toolkit") == false)
						oVsPrj.Imports.Add("DalteRia.Toolkit");
					if (FindImport(oVsPrj, "DalteRia") == false)
						oVsPrj.Imports.Add("DalteRia");
					if (FindImport(oVsPrj, "System.Collections") == false)
						oVsPrj.Imports.Add("System.Collections");
					if (FindImport(oVsPrj, "System.Data") == false)
						oVsPrj.Imports.Add("System.Data");
					if (FindImport(oVsPrj, "System.Diagnostics") == false)
						oVsPrj.Imports.Add("System.Diagnostics");
					if (FindImport(oVsPrj, "System.Drawing") == false)
						oVsPrj.Imports.Add("System.Drawing");
					if (FindImport(oVsPrj, "System.Windows.Forms") == false)
						oVsPrj.Imports.Add("System.Windows.Forms");
				}
			}
			else
			{
				// The callers treat false as "generate nothing", so no form is created on a
				// machine without the install directory.
				bResult = false;
				MessageBox.Show("Rep++ isn't installed in this machine");
			}
			return bResult;
		}

		/// <summary>
		/// Exact, case-sensitive comparison against each entry of the project's Imports. It stops
		/// at the first match and returns false for an empty collection.
		/// </summary>
		bool FindImport(VSProject oVsPrj, string strImport)
		{
			bool bFind = false;
			foreach (string strInPrj in oVsPrj.Imports)
				if (strInPrj == strImport)
				{
					bFind = true;
					break;
				}
			return bFind;
		}

		/// <summary>
		/// Entry point for a new application. The project is created first, and the root card form
		/// is generated only if CreateProject returned a project. Any exception is shown in a
		/// message box and turned into false instead of propagating.
		/// </summary>
		public bool CreateApplication(string strProjectDir, string strProjectName, TreeNode oRootNode)
		{
			bool bResult = true;

			try
			{
				if (CreateProject(strProjectDir, strProjectName) != null)
					bResult = AddCardForm(strProjectName, oRootNode);
				else
					bResult = false;
			}
			catch (Exception oExp)
			{
				bResult = false;
				System.Windows.Forms.MessageBox.Show(oExp.ToString(), "Rep++ Wizard");
			}
			return bResult;
		}

		protected virtual void AddMainSBForm(string strProjectName, string strCardName, string strSBFormName,
			string strSBCardName, string strChildFormName, string strClassWrapName)
		{
		}

		protected virtual void SetTypedInstNamespace(string strProjectName)
		{
		}

		/// <summary>
		/// Builds the main form for a card. It sets the typed-instance namespace, prepares the
		/// project, creates the form with an info control and a container, emits the form's start
		/// code, lays out the group tree, sizes the form, and optionally generates the typed
		/// instances. Forms are saved only when every step succeeded.
		/// </summary>
		public bool AddCardForm(string strProjectName, TreeNode oRootNode)
		{
			bool bResult = true;

			try
			{
				SetTypedInstNamespace(strProjectName);
				string strFormName, strInitName;
				int iHeight;
				string strStatName, strFldName, strGroupName, strCardName, strClassWrapName;

				// Tag slot 11 holds the select-buffer card name. Any non-empty string switches the
				// form to the select-buffer layout.
				bool bUseSelectBuffer = (string)((object[])oRootNode.Tag)[11] != "";
				bResult = InitProject(strProjectName, bUseSelectBuffer);

				if (bResult)
				{
					// The info resource file is refreshed before any form is created, and only
					// after InitProject has succeeded.
					Utility.UpdateInfoResxFile(m_vsApp,strProjectName,m_oDalteRia, false);
					// Tag slot 1 is the proposed form name. GetUniqueFormName may change it,
					// although the base returns it unchanged.
					strFormName = ((object[])oRootNode.Tag)[1].ToString();
					strFormName = GetUniqueFormName(strProjectName, strFormName);
					// Tag slot 0 is a CardGroup. Its Card supplies the card name and the class
					// name used for the wrapper.
					Card oCard = ((CardGroup)((object[])oRootNode.Tag)[0]).Card;
					strCardName = oCard.Name;
					
					if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
					{
						// Example: namespace "App.Typed", prefix "T" and class "Customer" give
						// "App.Typed.TCustomer". With an empty namespace the result is
						// "TCustomer".
						if (m_genTypedInstParam.m_strNamespace != string.Empty)
							strClassWrapName = m_genTypedInstParam.m_strNamespace + "." +
								m_genTypedInstParam.m_strCardInstClassPrefix + oCard.ClassName;
						else
							strClassWrapName = m_genTypedInstParam.m_strCardInstClassPrefix + oCard.ClassName;
					}
					else
						strClassWrapName = "";
					
					// Tag slot 4 is the base form class. The 500 by 300 client size is
					// provisional, and the real height is set once the groups have been laid out.
					AddForm(strProjectName, strFormName, ((object[])oRootNode.Tag)[4].ToString(),
						new object[]{"AutoScaleBaseSize", "ClientSize", "Name"},
						new object[]{"Object", "Object", "String"},
						new object[]{"Size(5, 13)", "Size(" + FORM_WIDTH + ", 300)", strFormName});
					// Add DalteRiaInfo control to the form
					strStatName = "repInfo";
					// The info control is added before any group control, so every later control
					// lands on a form that already has it.
					AddControl(strProjectName, strFormName, strStatName, "DalteRia.DalteRiaInfo", null, null, null);
						
					if (m_lblStatus != null)
						m_lblStatus.Text = "";
					
					// A leading "frm" is stripped for the group name: "frmCustomer" gives
					// "Customer". A name of exactly "frm" stays as it is, because its length must
					// exceed 3.
					strGroupName = strFormName.Length > 3 && strFormName.Substring(0, 3) == "frm" ? 
						strFormName.Substring(3): strFormName;
					// Without a select buffer, the groups go into a GroupBox at (12, 56) sized 476
					// by 232. GenerateGroup later reads that width and replaces the height.
					if (bUseSelectBuffer == false)
					{
						strFldName = GetUniqueCtlName(strProjectName, strFormName, "grp" + strGroupName);
						AddControl(strProjectName, strFormName, strFldName, "GroupBox",
							new object[]{"FlatStyle", "Location", "Name", "Text", "Size"},
							new object[]{"Integer", "Object", "String", "String", "Object"},
							new object[]{"FlatStyle.System", "Point(12, 56)", strFldName, strGroupName, "Size(476, 232)"});
						strInitName = strFldName;
					}
					else
					{
						// The select-buffer layout first builds a separate main form named
						// strFormName + "Main", passing the select-buffer card name from tag slot
						// 11 and this form as its child.
						AddMainSBForm(strProjectName, strCardName, strFormName + "Main",
							((object[])oRootNode.Tag)[11].ToString(), strFormName, strClassWrapName);
						// if it's using DotNetBar, we need to add the .xml file to the project
						if (m_bUseDotNetBar)
							AddDNetBarXMLFile(strProjectName);
						
						// The longest overload is used so that the panel gets the same defaults
						// the short overloads supply. The panel is docked to fill the form and
						// scrolls when its content is too tall.
						AddControl(strProjectName, strFormName, "panelMain", "Panel",
							new object[] {"Name", "Dock", "Size", "AutoScroll"},
							new object[]{"String", "Integer", "Object", "Integer"},
							new object[]{"panelMain", "System.Windows.Forms.DockStyle.Fill", "Size(476, 232)", "true"},
							null, "Controls", "Control", true);
						strInitName = "panelMain";
					}
					// Form start code is emitted before GenerateGroup, which adds the per-group
					// init code. The client height then becomes the layout height plus 88 (64 plus
					// 24 for the tab strip), so a layout of 232 gives 320.
					AddBeginFormCode(strProjectName, strFormName, 
						((object[])oRootNode.Tag)[4].ToString(), strCardName, bUseSelectBuffer, strClassWrapName);
					
					// The group controls must be added to form
					iHeight = GenerateGroup(strProjectName, strFormName, oRootNode, strInitName,
						false, bUseSelectBuffer);

					// Change form size depending of the used controls
					SetProperty(strProjectName, strFormName, "", "ClientSize", "Object", "Size(" + 
						FORM_WIDTH + ", " + (iHeight + 64 + 24 /* in height of register*/) + ")");

					// Generate typed instance classes
					if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
						GenCardTypedInstance(strProjectName, strCardName);
						
					// Clears the progress text that GenerateGroup left on the status label.
					if (m_lblStatus != null)
						m_lblStatus.Text = "";
				}
			}
			catch (Exception oExp)
			{
				bResult = false;
				System.Windows.Forms.MessageBox.Show(oExp.ToString(), "Rep++ Wizard");
			}
			// Forms are saved only on success. After an exception nothing is saved, even if some
			// forms were already added.
			if (bResult)
				SaveForms(strProjectName);
			return bResult;
		}

		/// <summary>
		/// Builds a standalone form for a single group. It has no select buffer, no toolbar, no
		/// card-group init code and no children, only the group's fields or grid inside a GroupBox.
		/// </summary>
		public bool AddGroupForm(string strProjectName, TreeNode oNode)
		{
			bool bResult = true;
			string strFormName, strPanName;
			int iHeight;
			string strGridName = "";

			try
			{
				SetTypedInstNamespace(strProjectName);
				// A group form never uses the select buffer, so references and imports are set up
				// in the same way as for a card form without one.
				bResult = InitProject(strProjectName, false);

				if (bResult)
				{
					Utility.UpdateInfoResxFile(m_vsApp, strProjectName,m_oDalteRia, false);
				
					strFormName = ((object[])oNode.Tag)[1].ToString();
					strFormName = GetUniqueFormName(strProjectName, strFormName);

					AddForm(strProjectName, strFormName, ((object[])oNode.Tag)[4].ToString(),
						new object[]{"AutoScaleBaseSize", "ClientSize", "Name"},
						new object[]{"Object", "Object", "String"},
						new object[]{"Size(5, 13)", "Size(" + FORM_WIDTH + ", 300)", strFormName});
					
					// Add DalteRiaInfo control to the form
					AddControl(strProjectName, strFormName, "repInfo", "DalteRia.DalteRiaInfo", null, null, null);
					
					// Same "frm" stripping as AddCardForm. The result is both the box caption and
					// part of the box name.
					string strName = strFormName.Length > 3 && strFormName.Substring(0, 3) == "frm" ? 
						strFormName.Substring(3): strFormName;
					// The box sits at (12, 28). Tag slot 2 picks the content: 0 gives field
					// controls, 1 gives a grid (sized by toolbar size slot 10, with an empty card
					// name), and anything else gives toolkit field controls. The box is then
					// resized to 476 by the returned height, and the client height becomes that
					// height plus 24.
					strPanName = GetUniqueCtlName(strProjectName, strFormName, "grp" + strName);

					// We create a group panel to contain the group to add
					AddControl(strProjectName, strFormName, strPanName, "GroupBox",
						new object[]{"FlatStyle", "Location", "Name", "Text", "Size"},
						new object[]{"Integer", "Object", "String", "String", "Object"},
						new object[]{"FlatStyle.System", "Point(12, 28)", strPanName, strName, "Size(476, 232)"});

					//add group controls into form
					if ((int)((object[])oNode.Tag)[2] == 0)
						iHeight = AddDalteRiaFldGroup(strProjectName, strFormName, ((Group)((object[])oNode.Tag)[0]).Name,
							strPanName, 476, new object[]{((object[])oNode.Tag)[6], 
						((object[])oNode.Tag)[7], ((object[])oNode.Tag)[8], ((object[])oNode.Tag)[9], ((object[])oNode.Tag)[10], }, false);
					else if ((int)((object[])oNode.Tag)[2] == 1)
						iHeight = AddGridGroup(strProjectName, strFormName, "", 
							((Group)((object[])oNode.Tag)[0]).Name, strPanName, 476, 
							(int)((object[])oNode.Tag)[10], ref strGridName);
					else
						iHeight = AddDalteRiaTkFldGroup(strProjectName, strFormName, ((Group)((object[])oNode.Tag)[0]).Name,
							strPanName, 476, new object[]{((object[])oNode.Tag)[6], 
						((object[])oNode.Tag)[7], ((object[])oNode.Tag)[8], ((object[])oNode.Tag)[9], ((object[])oNode.Tag)[10], });
					// resize the group control to contain all the controls
					SetProperty(strProjectName, strFormName, strPanName, "Size", "Object", "Size(476, " + iHeight + ")");

					// Change form size depending of the used controls
					SetProperty(strProjectName, strFormName, "", "ClientSize", "Object", "Size(" + 
						FORM_WIDTH + ", " + (iHeight + 24) + ")");

					// Generate typed instance classes
					if (m_genTypedInstParam.m_eGenType != Utility.GenTypedInstTypeE.None)
						GenGroupTypedInstance(strProjectName, ((Group)((object[])oNode.Tag)[0]).Name);
				}
			}
			catch (Exception oExp)
			{
				bResult = false;
				System.Windows.Forms.MessageBox.Show(oExp.ToString(), "Rep++ Wizard");
			}
			if (bResult)
				SaveForms(strProjectName);
			return bResult;
		}

		/// <summary>
		/// Runs after a successful generation. It saves the project file in place and then saves
		/// and closes every form recorded by AddForm. The empty catch swallows any failure, so once
		/// one step throws, the remaining forms are not saved here.
		/// </summary>
		private void SaveForms(string strProjectName)
		{
			try
			{
				// si no nos guardamos el projecto no detecta que los archivos no deben guardarse y saca el dialogo de "Save changed..."
				Project oPrj = GetProject(strProjectName);
				// SaveAs with the project's own path saves it without moving it.
				oPrj.SaveAs(oPrj.FullName);

				ProjectItem oItem;
				foreach (string strFormName in m_arrFormName)
				{
					// Each form is opened in code view, saved to its first file name, and closed
					// with changes kept, so no document is left open and unsaved.
					oItem = Utility.FindProjectItem(oPrj, strFormName);
					oItem.Open(EnvDTE.Constants.vsViewKindCode);
					oItem.Save(oItem.get_FileNames(0));
					oItem.Document.Close(vsSaveChanges.vsSaveChangesYes);
				}

				// Refreshes the project so that the saved items are reread.
				VSProject oVsPrj = oPrj.Object as VSProject;
				oVsPrj.Refresh();

			}
			catch{}
		}

		/// <summary>
		/// Lays out one card group inside the container strFatherName. It adds a toolbar, then the
		/// group's fields or grid with its init code, then its children according to the alignment
		/// in tag slot 3. Finally it resizes the container and returns the container's new height.
		/// It recurses through AddChildGroup for nested children.
		/// </summary>
		private int GenerateGroup(string strProjectName, string strFormName, TreeNode oNode,
			string strFatherName, bool bIsInPopupChildForm, bool bUseSelectBuffer)
		{
			int iHeight = 0;
			Group oGroup;
			int iWidth = 0;
			int iYPos = 0;
			string strCtlName;
			string strGrpName, strGridName="";
			string strCrdgrpFatherName = "";
			string strChildFormName = "";

			int iFldHeight = 0;

			// The container's current size gives the available width. The base GetProperty returns
			// "", which leaves the width at 0.
			string strSize = GetProperty(strProjectName, strFormName, strFatherName, "Size");
			if (strSize != "")
			{
				BreakUpSize(strSize, ref iWidth, ref iYPos);
				iHeight = iYPos;
			}

			// Tag slot 0 is a CardGroup. Its group name drives the layout and its card name is
			// needed for grids.
			strGrpName = ((CardGroup)((object[])oNode.Tag)[0]).Group.Name;
			string strCrdName = ((CardGroup)((object[])oNode.Tag)[0]).Card.Name;
			if (m_lblStatus != null)
			{
				// DoEvents lets the status label repaint during a long generation.
				this.m_lblStatus.Text = "Generating " + strGrpName + " card group...";
				System.Windows.Forms.Application.DoEvents();
			}

			// When the group is not found, no toolbar or fields are created and the field height
			// stays 0. Child layout still runs.
			oGroup = m_oDalteRia.Groups.Find(strGrpName);
			
			if (oGroup == null)
			{
				MessageBox.Show("Unable to find the group '" + strGrpName + "'");
			}
			else
			{
				// Tag slot 5 gets the handler variable name for this card group. A child laid out
				// vertically reads it back as its father, and the child-form calls receive it.
				strCtlName = GetUniqueCtlName(strProjectName, strFormName, "toolbar" + strGrpName);
				((object[])oNode.Tag)[5] = "m_cgrpHandler" + strGrpName;
				
				int sizeHeight;
				string strToolBarSize;

				// Tag slot 10 is the toolbar size. The value 0 gives a small toolbar 24 pixels
				// high, and any other value gives a big one 38 pixels high.
				if ((int)((object[])oNode.Tag)[10] == 0)
				{
					sizeHeight = 24;
					strToolBarSize = "DalteRia.Framework.Window.CardGroupToolbar.ToolBarSize.Small";
				}
				else
				{
					sizeHeight = 38;
					strToolBarSize = "DalteRia.Framework.Window.CardGroupToolbar.ToolBarSize.Big";
				}

				// Add the toolbar for the card group
				AddControl(strProjectName, strFormName, strCtlName, "DalteRia.Framework.Window.CardGroupToolbar",
					new object[]{"ToolBarButtonSize", "AutoSize", "Location", "Name", "Size", "TabStop"},
					new object[]{"Integer", "Integer", "Object", "String", "Object", "Integer"},
					new object[]{strToolBarSize, "false", "Point(16, 16)", strCtlName, "Size(320, " + sizeHeight + ")", "false"}, 
					strFatherName);

				// Only a child whose parent stacks children vertically gets the parent's handler
				// (parent slot 5) as its father card group. Roots and children of other alignments
				// get "".
				if (oNode.Parent != null)
					if ((int)((object[])oNode.Parent.Tag)[3] == (int)Utility.ChildAlign.eVertical)
						strCrdgrpFatherName = ((object[])oNode.Parent.Tag)[5].ToString();
					else
						strCrdgrpFatherName = "";
				else
					strCrdgrpFatherName = "";

				// Generate the group (grid or group of fields) 
				if ((int)((object[])oNode.Tag)[2] == 0)
				{
					// Tag slots 6 to 10 become aConfig entries 0 to 4. Field groups have no grid,
					// so their init code gets an empty grid name.
					iFldHeight = AddDalteRiaFldGroup(strProjectName, strFormName, strGrpName, strFatherName, iWidth,
						new object[]{((object[])oNode.Tag)[6], ((object[])oNode.Tag)[7], 
					 ((object[])oNode.Tag)[8], ((object[])oNode.Tag)[9], ((object[])oNode.Tag)[10], }, false);
				
					AddCardGroupInitCode(strProjectName, strFormName, strCtlName, strGrpName, 
						strCrdgrpFatherName, "", bIsInPopupChildForm, oNode.Index, bUseSelectBuffer);
				}
				else if ((int)((object[])oNode.Tag)[2] == 1)
				{
					// The grid's generated control name comes back through the ref parameter, and
					// the init code uses it to bind the card group to the grid.
					iFldHeight = AddGridGroup(strProjectName, strFormName, strCrdName, strGrpName, strFatherName, 
						iWidth, (int)((object[])oNode.Tag)[10], ref strGridName);
					AddCardGroupInitCode(strProjectName, strFormName, strCtlName, strGrpName, 
						strCrdgrpFatherName, strGridName, bIsInPopupChildForm, oNode.Index, bUseSelectBuffer);
				}
				else
				{
					// The toolkit field layout has no primary-key-only option. Its init code also
					// gets no grid name.
					iFldHeight = AddDalteRiaTkFldGroup(strProjectName, strFormName, strGrpName, strFatherName, iWidth,
						new object[]{((object[])oNode.Tag)[6], ((object[])oNode.Tag)[7], 
					 ((object[])oNode.Tag)[8], ((object[])oNode.Tag)[9], ((object[])oNode.Tag)[10], });
				
					AddCardGroupInitCode(strProjectName, strFormName, strCtlName, strGrpName, 
						strCrdgrpFatherName, "", bIsInPopupChildForm, oNode.Index, bUseSelectBuffer);
				}
			}

			// Without children the height is just the field height. With children, the alignment
			// in tag slot 3 decides where they go.
			if (oNode.Nodes.Count > 0)
			{
				switch ((int)((object[])oNode.Tag)[3])
				{
					// one in every row vertically
					case (int)Utility.ChildAlign.eVertical:
						// The children are stacked below this group's fields. For example, a field
						// height of 112 plus the 12-pixel gap, plus children totalling 250, gives
						// 374.
						iHeight = iFldHeight + VERT_MARGE_SPACE;
						iHeight += AddChildGroup(strProjectName, strFormName, oNode, ALL_CHILD, strFatherName,
							iFldHeight, iWidth, bIsInPopupChildForm, bUseSelectBuffer);
						break;
					
					// all in one row horizontally
					case (int)Utility.ChildAlign.eHorizontal:
						// The button caption joins the child group names with "-", for example
						// "Orders-Lines".
						strGrpName = ((CardGroup)((object[])oNode.Nodes[0].Tag)[0]).Group.Name;
						for (int i = 1; i < oNode.Nodes.Count; i++)
							strGrpName += ("-" + ((CardGroup)((object[])oNode.Nodes[i].Tag)[0]).Group.Name);

						// get unique ctrl name
						strCtlName = GetUniqueCtlName(strProjectName, strFormName, "btnChild");

						// add button to propmpt new form
						AddControl(strProjectName, strFormName, strCtlName, "Button",
							new object[]{"Location", "Name", "Size", "Text"},
							new object[]{"Object", "String", "Object", "String"}, 
							new object[]{"Point(" + (iWidth - 108).ToString() + ", " + iFldHeight.ToString() + ")",
						strCtlName, "Size(96, 24)", strGrpName}, strFatherName);

						// The popup form is built first so that its unique name is known when the
						// call that opens it is emitted.
						AddAllChildToNewForm(strProjectName, oNode, ref strChildFormName, bUseSelectBuffer);

						// The button sits 108 pixels left of the right edge, at y = field height.
						// With a width of 476 that is x 368.
						AddCallToChildForm(strProjectName, strFormName, strChildFormName, strCtlName, 
							((object[])oNode.Tag)[5].ToString(), bUseSelectBuffer, this.IsMainFormB(oNode));

						// The height leaves room for the 24-pixel button row below the fields.
						iHeight = iFldHeight + HORIZ_MARGE_SPACE  + 24;
						break;
					case (int)Utility.ChildAlign.eEachInTab:
						// create a array to contains the names of new forms
						object[] arrNewForms = new object[oNode.Nodes.Count];
						// Each child gets its own popup form, and arrNewForms receives their names
						// in child order.
						AddEachChildToNewForm(strProjectName, oNode, ref arrNewForms, bUseSelectBuffer);

						// add a button to prompt each new form
						for (int i = 0; i < oNode.Nodes.Count; i++)
						{
							strGrpName = ((CardGroup)((object[])oNode.Nodes[i].Tag)[0]).Group.Name;
							strCtlName = GetUniqueCtlName(strProjectName, strFormName, "btnChild");

							// The buttons run right to left, 108 pixels apart. With a width of
							// 476, child 0 is at x 368 and child 1 at x 260.
							AddControl(strProjectName, strFormName, strCtlName, "Button",
								new object[]{"Location", "Name", "Size", "Text"},
								new object[]{"Object", "String", "Object", "String"}, 
								new object[]{"Point(" + (iWidth - (i + 1) * 108).ToString() + ", " + iFldHeight.ToString() + ")",
							strCtlName, "Size(96, 24)", strGrpName}, strFatherName);

							AddCallToChildForm(strProjectName, strFormName, arrNewForms[i].ToString(), strCtlName, 
								((object[])oNode.Tag)[5].ToString(), bUseSelectBuffer, this.IsMainFormB(oNode));
						}

						// One button row is added below the fields, however many children there
						// are.
						iHeight = iFldHeight + HORIZ_MARGE_SPACE  + 24;
						break;
					// For this alignment iHeight keeps the container height that was read from
					// GetProperty at the start.
					case (int)Utility.ChildAlign.eAllInTab:
						break;
				}
			}
			else
				iHeight = iFldHeight;

			// The father container is resized to the computed height. Callers such as
			// AddChildGroup rely on the return value matching this size.
			SetProperty(strProjectName, strFormName, strFatherName, "Size", "Object", 
				"Size(" + iWidth + ", " + iHeight + ")");

			return iHeight;
		}

		// Adds to the generated code the call that shows the child form
		public virtual void AddCallToChildForm(string strProjectName, string strFormName, string strChildName,
			string strBtnName, string strCrdgrpFather, bool bUseSelectBuffer, bool bInMainForm)
		{
		}

		/// <summary>
		/// Returns true only if every ancestor of the node has alignment value 0 in tag slot 3. The
		/// walk stops at the first ancestor that differs. A root node has no ancestors, so it
		/// returns true.
		/// </summary>
		private bool IsMainFormB(TreeNode nodeForm)
		{
			TreeNode oFather;
			bool bIsInMain;

			oFather = nodeForm.Parent;
			bIsInMain = true;
			while (oFather != null && bIsInMain != false)
			{
				bIsInMain = (int)((object[])oFather.Tag)[3] == 0 ? true : false;
				oFather = oFather.Parent;
			}
			return bIsInMain;
		}

		/// <summary>
		/// Puts all children of oFatherNode into one popup form. The form's name and base class
		/// come from the first child. The children are laid out in that form, an Ok button is
		/// added, and the form is sized. strFormName returns the unique name so the caller can emit
		/// the call that opens it.
		/// </summary>
		private void AddAllChildToNewForm(string strProjectName, TreeNode oFatherNode, 
			ref string strFormName, bool bUseSelectBuffer)
		{
			// Add new form to add all child in pop up window
			strFormName = ((object[])oFatherNode.Nodes[0].Tag)[1].ToString();
			strFormName = GetUniqueFormName(strProjectName, strFormName);
			string strBaseFormName = ((object[])oFatherNode.Nodes[0].Tag)[4].ToString();

			// create a array to contains all the child group names
			int i;
			// Collects each child's CardGroup.Name for the child start code, in node order.
			string[] arrgrpName = new string[oFatherNode.Nodes.Count];
			i = 0;
			foreach (TreeNode oChildNode in oFatherNode.Nodes)
			{
				CardGroup oCrdGrp = (CardGroup)((object[])oChildNode.Tag)[0];
				arrgrpName[i] = oCrdGrp.Name;
				i++;
			}

			// StartPosition CenterParent centres the popup over the form that opens it.
			AddForm(strProjectName, strFormName, strBaseFormName,
				new object[]{"AutoScaleBaseSize", "ClientSize", "Name", "StartPosition"},
				new object[]{"Object", "Object", "String", "Integer"},
				new object[]{"Size(5, 13)", "Size(" + FORM_WIDTH + ", 300)", strFormName, 
								"FormStartPosition.CenterParent"});

			// Add DalteRiaInfo control to the form
			AddControl(strProjectName, strFormName, "repInfo", "DalteRia.DalteRiaInfo", null, null, null);

			// Gererate init Code
			AddBeginChildCode(strProjectName, strFormName, strBaseFormName, arrgrpName, bUseSelectBuffer);
			// The children start 12 pixels down, in a 500-pixel-wide frame. The popup flag is set,
			// so their init code knows it runs in a child form. Start and end code bracket the
			// layout so that the init code falls between them.
			int iHeight = AddChildGroup(strProjectName, strFormName, oFatherNode, ALL_CHILD, "", 
				HORIZ_MARGE_SPACE, FORM_WIDTH, true, bUseSelectBuffer);
			AddEndChildCode(strProjectName, strFormName, bUseSelectBuffer);

			// Add the 'Ok' button at the end of the form
			AddControl(strProjectName, strFormName, "butOk", "Button",
				new object[]{"Location", "Name", "Size", "Text", "DialogResult"},
				new object[]{"Object", "String", "Object", "String", "Integer"}, 
				new object[]{"Point(" + MAX_STAT_WIDTH.ToString() + ", " + (iHeight + 24).ToString() + ")",
								"butOk", "Size(100, 24)", "Ok", 
								"System.Windows.Forms.DialogResult.OK"});
			// Tab index 0 and AcceptButton make Enter close the popup with DialogResult.OK.
			SetProperty(strProjectName, strFormName, "butOk", "TabIndex", "Integer", "0");
			SetProperty(strProjectName, strFormName, "", "AcceptButton", "Integer", "this.butOk");
			
			// Change form size depending of the used controls
			SetProperty(strProjectName, strFormName, "", "ClientSize", "Object", "Size(" + FORM_WIDTH + 
				", " + (iHeight + 24 + 24 + 30 /*(Ok button height) + (margins) */)  + ")");
		}

		/// <summary>
		/// Creates one popup form per child and stores each unique name at the child's index.
		/// aChildformNames must have at least as many slots as there are child nodes.
		/// </summary>
		private void AddEachChildToNewForm(string strProjectName, TreeNode oFatherNode, 
											ref object[] aChildformNames, bool bUseSelectBuffer)
		{
			// Add each child in its correspondent form
			string strFormName;
			string strBaseFormName;
			int iHeight;
			int i = 0;
			if (oFatherNode.Nodes.Count > 0)
			{
				foreach (TreeNode oChildNode in oFatherNode.Nodes)
				{
					strFormName = ((object[])oChildNode.Tag)[1].ToString();
					strFormName = GetUniqueFormName(strProjectName, strFormName);
					strBaseFormName = ((object[])oChildNode.Tag)[4].ToString();
					aChildformNames[i] = strFormName;

					AddForm(strProjectName, strFormName, strBaseFormName,
						new object[]{"AutoScaleBaseSize", "ClientSize", "Name", "StartPosition"},
						new object[]{"Object", "Object", "String", "Integer"},
						new object[]{"Size(5, 13)", "Size(" + FORM_WIDTH + ", 300)", strFormName,
										"FormStartPosition.CenterParent"});

					// Add DalteRiaInfo control to the form
					AddControl(strProjectName, strFormName, "repInfo", "DalteRia.DalteRiaInfo", null, null, null);

					CardGroup oCrdGrp = (CardGroup)((object[])oChildNode.Tag)[0];
					AddBeginChildCode(strProjectName, strFormName, strBaseFormName, 
						new string[]{oCrdGrp.Group.Name}, bUseSelectBuffer);
					// Passing index i makes AddChildGroup lay out only that child, so each form
					// holds a single group.
					iHeight = AddChildGroup(strProjectName, strFormName, oFatherNode, i, "",
						HORIZ_MARGE_SPACE, FORM_WIDTH, true, bUseSelectBuffer);
					AddEndChildCode(strProjectName, strFormName, bUseSelectBuffer);

					// Add the 'Ok' button at the end of the form
					AddControl(strProjectName, strFormName, "butOk", "Button",
						new object[]{"Location", "Name", "Size", "Text", "DialogResult"},
						new object[]{"Object", "String", "Object", "String", "Integer"}, 
						new object[]{"Point(" + MAX_STAT_WIDTH.ToString()  + ", " +
										(iHeight + 24).ToString() + ")", "butOk", "Size(100, 24)",
										"Ok", "System.Windows.Forms.DialogResult.OK"});
					// The client height is the layout height plus 84, so a layout of 200 gives
					// 284, with the Ok button at y 224.
					SetProperty(strProjectName, strFormName, "butOk", "TabIndex", "Integer", "0");
					SetProperty(strProjectName, strFormName, "", "AcceptButton", "Integer", "this.butOk");

					// Change form size depending of the used controls
					SetProperty(strProjectName, strFormName, "", "ClientSize", "Object", "Size(" + FORM_WIDTH 
						+ ", " + (iHeight + 24 + 24 /*(Ok button height) + (margins) */ + 36) + ")");

					//Increment index
					i++;
				}
			}
		}

		// When the fields of the group are added, the height of the group is returned
		private int AddChildGroup(string strProjectName, string strFormName, TreeNode oFatherNode, 
			int iChildIndex, string strFatherName, int iStartHeight, int iFatherWidth, bool bIsInPopupChildForm,
			bool bUseSelectBuffer)
		{
			// Returns the height used by the laid-out children, or 0 when the father has none.
			int iHeight = 0;
			
			if (oFatherNode.Nodes.Count > 0)
			{
				CardGroup oCrdGrp;
				string strPanName, strTabName;
				int maxHeight;
			
				// generate normally unique group child or only one child with selected index
				if (oFatherNode.Nodes.Count == 1 || iChildIndex != ALL_CHILD)
				{
					// A single child with ALL_CHILD is treated as index 0, so a lone child gets a
					// plain GroupBox instead of a tab control.
					iChildIndex = iChildIndex == ALL_CHILD ? 0 : iChildIndex;
					
					oCrdGrp = (CardGroup)((object[])oFatherNode.Nodes[iChildIndex].Tag)[0];
					strPanName = GetUniqueCtlName(strProjectName, strFormName, "grp" + oCrdGrp.Name);
					// The box is 12 pixels in and 24 narrower than the father. A 500 frame gives
					// 476. The 232 height is provisional, because GenerateGroup reads this size
					// and then replaces the height.
					AddControl(strProjectName, strFormName, strPanName, "GroupBox",
						new object[]{"FlatStyle", "Location", "Name", "Text", "Size"},
						new object[]{"Integer", "Object", "String", "String", "Object"},
						new object[]{"FlatStyle.System", "Point(" + HORIZ_MARGE_SPACE.ToString() 
										+ ", " + iStartHeight.ToString() + ")", strPanName, oCrdGrp.Name,
										"Size(" + (iFatherWidth - 2*HORIZ_MARGE_SPACE)
										+ ", 232)"}, strFatherName);
					iHeight = GenerateGroup(strProjectName, strFormName, oFatherNode.Nodes[iChildIndex], 
						strPanName, bIsInPopupChildForm, bUseSelectBuffer);
				}
				else	// generate in tab page
				{
					// Several children share one TabControl, 24 narrower than the father, with one
					// page per child.
					strTabName = GetUniqueCtlName(strProjectName, strFormName, "tabControl1");
					AddControl(strProjectName, strFormName, strTabName, "TabControl", 
						new object[]{"Location", "Name", "SelectedIndex", "Size"}, 
						new object[]{"Object", "String", "Integer", "Object"}, 
						new object[]{"Point(" + HORIZ_MARGE_SPACE.ToString()  + ", " +
										iStartHeight.ToString() + ")", strTabName, "0",
										"Size(" + (iFatherWidth - 2*HORIZ_MARGE_SPACE) 
										+ ", 232)"}, strFatherName);

					maxHeight = 0;
					// Pages are added from the last child to the first. Each page's layout height
					// is compared so that the tallest one sizes the control.
					for (int i = oFatherNode.Nodes.Count - 1; i >= 0; i--)
					{
						oCrdGrp = (CardGroup)((object[])oFatherNode.Nodes[i].Tag)[0];
						strPanName = GetUniqueCtlName(strProjectName, strFormName, "pag" + oCrdGrp.Name);
						// Pages start at (4, 22) and are 8 pixels narrower than the tab control. A
						// 500 father gives a 476 control and 468-wide pages.
						AddControl(strProjectName, strFormName, strPanName, "TabPage", 
							new object[]{"Location", "Name", "Text", "Size"}, 
							new object[]{"Object", "String", "String", "Object"}, 
							new object[]{"Point(4, 22)", strPanName, 
											oCrdGrp.Name, "Size(" + (iFatherWidth - 
											2*HORIZ_MARGE_SPACE - 8) 
											+ ", 206)"}, strTabName);
						iHeight = GenerateGroup(strProjectName, strFormName, oFatherNode.Nodes[i], 
							strPanName, bIsInPopupChildForm, bUseSelectBuffer);
						if (iHeight > maxHeight)
							maxHeight = iHeight;
					}
					// Tallest page plus TAB_NAME_HEIGHT. A tallest page of 200 gives a 226-pixel
					// control, and that is also the returned height.
					SetProperty(strProjectName, strFormName, strTabName, "Size", "Object", 
						"Size(" + (iFatherWidth - 2*HORIZ_MARGE_SPACE) + ", " + (maxHeight + 
						TAB_NAME_HEIGHT) + ")");
					iHeight = maxHeight + TAB_NAME_HEIGHT;
				}
			}
			return iHeight;
		}

		/// <summary>
		/// Emits a label and a field control for each field of the group (or only the primary-key
		/// fields when bPkOnly is set), one row per field. It returns the height used, or 0 when
		/// the group is not found.
		/// </summary>
		private int AddDalteRiaFldGroup(string strProjectName, string strFormName,
							string strGrpName, string strFatherName, int iXFather, 
							object[] aConfig, bool bPkOnly )
		{
			int iHeight = 0;
			Group oGroup;
			int iMaxFldCtlWidth = 0, iMaxStatCtlWidth = 0, iFldCtlWidth = 0, iStatCtlHeight, iStatCtlWidth;
			int iXPos = 0, iYPos;
			string strStatName;
			string strFldName;

			oGroup = m_oDalteRia.Groups.Find(strGrpName);
			
			if (oGroup == null)
			{
				MessageBox.Show("Unable to find the group '" + strGrpName + "'");
			}
			else
			{
				// get the more wide width for controls and statics
				GetMaxWidths(oGroup.Fields, ref iMaxStatCtlWidth, ref iMaxFldCtlWidth, iXFather);
				
				// starting position depends on the toolbar above the fields
				if ((int)aConfig[4] == -1)
					iYPos = 12;
				else if ((int)aConfig[4] == (int)Utility.ToolbarSize.eSmall)
					iYPos = 48;
				else
					iYPos = 72;

				// The first row starts at y 12 when aConfig[4] is -1, at 48 below a small toolbar,
				// and at 72 otherwise.
				foreach (Field oField in oGroup.Fields)
				{
					// With bPkOnly false every field gets a row. With it true, non-key fields are
					// skipped and take no space.
					if ( !bPkOnly || oField.IsPrimaryKey)
					{
						iStatCtlHeight = DEFAULT_CTL_HEIGHT;
						iStatCtlWidth = iMaxStatCtlWidth;
						iXPos = HORIZ_MARGE_SPACE;
						// Each label is drawn 4 pixels below its field's top so that the text
						// lines up with the field's content. The alignment comes from aConfig[1].
						strStatName = GetUniqueCtlName(strProjectName, strFormName, "sta" + oField.Name);

						// Generate the statics
						AddControl(strProjectName, strFormName, strStatName, "DalteRia.DalteRiaStat",
							new object[]{"FieldName", "GroupName", "Location", "Name", "Size", "TextAlign"},
							new object[]{"String", "String", "Object", "String", "Object", "Integer"},
							new object[]{oField.Name, strGrpName, "Point(" + iXPos + ", " + (iYPos+4) + ")", 
											strStatName, "Size("  + iStatCtlWidth + ", " + 
											iStatCtlHeight + " )", 
											"HorizontalAlignment." + aConfig[1].ToString()},
											strFatherName);

						// Get the best width and height source on field type
						GetBestSizes(oField, iMaxFldCtlWidth, ref iFldCtlWidth, ref iStatCtlHeight);

						// The field starts after the margin, the widest label and another margin,
						// so all fields in the group line up on one column.
						iXPos += HORIZ_MARGE_SPACE + iMaxStatCtlWidth;
						strFldName = GetUniqueCtlName(strProjectName, strFormName, "fld" + oField.Name);
						
						// Generate the fields
						AddControl(strProjectName, strFormName, strFldName, "DalteRia.DalteRiaField",
							new object[]{"FieldName", "GroupName", "Location", "Name", "Size",
											"TabStop", "ComboBoxStyle", "ControlType", "RightToLeft", 
											"Multiline", "ScrollBars"},
							new object[]{"String", "String", "Object", "String", "Object",
											"Integer", "Integer", "Integer", "Integer", "Integer",
											"Integer"},
							new object[]{oField.Name, strGrpName, 
								"Point(" + iXPos + ", " + iYPos + ")", 
								strFldName, "Size(" + iFldCtlWidth + ", " +	iStatCtlHeight + " )",
								oField.IsSelectable ? "true" : "false",
								"ComboBoxStyle." + aConfig[0].ToString(),
								"DalteRia.CtlType." + ((bool)aConfig[2] == true ? "sdCtlEdit" : "sdCtlNone" ),
								"System.Windows.Forms.RightToLeft." + ((bool)aConfig[3] == true ? "Yes" : "No" ),
								oField.Type == FieldType.WP_ANSI ? "true" : "false",
								oField.Type == FieldType.WP_ANSI ? "System.Windows.Forms.ScrollBars.Vertical" : "System.Windows.Forms.ScrollBars.None"
							}, strFatherName);
						
						// Move to the next row
						iYPos += iStatCtlHeight + VERT_MARGE_SPACE - 4;
					}
				}
				// Example: two single-line rows starting at 48. The second row sits at 48 + 22 + 8
				// = 78 and the next would be at 108, so the height is 108 + 4 = 112.
				iHeight = iYPos + 4;
			}
			return iHeight;
		}

		/// <summary>
		/// Same row layout as AddDalteRiaFldGroup, but with toolkit controls bound through a field
		/// full name. The control class follows each field's ControlType, and check or radio fields
		/// get a panel of choice controls. Every field is included.
		/// </summary>
		private int AddDalteRiaTkFldGroup(string strProjectName, string strFormName,
			string strGrpName, string strFatherName, int iXFather, object[] aConfig)
		{
			int iHeight = 0;
			Group oGroup;
			int iMaxFldCtlWidth = 0, iMaxStatCtlWidth = 0, iFldCtlWidth = 0, iStatCtlHeight, iStatCtlWidth;
			int iXPos = 0, iYPos;
			string strStatName;
			string strFldName;
			string strFldFullName;

			oGroup = m_oDalteRia.Groups.Find(strGrpName);
			
			if (oGroup == null)
			{
				MessageBox.Show("Unable to find the group '" + strGrpName + "'");
			}
			else
			{
				// get the more wide width for controls and statics
				GetMaxWidths(oGroup.Fields, ref iMaxStatCtlWidth, ref iMaxFldCtlWidth, iXFather);
				// starting position depends on the toolbar above the fields
				if ((int)aConfig[4] == (int)Utility.ToolbarSize.eSmall)
					iYPos = 48;
				else
					iYPos = 72;

				foreach (Field oField in oGroup.Fields)
				{
					iStatCtlHeight = DEFAULT_CTL_HEIGHT;
					iStatCtlWidth = iMaxStatCtlWidth;
					iXPos = HORIZ_MARGE_SPACE;
					// The generated expression names the field. Group "Customer" and field "Name"
					// give DalteRia.Toolkit.FldFullName("Customer", "Name").
					strFldFullName = "DalteRia.Toolkit.FldFullName(\"" + strGrpName + "\", \"" +
						oField.Name + "\")";
					strStatName = GetUniqueCtlName(strProjectName, strFormName, "lbl" + oField.Name);

					// Generate the label
					AddControl(strProjectName, strFormName, strStatName, "DalteRia.Toolkit.Window.FldLabel",
						new object[]{"FieldFullName", "Location", "Name", "Size", "RightToLeft"},
						new object[]{"Object", "Object", "String", "Object", "Integer"},
						new object[]{strFldFullName, "Point(" + iXPos + ", " + (iYPos+4) + ")", 
										strStatName, "Size("  + iStatCtlWidth + ", " + 
										iStatCtlHeight + " )",
										"System.Windows.Forms.RightToLeft." + ((bool)aConfig[3] == true ? "Yes" : "No" )},
						strFatherName);

					// Get the best width and height source on field type
					GetBestSizes(oField, iMaxFldCtlWidth, ref iFldCtlWidth, ref iStatCtlHeight);
					
					// Fields here start at 24 plus the widest label. That is the same column as
					// the other layout, written directly.
					iXPos = 24 + iMaxStatCtlWidth;
					// An unmapped control type throws here. The exception ends the whole
					// generation in the entry point's catch.
					string strCtlClass = GetFldCtlClass(oField.ControlType);	

					strFldName = GetUniqueCtlName(strProjectName, strFormName, "fld" + oField.Name);

					// Generate the charateristics attributes property
					switch (strCtlClass)
					{
						// Text boxes carry the alignment from aConfig[1] and are multiline only
						// for memo (WP_ANSI) fields.
						case "DalteRia.Toolkit.Window.FldTextBox":
							AddControl(strProjectName, strFormName, strFldName, strCtlClass,
								new object[]{"FieldFullName", "Location", "Name", "Size",
												"TabStop", "RightToLeft", "TextAlign", "Multiline"},
								new object[]{"Object", "Object", "String", "Object",
												"Integer", "Integer", "Integer", "Integer"},
								new object[]{strFldFullName, 
									"Point(" + iXPos + ", " + iYPos + ")", 
									strFldName, "Size(" + iFldCtlWidth + ", " +	iStatCtlHeight + " )",
                                    oField.IsSelectable ? "true" : "false",
									"System.Windows.Forms.RightToLeft." + ((bool)aConfig[3] == true ? 
									"Yes" : "No" ),
									"HorizontalAlignment." + aConfig[1].ToString(),
									oField.Type == FieldType.WP_ANSI ? "true" : "false"
									}, strFatherName);
							break;
						
						// The drop-down style comes from aConfig[0], written as a ComboBoxStyle
						// member.
						case "DalteRia.Toolkit.Window.FldComboBox":
							AddControl(strProjectName, strFormName, strFldName, strCtlClass,
								new object[]{"FieldFullName", "Location", "Name", "Size", "TabStop",
												"RightToLeft", "DropDownStyle"},
								new object[]{"Object", "Object", "String", "Object", "Integer",
												"Integer", "Integer"},
								new object[]{strFldFullName, 
									"Point(" + iXPos + ", " + iYPos + ")", 
									strFldName, "Size(" + iFldCtlWidth + ", " +	iStatCtlHeight + " )",
                                    oField.IsSelectable ? "true" : "false",
									"System.Windows.Forms.RightToLeft." + ((bool)aConfig[3] == true ? 
									"Yes" : "No" ),
									"ComboBoxStyle." + aConfig[0].ToString()}, strFatherName);
							break;
						
						// List boxes use the fixed list height from GetBestSizes, with no style
						// options.
						case "DalteRia.Toolkit.Window.FldListBox":
							AddControl(strProjectName, strFormName, strFldName, strCtlClass,
								new object[]{"FieldFullName", "Location", "Name", "Size",
												"TabStop", "RightToLeft"},
								new object[]{"Object", "Object", "String", "Object",
												"Integer", "Integer"},
								new object[]{strFldFullName, 
									"Point(" + iXPos + ", " + iYPos + ")", 
									strFldName, "Size(" + iFldCtlWidth + ", " +	iStatCtlHeight + " )",
                                    oField.IsSelectable ? "true" : "false",
									"System.Windows.Forms.RightToLeft." + ((bool)aConfig[3] == true ? 
									"Yes" : "No" )}, strFatherName);
							break;
					
						// Date pickers keep the single-line height and take only position, size,
						// tab stop and right-to-left settings.
						case "DalteRia.Toolkit.Window.FldDateTimePicker":
							AddControl(strProjectName, strFormName, strFldName, strCtlClass,
								new object[]{"FieldFullName", "Location", "Name", "Size",
												"TabStop", "RightToLeft"},
								new object[]{"Object", "Object", "String", "Object",
												"Integer", "Integer"},
								new object[]{strFldFullName, 
									"Point(" + iXPos + ", " + iYPos + ")", 
									strFldName, "Size(" + iFldCtlWidth + ", " +	iStatCtlHeight + " )",
                                    oField.IsSelectable ? "true" : "false",
									"System.Windows.Forms.RightToLeft." + ((bool)aConfig[3] == true ? 
									"Yes" : "No" )}, strFatherName);
							break;

						case "DalteRia.Toolkit.Window.FldCheckBox":
						case "DalteRia.Toolkit.Window.FldRadioButton":
							// The row height is replaced by a panel height of 28 per choice plus
							// 6, so 3 choices give 90. The panel is 12 wider than the computed
							// field width.
							iStatCtlHeight = oField.ChoiceList.Count * 28 + 6;
							AddSetOfTKFldControls(strProjectName, strFormName, strFatherName, oField,
								iXPos, iYPos, iStatCtlHeight, iFldCtlWidth + 12, strCtlClass);
							break;
					}
					// Move to the next row
					iYPos = iYPos + iStatCtlHeight + VERT_MARGE_SPACE - 4;
				}
	
				//*******
				// set the group size
				//*******
				iHeight = iYPos + 4;

			}
			return iHeight;
		}

		/// <summary>
		/// Creates a panel for one field and fills it with check box or radio button controls
		/// stacked vertically, each bound to the field with its ChoiceIndex.
		/// </summary>
		public void AddSetOfTKFldControls(string strProjectName, string strFormName, string strFatherName,
			Field fld, int iXPos, int iYPos, int iHeight, int iWidth, string strClassName)
		{
			int i;
			string strCtlName;
			string strFldFullName;

			// Generate panel containing field component
			string strPanName = GetUniqueCtlName(strProjectName, strFormName, "pnl" + fld.Name);
			AddControl(strProjectName, strFormName, strPanName, "Panel",
				new object[]{"Name", "Size", "Location"},
				new object[]{"String", "Object", "Object"},
				new object[]{strPanName, "Size(" + iWidth + ", " + iHeight + " )", "Point(" + 
								iXPos + ", " + iYPos + ")"}, strFatherName);
			
			// From here on, the parameters describe the inner controls: 22 high, 24 narrower than
			// the panel, starting at (12, 6).
			iHeight = DEFAULT_CTL_HEIGHT;
			iWidth = iWidth - 24;
			iXPos = 12;
			iYPos = 6;
			// A check box shows a two- or three-state field whole; otherwise each choice gets its control
			int iCount = (strClassName == "DalteRia.Toolkit.Window.FldCheckBox" &&
				(fld.Type == FieldType.PPFT_BOOL || fld.Type == FieldType.PPFT_TRILEAN)) ? 1 : fld.ChoiceList.Count;
			for (i = 0; i < iCount; i++)
			{
				strCtlName = GetUniqueCtlName(strProjectName, strFormName, "fld" + fld.Name + i);
				strFldFullName = "DalteRia.Toolkit.FldFullName(\"" + fld.Group.Name + "\", \"" +
					fld.Name + "\")";

				// Generate the fields
				AddControl(strProjectName, strFormName, strCtlName, strClassName,
					new object[]{"FieldFullName", "ChoiceIndex", "Location", "Name", "Size",
									"TabStop"},
					new object[]{"Object", "Integer", "Object", "String", "Object",
									"Integer"},
					new object[]{strFldFullName, i, 
									"Point(" + iXPos + ", " + iYPos + ")", 
									strCtlName, "Size(" + iWidth + ", " + iHeight + " )",
									fld.IsSelectable ? "true" : "false"}, strPanName);

				// Increment y position
				iYPos = iYPos + 6 + DEFAULT_CTL_HEIGHT;
			}
		}


		/// <summary>
		/// Maps a field's control type to the toolkit control class name. Text, fixed-decimal,
		/// decimal and integer fields all map to the text box class.
		/// </summary>
		private string GetFldCtlClass(CtlType eCtlType)
		{
			string strClass;
			switch (eCtlType)
			{
				case CtlType.sdCtlText:
				case CtlType.sdCtlFixedDecimal:
				case CtlType.sdCtlDecimal:
				case CtlType.sdCtlInteger:
					strClass =  "DalteRia.Toolkit.Window.FldTextBox";
					break;
				case CtlType.sdCtlDropdown:
					strClass = "DalteRia.Toolkit.Window.FldComboBox";
					break;
					
				case CtlType.sdCtlListbox:
					strClass = "DalteRia.Toolkit.Window.FldListBox";
					break;

				case CtlType.sdCtlCheck:
					strClass = "DalteRia.Toolkit.Window.FldCheckBox";
					break;
					
				case CtlType.sdCtlRadio:
					strClass = "DalteRia.Toolkit.Window.FldRadioButton";
					break;
					
				case CtlType.sdCtlDateTime:
					strClass = "DalteRia.Toolkit.Window.FldDateTimePicker";
					break;
				
				default:
					// Any other control type is rejected with an exception and not mapped to a
					// default class.
					throw new ApplicationException("Unknown type " + eCtlType);
			}
			return strClass; 
		}

		/// <summary>
		/// Adds one grid bound to the card group, 24 narrower than the father and
		/// DEFAULT_GRID_HEIGHT tall, below the toolbar. The grid's name is returned through
		/// strGridName.
		/// </summary>
		private int AddGridGroup(string strProjectName, string strFormName, string strCardName,
			string strGrpName, string strFatherName, int iXFather, int iToolbarSize, ref string strGridName)
		{
			Group oGroup;
			int iGridHeight = 0;
			int iGridWidth = 0;
			int iYPos = 0;

			oGroup = m_oDalteRia.Groups.Find(strGrpName);
			
			if (oGroup == null)
			{
				MessageBox.Show("Unable to find the group '" + strGrpName + "'");
			}
			else
			{
				// get the best size of the grid
				iGridHeight = DEFAULT_GRID_HEIGHT;
				// A father width of 476 gives a 452-wide grid starting 12 pixels in.
				iGridWidth = iXFather - 2 * 12;

				if (iToolbarSize == (int)Utility.ToolbarSize.eSmall)
					iYPos = 48;
				else
					iYPos = 72;

				// add the grid component to the form
				strGridName = GetUniqueCtlName(strProjectName, strFormName, "dataGrid" + oGroup.Name);
				// Row description is shown, and adding rows and multi-select are turned off in the
				// generated grid. An empty strCardName still produces a CrdGrpFullName("", group)
				// argument.
				AddControl(strProjectName, strFormName, strGridName, "DalteRia.Toolkit.Window.DataGridViewGInst",
					new object[]{"CardGroupFullName", "Location", "Name", "Size",
									"ShowDescription", "AllowUserToAddRows", "MultiSelect"},
					new object[]{"Object", "Object", "String", "Object",
									"Integer", "Integer", "Integer"},
					new object[]{"DalteRia.Toolkit.CrdGrpFullName(\"" + strCardName + "\", \"" + 
									strGrpName + "\")", "Point(" + HORIZ_MARGE_SPACE + ", " +
									iYPos.ToString() + ")", strGridName, "Size(" + 
									iGridWidth + ", " + iGridHeight + " )", "true", "false", "false"},
									strFatherName);
			}

			// Toolbar offset, plus grid, plus gap: 48 + 150 + 12 = 210. When the group is not
			// found, this still returns 12.
			return iYPos + iGridHeight + VERT_MARGE_SPACE;	// return the height
		}

		#region Methods from IVcWizard
		/// <summary>
		/// Core AddControl that every overload below forwards to. The base does nothing, so any
		/// real control creation is up to an override.
		/// </summary>
		public virtual void AddControl(string strProjectName, string strFormName, string strCtlName,
			string strCtlType, object[] aProperties, object[] aPropTypes, object[] aPropValues,
			string strPanelName, string strCollName, string strCollType, bool bDeclareIt)
		{}
		/// <summary>
		/// Short overloads fill the defaults: no panel (the form itself), the "Controls"
		/// collection, the "Control" type and declare true.
		/// </summary>
		public virtual void AddControl(string strProjectName, string strFormName, string strCtlName,
			string strCtlType, object[] aProperties, object[] aPropTypes, object[] aPropValues)
		{
			AddControl(strProjectName, strFormName, strCtlName, strCtlType, 
				aProperties, aPropTypes, aPropValues, null, "Controls", "Control", true);
		}
		public virtual void AddControl(string strProjectName, string strFormName,
			string strCtlName, string strCtlType, object[] aProperties, object[] aPropTypes,
			object[] aPropValues, string strPanelName)
		{
			AddControl(strProjectName, strFormName, strCtlName, strCtlType, 
				aProperties, aPropTypes, aPropValues, strPanelName, "Controls", "Control", true);
		}
		public virtual void AddControl(string strProjectName, string strFormName, string strCtlName,
			string strCtlType, object[] aProperties, object[] aPropTypes, 
			object[] aPropValues, string strPanelName, string strCollName)
		{
			AddControl(strProjectName, strFormName, strCtlName, strCtlType, 
				aProperties, aPropTypes, aPropValues, strPanelName, strCollName, "Control", true);
		}
		public virtual void AddControl(string strProjectName, string strFormName, string strCtlName,
			string strCtlType, object[] aProperties, object[] aPropTypes,
			object[] aPropValues, string strPanelName, string strCollName, string strCollType)
		{
			AddControl(strProjectName, strFormName, strCtlName, strCtlType, 
				aProperties, aPropTypes, aPropValues, strPanelName, strCollName, strCollType, true);
		}
		
		/// <summary>
		/// The base only records the name for SaveForms. An override that does not call it leaves
		/// its form out of the save step.
		/// </summary>
		public virtual void AddForm(string strProjectName, string strFormName,
			string strBaseFormName, object[] aProperties, object[] aPropTypes, object[] aPropValues)
		{
			m_arrFormName.Add(strFormName);
		}

		/// <summary>
		/// Returns "" in the base, which makes GenerateGroup treat the container width as 0.
		/// </summary>
		public virtual string GetProperty(string strProjectName, string strFormName,
			string strCtlName, string strPropName)
		{return "";}
		/// <summary>
		/// Base does nothing. Values are code text such as "Size(476, 232)" and are not evaluated
		/// here.
		/// </summary>
		public virtual void SetProperty(string strProjectName, string strFormName,
			string strCtlName, string strPropName, string strPropType, string strPropValue)
		{}

		/// <summary>
		/// Core AddFunction. All the shorter overloads funnel into it.
		/// </summary>
		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment, 
			EnvDTE.vsCMAccess eAccess, string strBody, string strCtlEvent, string strEvent,
			string strEventType, bool bAddDelegate)
		{}
		/// <summary>
		/// Shorter overloads default to default access, an empty body, no control event, the
		/// "System.EventHandler" event type and no delegate.
		/// </summary>
		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment)
		{
			AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, 
				aParamTypes, strFuncComment, strReturnComment, aParamComment, EnvDTE.vsCMAccess.vsCMAccessDefault, 
				"", "", "", "System.EventHandler", false);
		}
		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment, EnvDTE.vsCMAccess eAccess)
		{
			AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, 
				aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, "", "", "", "System.EventHandler", false);
		}
		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment, EnvDTE.vsCMAccess eAccess,
			string strBody)
		{
			AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, 
				aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, "", "", "System.EventHandler", false);
		}

		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment, EnvDTE.vsCMAccess eAccess,
			string strBody, string strCtlEvent)
		{
			AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, 
				aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, strCtlEvent, "", "System.EventHandler", false);
		}
		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment, EnvDTE.vsCMAccess eAccess,
			string strBody, string strCtlEvent, string strEvent)
		{
			AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, 
				aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, strCtlEvent, strEvent, "System.EventHandler", false);
		}
		public virtual void AddFunction(string strProjectName, string strFormName, string strName,
			EnvDTE.vsCMFunction eKind, string strRetType, object[] aParamNames, object[] aParamTypes,
			string strFuncComment, string strReturnComment, object[] aParamComment, EnvDTE.vsCMAccess eAccess,
			string strBody, string strCtlEvent, string strEvent, string strEventType)
		{
			AddFunction(strProjectName, strFormName, strName, eKind, strRetType, aParamNames, 
				aParamTypes, strFuncComment, strReturnComment, aParamComment, eAccess, strBody, strCtlEvent, strEvent, strEventType, false);
		}

		/// <summary>
		/// Hooks for constructors, extra function lines and dispose code. They are empty in the
		/// base.
		/// </summary>
		public virtual void AddConstructor(string strProjectName, string strFormName, object[] aParamNames,
			object[] aParamTypes, object[] aBaseParamNames, string strBody, string strFuncComment,
			object[] aParamComment)
		{}

		public virtual void AddLineToFunction(string strProjectName, string strFormName,
			string strFuncName, string strLine, int iPos)
		{}
		
		public virtual void AddToDispose(string strProjectName, string strFormName, string strBody)
		{}
		#endregion
		#region Virtual methods for code generation
		/// <summary>
		/// Emits the form-level start code for a card form before its groups are laid out. It is
		/// empty in the base.
		/// </summary>
		public virtual void AddBeginFormCode(string strProjectName, string strFormName, string strBaseForm,
			string strCardName, bool bUseSelectBuffer, string strClassWrapName)
		{}
		public virtual void AddCardGroupCleanCode(string strProjectName, string strFormName,
			string strGrpCtlName, string strGrpName)
		{}	
		/// <summary>
		/// Emits per-card-group init code. The arguments are the toolbar control name, the father
		/// handler, the grid name, the popup flag, the child index and the select-buffer flag.
		/// </summary>
		public virtual void AddCardGroupInitCode(string strProjectName, string strFormName,
			string strGrpCtlName, string strGrpName, string strFatherCrdGrpCtl, string strGridName,
			bool bChildRoolGroup, int iChildIndex, bool bUseSelectBuffer)
		{}

		/// <summary>
		/// Start and end hooks for popup child forms. Together they bracket the child groups' init
		/// code.
		/// </summary>
		public virtual void AddBeginChildCode(string strProjectName, string strFormName,
			string strBaseFormName, string[] arrCardName, bool bUseSelectBuffer)
		{}
		public virtual void AddEndChildCode(string strProjectName, string strFormName, bool bUseSelectBuffer)
		{}

		#endregion
		#region Auxiliar procedures
		//Returns a valid name for a control
		public string AdjustComponentName(string strName, string strDefault)
		{
			// Turns free text into a control name. Empty text or text starting with a digit gives
			// strDefault. Otherwise only letters, digits and underscores are kept, so "Order-Line
			// #2" gives "OrderLine2". If nothing survives, strDefault is returned.
			string strCorrect = strDefault;
			strName = strName.Trim();
			int iLen = strName.Length;

			if (iLen == 0)
				strCorrect = strDefault;
			else if ( strName.Substring(0, 1).CompareTo("0") >= 0 && 
				strName.Substring(0, 1).CompareTo("9") <= 0 )
				strCorrect = strDefault;
			else
			{
				strCorrect = "";
				for (int i = 0; i < iLen; i++)
				{
					// Each character is taken one at a time, so whitespace inside the name is
					// dropped like any other symbol.
					char oChar = char.Parse(strName.Substring(i, 1));
                    if (char.IsLetterOrDigit(oChar) ||
						oChar == '_')
						strCorrect += oChar;
				}
				if (strCorrect.Length == 0)
					strCorrect = strDefault;
			}

			return strCorrect;
		}
	
		// Find text into a piece of code delimited by EditPoint
		public bool FindText(ref EditPoint epStart, EditPoint epEnd, string strText)
		{
			// Searches line by line from epStart's line up to, but not including, epEnd's line. On
			// the first line that contains the text, it moves epStart to the match, with a 1-based
			// offset (hence +1), and returns true.
			bool bFind = false;
			for (int i = epStart.Line; i < epEnd.Line && !bFind; i++)
			{
				string strb = epStart.GetLines(i, i+1);
				int indx = strb.IndexOf(strText);
				if (indx >= 0)
				{
					epStart.MoveToLineAndOffset(i, indx + 1);
					bFind = true;
				}
			}
			return bFind;
		}

		/// <summary>
		/// Replaces the first occurrence of strText1 between the function's start and end points.
		/// </summary>
		public bool ReplaceFuncText(CodeFunction funcCode, string strText1, string strText2)
		{
			bool bRes;
			EditPoint epStart = funcCode.StartPoint.CreateEditPoint();
			EditPoint epEnd = funcCode.EndPoint.CreateEditPoint();	
			bRes = ReplaceText(epStart, epEnd, strText1, strText2);
			return bRes;
		}
		// Replace one text to other delimited by two EditPoint
		public bool ReplaceAllText(EditPoint epStart, EditPoint epEnd, string strText1, string strText2)
		{
			// Repeats find-then-replace until no match is left before epEnd's line. Each search
			// starts from where epStart was left, and the method returns whether any replacement
			// happened.
			bool bRes = false;
			while (FindText(ref epStart, epEnd, strText1))
			{
				bRes = true;
				if (bRes)
				{
					epStart.Delete(strText1.Length);
					epStart.Insert(strText2);
				}
			}
			return bRes;
		}
		// Replace one text to other delimited by two EditPoint
		public bool ReplaceText(EditPoint epStart, EditPoint epEnd, string strText1, string strText2)
		{
			// Replaces only the first match. epStart is left at the replaced spot.
			bool bRes;
			bRes = FindText(ref epStart, epEnd, strText1);
			if (bRes)
			{
				epStart.Delete(strText1.Length);
				epStart.Insert(strText2);
			}
			return bRes;
		}

		/// <summary>
		/// Returns the first project in the solution whose Name matches exactly, or null when none
		/// does.
		/// </summary>
		public Project GetProject(string strProjectName)
		{
			Project oProject = null;

			foreach (Project oPj in m_vsApp.Solution.Projects)
				if (oPj.Name == strProjectName)
				{
					oProject = oPj;
					break;
				}
			return oProject;
		}

		/// <summary>
		/// Field control width in pixels: 5 per character. With choices it is (longest code +
		/// description length + 9) * 5, so code "A" with description "Active" gives (7 + 9) * 5 =
		/// 80. Without choices it is (MaxSize + 1) * 5, so MaxSize 10 gives 55.
		/// </summary>
		public int GetFldWidth(Field oField)
		{
			int iMaxWidth = 0;

			if (oField.IsChoiceAvailable)
			{
				for (int i = 0; i < oField.ChoiceList.Count; i++)
				{
					if (oField.ChoiceList.GetCode(i).Length + oField.ChoiceList.GetDesc(i).Length > iMaxWidth)
						iMaxWidth = oField.ChoiceList.GetCode(i).Length + oField.ChoiceList.GetDesc(i).Length;
				}
				iMaxWidth += 9;
			}
			else
				iMaxWidth = oField.MaxSize + 1;

			return iMaxWidth * 5;
		}

		/// <summary>
		/// Finds the widest label (prompt length times 5.6, capped at 200) and the widest field
		/// over all fields. It then shrinks the field width so that label + field + 36 fits the
		/// frame: a frame of 476, label 200 and field 300 give a field of 476 - 236 = 240.
		/// </summary>
		private void GetMaxWidths(Fields oFields, ref int iMaxSizeStatCtrl, ref int iMaxSizeFldCtrl,
			int iFrameWidth)
		{
			// Both results start at 0, so an empty field collection returns zero widths.
			iMaxSizeStatCtrl = 0;
			iMaxSizeFldCtrl = 0;
			foreach (Field oField in oFields)
			{
				int iCtlWidth = (int)(oField.Prompt.Length * POINTS_PER_CHAR);
				int iFldWidth = GetFldWidth(oField);
				if (iCtlWidth > iMaxSizeStatCtrl)
					iMaxSizeStatCtrl = iCtlWidth; 
				if (iFldWidth > iMaxSizeFldCtrl)
					iMaxSizeFldCtrl = iFldWidth; 
			}
			if (iMaxSizeStatCtrl > MAX_STAT_WIDTH)
				iMaxSizeStatCtrl = MAX_STAT_WIDTH;
			if (iMaxSizeFldCtrl + iMaxSizeStatCtrl + 36 > iFrameWidth)
			{
				iMaxSizeFldCtrl = iFrameWidth - (iMaxSizeStatCtrl + 36);
			}
		}

		/// <summary>
		/// Each field's width is its own GetFldWidth limited to the group maximum. The height
		/// depends on the control type: 16 per choice for radio and check, 60 for lists, 22 for
		/// drop-downs, 66 for memo (WP_ANSI) fields, and 22 otherwise.
		/// </summary>
		private void GetBestSizes(Field oField, int iMaxFldCtlWidth, ref int iBestFldCtlWidth,
			ref int iBestFldCtlHeight)
		{
			int iFldWidth = GetFldWidth(oField);

			switch (oField.ControlType)
			{
				case CtlType.sdCtlRadio:
				case CtlType.sdCtlCheck:
					iBestFldCtlWidth = iFldWidth > iMaxFldCtlWidth ? iMaxFldCtlWidth : iFldWidth;
					iBestFldCtlHeight = DEFAULT_RADIO_HEIGHT * oField.ChoiceList.Count;
					break;
				case CtlType.sdCtlListbox:
					iBestFldCtlWidth = iFldWidth > iMaxFldCtlWidth ? iMaxFldCtlWidth : iFldWidth;
					iBestFldCtlHeight = DEFAULT_LIST_HEIGHT;
					break;
				case CtlType.sdCtlDropdown:
					iBestFldCtlWidth = iFldWidth > iMaxFldCtlWidth ? iMaxFldCtlWidth : iFldWidth;
					iBestFldCtlHeight = DEFAULT_CTL_HEIGHT;
					break;
				default:
					iBestFldCtlWidth = iFldWidth > iMaxFldCtlWidth ? iMaxFldCtlWidth : iFldWidth;
					// Change height control for memo fields
					if (oField.Type == FieldType.WP_ANSI)
						iBestFldCtlHeight = 72 - 6;
					else
						iBestFldCtlHeight = DEFAULT_CTL_HEIGHT;
					break;
			}
		}

		/// <summary>
		/// Reads the two numbers of a "Size(w, h)" text. The width is the text between "(" and the
		/// first comma, and the height is whatever follows the comma in the remaining slice. If the
		/// checks fail, both refs are left unchanged.
		/// </summary>
		private void BreakUpSize(string strSize, ref int iXPos, ref int iYPos)
		{
			int indxBrac1, indxBrac2, indxComma;
			indxBrac1 = strSize.IndexOf("(");
			indxComma = strSize.IndexOf(",");
			indxBrac2 = strSize.IndexOf(")");
			if (indxBrac1 != -1 && indxComma != 0 && indxBrac2 != 0)
			{
				string strParam = strSize.Substring(indxBrac1 + 1, strSize.Length - 7 /* "Size()" + 2 */);
				iXPos = int.Parse(strParam.Substring(0, indxComma - indxBrac1 - 1).Trim());
				indxComma = strParam.IndexOf(",");
				iYPos = int.Parse(strParam.Substring(indxComma + 1).Trim());
			}
		}

		/// <summary>
		/// Base returns the proposed name unchanged. Overrides can make control and form names
		/// unique within the form or project.
		/// </summary>
		protected virtual string GetUniqueCtlName(string strProjectName, string strFormName, string strCtlName)
		{
			return strCtlName;
		}
		protected virtual string GetUniqueFormName(string strProjectName, string strFormName)
		{
			return strFormName;
		}
		/// <summary>
		/// Hook for declaring a field in a generated form. It is empty in the base.
		/// </summary>
		protected virtual void AddVariable(string strProjectName, string strFormName,
			string strVarName, string strVarType, EnvDTE.vsCMAccess eAccess, string strComment, 
			bool bIsConstant, string strInitValue)
		{
		}

		// Build a string with all the array of parameters for 
		// generates Object(new string[] {"A", "B"}) in CSharp, or 
		// CType(New String() {"A", "B"}, Object) in  VB.net 
		protected string BuildStringFromArray(string[] arrString)
		{
			// Wraps each string in double quotes and joins them with ", ": {"A", "B"} gives "A",
			// "B". An empty array gives "".
			string[] arrStr = (string[])arrString;
			string strPar = "";
			foreach (string str in arrStr)
			{
				if (strPar != "")
					strPar += ", ";
				strPar += ("\"" + str + "\"");
			}
			return strPar;
		}

		/// <summary>
		/// The base picks Visual Basic. That choice drives the ".vb" attribute value and the extra
		/// runtime reference in InitProject.
		/// </summary>
		protected virtual int GetLanguage()
		{
			return (int)Utility.GenCodeLangMode.eVisualBasic;
		}

		// If the generated DotNet application is using the DotNetBar components,
		// the project had to have the xml file with the component save information
		protected void AddDNetBarXMLFile(string strProjectName)
		{
			// Copies the bar-manager XML file into the project once. Nothing happens when the
			// project is not found or when the item already exists.
			Project oPjt = GetProject(strProjectName);
			if (oPjt != null)
			{
				ProjectItem oItem;
				try
				{
					// ProjectItems.Item throws when no item has that name, so the catch turns
					// "absent" into null.
					oItem = oPjt.ProjectItems.Item("frmBaseSBEditor.dotNetBarManagerMain.xml");
				}
				catch
				{
					oItem = null;
				}
				if (oItem == null)
				{
					// The install directory is read from the key's default value under the local
					// machine hive. When the key is absent, the file is not added.
					Microsoft.Win32.RegistryKey oKey = 
						Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
						@"SOFTWARE\Elvirio SQL\Rep++studio\07.00.000\InstallDir"); 
					if (oKey != null)
					{
						string strInstallDir = oKey.GetValue("", "").ToString().Trim();
						oKey.Close();
						strInstallDir = Path.Combine(strInstallDir, 
							"source\\sdtkdock\\frmBaseSBEditor.dotNetBarManagerMain.xml");
						// When the file does not exist in the install directory, it is skipped
						// without any message.
						if (System.IO.File.Exists(strInstallDir))
							oPjt.ProjectItems.AddFromFileCopy(strInstallDir);
					}
				}
			}
		}

		// Generate the typed instance classes
		protected virtual void GenCardTypedInstance(string strPrjName, string strCardName)
		{
		}

		protected virtual void GenGroupTypedInstance(string strPrjName, string strGroupName)
		{
		}

		// Replace the line that starts with the given text in the file of a project item
		protected void ReplaceLineInProjItem(string strProjectName, string strProjItemName,
			string strOldLineStart, string strNewLine)
		{
			// Rewrites a project item's file. The first line that contains strOldLineStart, from
			// that point through its CRLF, is replaced by strNewLine. strNewLine must carry its
			// own line ending, because the old one is removed.
			string strTotalText, strFileName;

			Project oPjt;
			ProjectItem oItem;

			
			// Get the file name
			oPjt = Utility.GetProject(m_vsApp, strProjectName);
			oItem = Utility.FindProjectItem(oPjt, strProjItemName);
			if (oItem != null)
			{
				// FileNames is 1-based here, so index 1 is the item's first file.
				strFileName = oItem.get_FileNames(1);

				// Read text
				using (StreamReader oRdr = File.OpenText(strFileName))
				{
					strTotalText = oRdr.ReadToEnd();
				}
				
				// Replace line requested
				int startIndex, endIndex;
				StreamWriter oWrtr;
				startIndex = strTotalText.IndexOf(strOldLineStart);
				endIndex = strTotalText.IndexOf("\r\n", startIndex);
				// Example: "A=1\r\nB" with prefix "A=" and new text "A=2\r\n" gives "A=2\r\nB".
				strTotalText = strTotalText.Substring(0, startIndex) + strNewLine + strTotalText.Substring(endIndex + 2);
				
				// Write text
				using (oWrtr = new StreamWriter(strFileName))
				{
					oWrtr.Write(strTotalText);
				}
			}
		}

		// Replace the namespace and class acording to the project name
		protected void ReplaceFormTags(string strFormFileName, string strClassName, string strNameSpace)
		{
		    // Fills a form template file. It replaces the class-name placeholder, then the
		    // namespace placeholder, and writes the result back over the same file.
		    StreamReader fileReader;
			StreamWriter fileWriter;

			string strFormDotCS;
			string strFormDotCSAdjust;

			// Read the form file
			fileReader = File.OpenText(strFormFileName);
			// The text is read fully and the reader closed before the same file is reopened for
			// writing.
			if (fileReader != null)
			{
                strFormDotCS = fileReader.ReadToEnd();
                fileReader.Close();
            }
            else
                strFormDotCS = "";

            int iLen = strFormDotCS.Length;

            // Change the vars classname and namespace
            //
            strFormDotCS = strFormDotCS.Replace("[!output SAFE_CLASS_NAME]", strClassName);
            // The namespace is replaced on a separate copy so that the padding below can compare
            // lengths before and after that replacement.
            strFormDotCSAdjust = strFormDotCS;
            strFormDotCSAdjust = strFormDotCSAdjust.Replace("[!output SAFE_NAMESPACE_NAME]", strNameSpace);

            // Make length of the file text equal with filling with blanks
            if (iLen > strFormDotCSAdjust.Length)
            {
                // When the final text is shorter than the text read from disk, it is padded with
                // spaces by the amount the namespace replacement removed. If that replacement made
                // the text longer, the count is negative and nothing is added.
                int iPadding = strFormDotCS.Length - strFormDotCSAdjust.Length;
                for (int i = 1; i <= iPadding; i++)
                    strFormDotCSAdjust += " ";
            }

            // Save the new file in the same name file
            using (fileWriter = Utility.CreateTextFile(strFormFileName, Utility.ReplaceFileModeE.sdReplaceWithoutAsk))
            {
				// The file is overwritten through Utility.CreateTextFile in replace-without-asking
				// mode.
				fileWriter.Write(strFormDotCSAdjust);
			}
		}
		#endregion
		#endregion
	}
}
