/*
 * Runs a step-by-step Visual Studio wizard dialog. It connects to a DalteRia application, lets the
 * user pick a card or group and lay out the forms to build, then drives a VB or C# generator.
 * Every step is a panel at the same spot. Next and Back work out the target step, SetStep prepares
 * it, ShowFrameStep shows only its panel, and SetNavBtns stores it in m_nCurStep and sets the
 * buttons. Each TreeView1 node's Tag holds one object array of layout choices; the option, text
 * and configure handlers write into it, and FormSummary and Generate read it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DalteRia;
using System.IO;
using System.Resources;
using EnvDTE;


namespace DalteRia.VSNetWizard.Windows
{
	internal class frmMain : System.Windows.Forms.Form
	{
		#region Constructors and Destructors
		/// <summary>
		/// Builds no controls, because InitializeComponent is only called by the other constructor.
		/// </summary>
		public frmMain()
		{
		}
		
		//This create the dialog box
		public frmMain(Object dte, string strPrjName, string strPrjFullName, string strLang, string strType)
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();

			// dte is typed as Object and cast here, so anything that is not an EnvDTE.DTE throws
			// InvalidCastException.
			m_vsApp = (DTE)dte;
			m_strProjectName = strPrjName;
			m_strProjectDir = strPrjFullName;	// full name, including drive, folder, and the file name
			m_strLang = strLang;	//"vb" or "cs"
			m_strType = strType;	//"APP" or "FORM"
			// The step is set before the radio buttons below are checked, because checking them
			// raises the CheckedChanged handlers, which call SetNavBtns with m_nCurStep; at the
			// intro step those handlers touch neither the tree nor m_frmTypedInst, which is
			// created further down.
			m_nCurStep = (int)StepOptionE.sdStepIntro;
			m_app = null;

			// A new project may only get an application, and an existing project may only get a
			// card form or a group form, so each case disables the other case's options.
			if (m_strType == "APP")
			{
				optGenerate2T.Enabled = true;
				optGenerate2T.Checked = true;
				optCardForm.Enabled = false;
				optGroupForm.Enabled = false;
			}
			else
			{ //works only for FORM
				optGenerate2T.Enabled = false;
				optCardForm.Enabled = true;
				optGroupForm.Enabled = true;
				optCardForm.Checked = true;
			}

			//set up the initial state for the controls.
			optSmall.Checked = true;
			chkUseSB.Checked = true;

			//Add the instance generation step frame
			m_frmTypedInst = new frmTypedInstParam(this);
			
			// The typed-instance page is owned by m_frmTypedInst; only its StepPanel is hosted
			// here, filling pnlTypedInst.
			pnlTypedInst.Controls.Add(m_frmTypedInst.StepPanel);
			m_frmTypedInst.StepPanel.Dock = System.Windows.Forms.DockStyle.Fill;

			//If C# create the rep++ default namespace (prjName has no whitespace in C#)
			if (strLang == "CS")
			{
				// For a new application the project name becomes the namespace; for an existing
				// project the namespace is read from the project's root namespace.
				if (strType == "APP")
				{
					m_frmTypedInst.Namespace = strPrjName;
				}
				else
				{
					m_frmTypedInst.Namespace = Utility.GetProjectRootNamespace(m_vsApp, strPrjName);
				}
			}

			//set to false as we don't want to show the selection buffer stuff anymore.
			optNewFrm.Visible = false;
			chkUseSB.Visible = false;
			chkUseDNetBar.Visible = false;
		}

		/// <summary>
		/// Along with the designer components, the typed-instance page created in the constructor
		/// is disposed here, because this form owns it.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (m_frmTypedInst != null)
				{
					m_frmTypedInst.Dispose();
					m_frmTypedInst = null;
				}
			}
			base.Dispose(bDisposing);
		}
		
		#endregion
		#region Control Declaration

		public System.Windows.Forms.Label LabelFrmName;
		public System.Windows.Forms.Label lblFormName;
		public System.Windows.Forms.Panel Picture1;
		public System.Windows.Forms.Label lblCardGroup;
		public System.Windows.Forms.RadioButton optGenerate3T;
		public System.Windows.Forms.RadioButton optGenerate2T;
		internal System.Windows.Forms.TreeView TreeView1;
		public System.Windows.Forms.GroupBox fraFrmLayout;
		public System.Windows.Forms.GroupBox fraChildLocation;
		public System.Windows.Forms.RadioButton optGridCtl;
		public System.Windows.Forms.RadioButton optRepCtl;
		public System.Windows.Forms.RadioButton optNewFrmEach;
		public System.Windows.Forms.RadioButton optNewFrm;
		public System.Windows.Forms.RadioButton optSameFrm;
		public System.Windows.Forms.TextBox txtFormName;
		public System.Windows.Forms.GroupBox fraFmtFormLayout;
		public System.Windows.Forms.GroupBox fraGenerate;
		public System.Windows.Forms.TextBox txtConnection;
		public System.Windows.Forms.Label lblConnection;
		public System.Windows.Forms.TextBox txtUser;
		public System.Windows.Forms.Label lblUser;
		public System.Windows.Forms.TextBox txtPassword;
		public System.Windows.Forms.Label lblPassword;
		public System.Windows.Forms.TextBox txtSystem;
		public System.Windows.Forms.Label lblSystem;
		public System.Windows.Forms.TextBox txtProgram;
		public System.Windows.Forms.Label lblProgram;
		public System.Windows.Forms.Label lblLanguage;
		internal System.Windows.Forms.ComboBox cmbLanguage;
		internal System.Windows.Forms.Button cmdConnWizard;
		public System.Windows.Forms.TextBox txtFrmFormName;
		internal System.Windows.Forms.Label lblHeader0;
		public System.Windows.Forms.Label Label1;
		public System.Windows.Forms.Panel pnlStep4;
		public System.Windows.Forms.Panel pnlStep3;
		public System.Windows.Forms.Panel pnlStep1;
		public System.Windows.Forms.Panel pnlConnection;
		public System.Windows.Forms.Panel pnlStep0;
		public System.Windows.Forms.Panel pnlStep2;
		public System.Windows.Forms.Panel pnlStep5;
		internal System.Windows.Forms.Panel pnlHeader1;
		public System.Windows.Forms.Panel pnlHeader2;
		internal System.Windows.Forms.Label Label2;
		public System.Windows.Forms.Label Label3;
		internal System.Windows.Forms.Panel pnlHeader3;
		internal System.Windows.Forms.Label Label4;
		public System.Windows.Forms.Label Label5;
		internal System.Windows.Forms.Panel Panel2;
		internal System.Windows.Forms.Label lblHeader4;
		public System.Windows.Forms.Label lblStep4;
		internal System.Windows.Forms.Label lblHeader5;
		public System.Windows.Forms.Label lblStep5;
		internal System.Windows.Forms.Panel pnlHeader5;
		internal System.Windows.Forms.Label lblStatus;
		public System.Windows.Forms.RadioButton optCardForm;
		public System.Windows.Forms.RadioButton optGroupForm;
		public System.Windows.Forms.Button cmdFldConfig4;
		public System.Windows.Forms.Button cmdFldConfig3;
		internal System.Windows.Forms.Label lblBaseForm;
		internal System.Windows.Forms.ComboBox cmbBaseForm;
		internal System.Windows.Forms.TextBox txtSummary;
		public System.Windows.Forms.RadioButton optFrmGridCtl;
		public System.Windows.Forms.RadioButton optFrmRepCtl;
		internal System.Windows.Forms.GroupBox grpToolbarSize;
		internal System.Windows.Forms.RadioButton optSmall;
		internal System.Windows.Forms.RadioButton optLarge;
		internal System.Windows.Forms.RadioButton optRepTkCtl;
		public System.Windows.Forms.RadioButton optFrmRepTkCtl;
		public System.Windows.Forms.ComboBox cboCards;
		internal System.Windows.Forms.GroupBox grpUseSB;
		internal System.Windows.Forms.CheckBox chkUseSB;
		internal System.Windows.Forms.CheckBox chkUseDNetBar;
		public System.Windows.Forms.Label lblSBCardName;
		public System.Windows.Forms.ComboBox cboSBCards;
		public System.Windows.Forms.Panel pnlStepTypedInst;
		public System.Windows.Forms.Panel panel4;
		internal System.Windows.Forms.Label label7;
		public System.Windows.Forms.Label label8;
		public System.Windows.Forms.PictureBox imgStep0;
		private System.Windows.Forms.Panel pnlTypedInst;
		
		public System.Windows.Forms.Button cmdFinish;
		public System.Windows.Forms.Button cmdNext;
		public System.Windows.Forms.Button cmdBack;
		public System.Windows.Forms.Label _Line1_1;
		public System.Windows.Forms.Label _Line1_0;
		public System.Windows.Forms.Panel picNav;
		#endregion
		#region Data Declaration
		/// <summary>
		/// Designer component container; Dispose releases it when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region Constant
		private const string FRM_TITLE = "Rep++ Windows Application Wizard";
		#endregion
		
		/// <summary>
		/// The numeric order of these values matters: SetCaption derives the displayed step number
		/// from it, and sdStepAll (-1) matches no case in ShowFrameStep, so passing it hides every
		/// panel.
		/// </summary>
		internal enum StepOptionE : int 
		{
			sdStepIntro,
			sdStepInitRep, 
			sdStepSelect, 
			sdStepCard, 
			sdStepGroup,
			sdStepTypedInst, 
			sdStepFinish, 
			sdStepAll = -1 
		}
		internal enum DirectionOptionE : int 
		{
			sdDirNone,
			sdDirBack, 
			sdDirNext
		}
		/// <summary>
		/// Values are stored as int in a tree node's Tag[3] and compared as 0, 1 and 2 in
		/// FormSummary and TreeView1_AfterSelect.
		/// </summary>
		internal enum FormOptionE : int 
		{
			sdSameForm, 
			sdNewFormAll, 
			sdNewFormEach
		}
		/// <summary>
		/// Holds a StepOptionE value as int; only SetNavBtns assigns it, so a step change takes
		/// effect only through SetStep.
		/// </summary>
		private int m_nCurStep = 0;
		public EnvDTE.DTE m_vsApp = null;
		/// <summary>
		/// True only while the finish step is shown; SetNavBtns uses it to build the summary and to
		/// label cmdFinish as Finish rather than Cancel.
		/// </summary>
		private bool m_bFinishOK = false;
		/// <summary>
		/// Null until the connection step succeeds in cmdNext_Click, and set back to null when
		/// initialization fails.
		/// </summary>
		private Application m_app = null;
		private string m_strProjectName = null;
		private string m_strProjectDir = null;
		private string m_strLang = null;
		private string m_strType = null;
		/// <summary>
		/// Computed once on load; chkUseDNetBar is enabled only when this is true and chkUseSB is
		/// checked.
		/// </summary>
		private bool m_bIsBarInstalled = false;
		private frmTypedInstParam m_frmTypedInst = null;

		#endregion
	
		#region Properties
		public System.Windows.Forms.Button NextButton
		{
			get	{	return cmdNext; }
		}
		public Application Application
		{
			get {  return m_app; }
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Looks the project up again on each read; an empty project name yields null.
		/// </summary>
		public EnvDTE.Project CurrentProject
		{
			get
			{
				EnvDTE.Project objPrj = null;
				if (m_strProjectName != string.Empty)
				{
					objPrj = Utility.GetProject(m_vsApp, m_strProjectName);
				}
				return objPrj;
			}
		}
		
		/// <summary>
		/// Prefills the connection fields from the project's DalteRiaInfo.resx item, when the
		/// project and that item exist; otherwise the fields keep their current text.
		/// </summary>
		private void InitConnParamStep()
		{
			EnvDTE.Project objPrj = CurrentProject;
			if (objPrj != null)
			{
				EnvDTE.ProjectItem objProjItem = Utility.FindProjectItem(objPrj, "DalteRiaInfo.resx");
				if (objProjItem != null)
				{
					string fileName = objProjItem.get_FileNames(1);
					System.Resources.ResXResourceSet resxSet = new System.Resources.ResXResourceSet(fileName);
					
					// Each key read here must match what the resource file stores; a missing key
					// gives a null string, which the text box shows as empty.
					txtProgram.Text = (String) resxSet.GetString("PrgName");
					txtSystem.Text = (String) resxSet.GetString("SysName");
					txtConnection.Text = (String) resxSet.GetString("ConnName");
					txtUser.Text = (String) resxSet.GetString("UserName");
					txtPassword.Text = (String) resxSet.GetString("Pwd");

					// Language holds an index into cmbLanguage, so it is parsed as an integer and
					// applied only when present.
					string sLang = (String) resxSet.GetString("Language");
					resxSet.Close();
					if (!string.IsNullOrEmpty(sLang))
					{
						cmbLanguage.SelectedIndex = Int32.Parse(sLang);
					}
				}
			}
		}


		/// <summary>
		/// Runs once when the form loads and prepares the intro step.
		/// </summary>
		private void frmWizard_Load(System.Object eventSender, System.EventArgs eventArgs)
		{
			m_bFinishOK = false;
			// Hides every panel first, since -1 matches no step.
			ShowFrameStep(false, - 1);
			FillLanguageCombo();
			FillBaseFormCombo();
			SetStep((int)StepOptionE.sdStepIntro, (int)DirectionOptionE.sdDirNone);

			m_bIsBarInstalled = IsDNetBarInstalled();
			chkUseDNetBar.Enabled = m_bIsBarInstalled;
			// Runs after FillLanguageCombo, because setting cmbLanguage.SelectedIndex from the
			// stored value needs the items to be there already.
			InitConnParamStep();
		}
		
		/// <summary>
		/// Hides all seven step panels, then shows only the one for nStep when bVisible is true.
		/// </summary>
		private void ShowFrameStep(bool bVisible, int nStep)
		{
			pnlStep0.Visible = false;
			pnlStep1.Visible = false;
			pnlStep2.Visible = false;
			pnlStep3.Visible = false;
			pnlStep4.Visible = false;
			pnlStepTypedInst.Visible = false;
			pnlStep5.Visible = false;
			
			switch ((StepOptionE) nStep)
			{
				case StepOptionE.sdStepIntro:
					pnlStep0.Visible = bVisible;
					break;
				case StepOptionE.sdStepInitRep:
					pnlStep1.Visible = bVisible;
					break;
				case StepOptionE.sdStepSelect:
					pnlStep2.Visible = bVisible;
					break;
				case StepOptionE.sdStepCard:
					pnlStep3.Visible = bVisible;
					break;
				case StepOptionE.sdStepGroup:
					pnlStep4.Visible = bVisible;
					break;
				case StepOptionE.sdStepTypedInst:
					pnlStepTypedInst.Visible = bVisible;
					break;
				case StepOptionE.sdStepFinish:
					pnlStep5.Visible = bVisible;
					break;
			}
			// Pumps pending messages so the panel swap is painted before any slow work that
			// follows.
			System.Windows.Forms.Application.DoEvents();

		}

		/// <summary>
		/// Does nothing until the application is started; in card mode it fills both card combos
		/// with every card name, and in group mode it fills cboCards only.
		/// </summary>
		void FillCardOrGroupComboBox(bool bGetCard)
		{
			if (m_app != null && m_app.IsProgramStarted())
			{
				cboCards.Items.Clear();
				cboSBCards.Items.Clear();

				if (bGetCard)
				{

					lblCardGroup.Text = "Card Name";

					foreach (DalteRia.Card oCard in m_app.Cards)
					{
						cboCards.Items.Add(oCard.Name);
						cboSBCards.Items.Add(oCard.Name);
					}
				}
				else
				{
					lblCardGroup.Text = "Group Name";

					foreach (DalteRia.Group oGroup in m_app.Groups)
					{
						cboCards.Items.Add(oGroup.Name);
					}
				}

			}
		}

		/// <summary>
		/// Runs the preparation for the target step, then shows its panel, updates the caption and
		/// sets the buttons; nDirection tells whether work is redone, so going Back keeps what the
		/// user already picked.
		/// </summary>
		private void SetStep(int nStep, int nDirection)
		{

			switch ((StepOptionE) nStep)
			{
				// The card or group list is reloaded only when moving forward, so returning with
				// Back keeps the current selection.
				case StepOptionE.sdStepSelect:
					if (nDirection == (int)DirectionOptionE.sdDirNext)
					{
						FillCardOrGroupComboBox(!optGroupForm.Checked);
					}
					
					break;
				// The tree is rebuilt only when moving forward; going Back keeps the per-node
				// edits stored in the Tags.
				case StepOptionE.sdStepCard:
					if (nDirection == (int)DirectionOptionE.sdDirNext)
					{
						PopulateTree(cboCards.Text);
					}
					
					m_bFinishOK = false;
					break;
				case StepOptionE.sdStepGroup:
					// The default form name is assigned for both directions, for example a group
					// named Orders gives frmOrders.
					txtFrmFormName.Text = "frm" + cboCards.Text;

					if (nDirection == (int)DirectionOptionE.sdDirNext)
					{
						PopulateTree(cboCards.Text);
					}
					
					m_bFinishOK = false;
					break;
				case StepOptionE.sdStepTypedInst:
					m_bFinishOK = false;
					break;
				case StepOptionE.sdStepFinish:
					m_bFinishOK = true;
					break;
				case StepOptionE.sdStepIntro:
					break;
				case StepOptionE.sdStepInitRep:
					break;
			}
			// SetNavBtns must run last, because it records nStep as the current step and reads
			// m_bFinishOK, which was set above.
			ShowFrameStep(true, nStep);
			SetCaption(ref nStep);
			SetNavBtns(nStep);
			return ;
		}
		
		/// <summary>
		/// Records nStep as the current step, then enables Back and Next from the state of that
		/// step's controls; the many TextChanged and CheckedChanged handlers call it again to
		/// recheck after each edit.
		/// </summary>
		private void SetNavBtns(int nStep)
		{
			m_nCurStep = nStep;
			switch ((StepOptionE) nStep)
			{
				case StepOptionE.sdStepIntro:
					cmdBack.Enabled = false;
					cmdNext.Enabled = true;
					break;
				case StepOptionE.sdStepInitRep:
					cmdBack.Enabled = true;
					cmdNext.Enabled = ValidateDalteRiaInit();
					break;
				case StepOptionE.sdStepCard:
					cmdBack.Enabled = true;
					cmdNext.Enabled = (txtFormName.Text.Trim() != "" && cmbBaseForm.Text.Trim() != "");
					break;
				case StepOptionE.sdStepGroup:
					cmdBack.Enabled = true;
					cmdNext.Enabled = txtFrmFormName.Text.Trim() != "";
					break;
				case StepOptionE.sdStepTypedInst:
					cmdBack.Enabled = true;
					cmdNext.Enabled = m_frmTypedInst.ValidateB();
					break;
				case StepOptionE.sdStepFinish:
					cmdNext.Enabled = false;
					cmdBack.Enabled = true;
					break;
				case StepOptionE.sdStepSelect:
					// Next needs a card or group name, plus a second card in cboSBCards only for a
					// card form with chkUseSB checked; for example card form, chkUseSB checked and
					// cboSBCards empty leaves Next disabled.
					cmdNext.Enabled = ((cboCards.Text.Trim().Length > 0) 
						&& (optGroupForm.Checked
						|| (chkUseSB.Checked == false)
						|| ((cboSBCards.Text != ""))));
					cmdBack.Enabled = true;
					break;
				default:
					cmdBack.Enabled = true;
					cmdNext.Enabled = true;
					break;
			}
			// At the finish step the summary is rebuilt from the first root node, which must exist
			// by then since TreeView1.Nodes[0] is read.
			if (m_bFinishOK)
			{
				if (m_strType == "APP")
				{
					SetSummary(m_strProjectName, true, TreeView1.Nodes[0]);
				}
				else
				{
					SetSummary(m_strProjectName, false, TreeView1.Nodes[0]);
				}
				cmdFinish.Text = "&Finish";
			}
			else
			{
				cmdFinish.Text = "&Cancel";
			}
			return ;
		}
		
		/// <summary>
		/// Maps each step to its predecessor, with the same branching as Next in reverse; at the
		/// intro step nStep stays unchanged.
		/// </summary>
		private void cmdBack_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			int nStep = m_nCurStep;

			switch ((StepOptionE) m_nCurStep)
			{
				case StepOptionE.sdStepInitRep:
					nStep = (int)StepOptionE.sdStepIntro;
					break;
				case StepOptionE.sdStepSelect:
					nStep = (int)StepOptionE.sdStepInitRep;
					break;
				case StepOptionE.sdStepCard:
				case StepOptionE.sdStepGroup:
					nStep = (int)StepOptionE.sdStepSelect;
					break;
				// The typed-instance step came from either the group or the card layout step, so
				// the current form type decides where Back goes.
				case StepOptionE.sdStepTypedInst:
					if (optGroupForm.Checked)
					{
						nStep = (int)StepOptionE.sdStepGroup;
					}
					else
					{
						nStep = (int)StepOptionE.sdStepCard;
					}
					break;
				case StepOptionE.sdStepFinish:
					nStep = (int)StepOptionE.sdStepTypedInst;
					break;
				case StepOptionE.sdStepIntro:
					break;
			}
			SetStep(nStep, (int)DirectionOptionE.sdDirBack);
		}
		
		/// <summary>
		/// Works out the next step from the current one and runs SetStep only when the step
		/// changes, so a failed check leaves the wizard where it is.
		/// </summary>
		private void cmdNext_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			int nStep;
			bool bInit;
			ArrayList alFormNames = null;
			ArrayList alInstNames = null;
			bool bTypedInstClash = false; 

			nStep = m_nCurStep;
			switch ((StepOptionE) m_nCurStep)
			{
				case StepOptionE.sdStepIntro:
					nStep = (int)StepOptionE.sdStepInitRep;
					break;
				case StepOptionE.sdStepInitRep:

					//We assume that the IServiceProvider in Utilitys is set.
					m_app = DalteRia.Application.GetApplication();
					// Reuses an existing application object, otherwise creates one.
					if (m_app == null)
					{//create the application if nothing is return.
						m_app = DalteRia.Application.Create();
					}
					else
					{ //reset the application in case it has been loaded already.
						DalteRia.Application.Reset(null);
					}
					
					//here we accept to reinitialize the application if the 
					//application is connected to the same db.
					if (m_app.IsProgramStarted() == false)
					{

						// The cmbLanguage index is cast straight to LanguageCode, so the combo's
						// item order must follow that enumeration; a return of 0 from Init means
						// success.
						bInit = (m_app.Init(txtSystem.Text, txtProgram.Text, 
							txtConnection.Text, txtUser.Text, txtPassword.Text,
							(LanguageCode)cmbLanguage.SelectedIndex,		//SpecLanguage argument 
							4096)
							== 0);

						// On failure the application is reset and dropped, so the next try starts
						// from a fresh object, and Next stays disabled until a connection field
						// changes.
						if (bInit == false) 
						{
							MessageBox.Show("Unable to initialize the Rep++ Application.", "Rep++ Windows Wizard", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							txtConnection.Focus();
							cmdNext.Enabled = false;
							DalteRia.Application.Reset(null);
							m_app = null;
						}
					}
					else
					{
						bInit = true;
					}

					// When the program was already started, initialization is skipped and the
					// wizard moves on with the existing connection.
					if (bInit)
					{
						nStep = (int)StepOptionE.sdStepSelect;
					}
					break;
				case StepOptionE.sdStepSelect:
					if (optGroupForm.Checked)
					{
						nStep = (int)StepOptionE.sdStepGroup;
					}
					else
					{
						nStep = (int)StepOptionE.sdStepCard;
					}
					break;
				case StepOptionE.sdStepCard:
				case StepOptionE.sdStepGroup:
					nStep = (int)StepOptionE.sdStepTypedInst;
					break;

				case StepOptionE.sdStepTypedInst:
					//make sure that there is no clash between the current class and 
					//the generated one.
					if (m_frmTypedInst.GenTypedInstance 
						!= Utility.GenTypedInstTypeE.None)
					{
						// Collects the form names and typed-instance names that will be generated,
						// so CheckForTypedInstNameClash can compare them with the class names
						// built from the chosen prefixes.
						alFormNames = new ArrayList(2);
						alInstNames = new ArrayList();
						// A group form has no card: its one typed instance is the group's.
						if (optGroupForm.Checked)
						{
							alInstNames.Add(cboCards.Text);
						}
						else
						{
							alFormNames.Add( cboCards.Text);
							alFormNames.Add( cboSBCards.Text);

							// The instance names are the group names of the main card and the
							// cboSBCards card, merged without duplicates; for example groups A,B
							// and B,C give A,B,C.
							string[] sCardInst = Utility.GetGroupNameList(m_app.Cards[cboCards.Text]);
							alInstNames.AddRange(sCardInst);

							sCardInst = Utility.GetGroupNameList(m_app.Cards[cboSBCards.Text]);
							foreach (string sName in sCardInst)
							{
								if(!alInstNames.Contains(sName))
								{
									alInstNames.Add(sName);
								}
							}
						}

						// When CheckForTypedInstNameClash returns false the wizard stays on this
						// step.
						if (!Utility.CheckForTypedInstNameClash(
							m_app,					
							alFormNames, //forms names list
							alInstNames, //Typed instances names list.
							m_frmTypedInst.CardInstanceBaseClass, 
							m_frmTypedInst.GroupInstanceBaseClass, 
							m_frmTypedInst.CardInstanceClassPrefix,
							m_frmTypedInst.GroupInstanceClassPrefix,
							m_frmTypedInst.GroupInstancePropertyPrefix, 
							m_frmTypedInst.FieldPropertyPrefix,
							(m_frmTypedInst.GenTypedInstance == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter)))  
						{
							bTypedInstClash = true;
						}
					}
					if (!bTypedInstClash)
					{
						//We must have the root namespace when generating the Typedinstance config file.
						if (m_strType == "APP" 
							|| Utility.GetProjectRootNamespace(m_vsApp, m_strProjectName) != string.Empty
							|| m_frmTypedInst.Namespace != string.Empty) 
						{
							// Moving on needs some namespace: a new application always has one,
							// while an existing project needs a root namespace or one typed on the
							// typed-instance page.
							nStep = (int)StepOptionE.sdStepFinish;
						}
						else
						{
							MessageBox.Show("The project does not have a root or a default namespace and no namespace is specified for the typed instances. " 
								+ "\r\n" + "Please specify a namespace for the typed instances.", "Rep++ Windows Wizard", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
					break;
			}
			// Only a real change calls SetStep with the forward direction, which triggers the
			// reloads in SetStep.
			if (nStep != m_nCurStep)
			{
				SetStep(nStep, (int)DirectionOptionE.sdDirNext);
			}
			return ;
		}
		
		/// <summary>
		/// Connection, user, system and program must be non-blank after trimming; the password may
		/// be empty.
		/// </summary>
		private bool ValidateDalteRiaInit()
		{
			bool bReturn = true;
			if (txtConnection.Text.Trim() == "" || txtUser.Text.Trim() == "" || txtSystem.Text.Trim() == "" || txtProgram.Text.Trim() == "")
			{
				bReturn = false;
			}
			else
			{
				bReturn = true;
			}
			return bReturn;
		}


		/// <summary>
		/// Each of these text handlers only rechecks the buttons for the current step.
		/// </summary>
		private void txtConnection_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}
		
		private void txtUser_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}

		private void txtSystem_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}
		
		private void txtProgram_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}
		private void txtFormName_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}

		private void cmbBaseForm_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}
		
		private void txtfrmFormName_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}
		/// <summary>
		/// cboSBCards and chkUseDNetBar follow chkUseSB, and the Next rule for the selection step
		/// depends on it too.
		/// </summary>
		private void chkUseSB_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			cboSBCards.Enabled = chkUseSB.Checked;
			chkUseDNetBar.Enabled = m_bIsBarInstalled && chkUseSB.Checked;
			SetNavBtns(m_nCurStep);
		}
		
		
		/// <summary>
		/// The group step's tree has a single node, so the edited form name is stored in the first
		/// node's Tag[1] when focus leaves the box.
		/// </summary>
		private void txtfrmFormName_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (TreeView1.Nodes.Count > 0)
			{
				((object[]) TreeView1.Nodes[0].Tag)[1] = txtFrmFormName.Text;
			}
		}

		/// <summary>
		/// Builds the generator for the project's language and generates from the first root node;
		/// the typed-instance config file and saved settings follow only after generation succeeds
		/// and typed instances were requested.
		/// </summary>
		public void Generate()
		{
			bool bGenerationOk;
			WinGeneratorBase objGenerator = null;
			// chkUseDNetBar counts only while it is enabled, so a check left over after its
			// conditions changed is ignored.
			bool bUseDNetBar = (chkUseDNetBar.Checked && chkUseDNetBar.Enabled == true);
			
			// The root namespace argument is passed as an empty string here, and
			// GenTypedInstanceConfigFile later receives that same field.
			Utility.GenTypedInstParam generationParam = new Utility.GenTypedInstParam(
				m_frmTypedInst.GenTypedInstance, 
				m_frmTypedInst.Namespace, 
				"", 
				m_frmTypedInst.CardInstanceBaseClass, 
				m_frmTypedInst.GroupInstanceBaseClass, 
				m_frmTypedInst.CardInstanceClassPrefix, 
				m_frmTypedInst.GroupInstanceClassPrefix, 
				m_frmTypedInst.GroupInstancePropertyPrefix, 
				m_frmTypedInst.FieldPropertyPrefix);

			// Any language string other than VB selects the C# generator.
			if (m_strLang == "VB")
			{
				objGenerator = new WinGeneratorForVB(m_vsApp, m_app, null, bUseDNetBar, generationParam);
			}
			else
			{
				objGenerator = new WinGeneratorForCS(m_vsApp, m_app, null, bUseDNetBar, generationParam);
			}

			if (objGenerator != null)
			{
				// A new project gets a whole application written to m_strProjectDir; otherwise one
				// card or group form is added to the existing project.
				if (m_strType == "APP")
				{
					bGenerationOk = objGenerator.CreateApplication(m_strProjectDir, m_strProjectName, TreeView1.Nodes[0]);
				}
				else if (optCardForm.Checked)
				{
					bGenerationOk = objGenerator.AddCardForm(m_strProjectName, TreeView1.Nodes[0]);
				}
				else
				{
					bGenerationOk = objGenerator.AddGroupForm(m_strProjectName, TreeView1.Nodes[0]);
				}

				// The config file uses the connection values read back from m_app, not the text
				// boxes.
				if (bGenerationOk && (m_frmTypedInst.GenTypedInstance 
					!= Utility.GenTypedInstTypeE.None))
				{
					
					Utility.GenTypedInstanceConfigFile(
						Utility.GetProject(m_vsApp, m_strProjectName),
						m_app.SystemName,
						m_app.ProgramName,
						m_app.ConnectionName,
						m_app.UserName,
						m_app.LanguageCode,
						generationParam.m_strCardInstClassPrefix,
						generationParam.m_strGroupInstClassPrefix,
						generationParam.m_strGroupInstPropPrefix,
						generationParam.m_strFieldPropPrefix,
						generationParam.m_strNamespace,
						generationParam.m_strRootNamespace,
						m_frmTypedInst.CardInstanceBaseClass,
						m_frmTypedInst.GroupInstanceBaseClass,
						(m_frmTypedInst.GenTypedInstance 
						== Utility.GenTypedInstTypeE.TypedInstAndWSAdapter));

					m_frmTypedInst.SaveTypedInstParam();

				}
			}
		}

		/// <summary>
		/// Sets the dialog result from the button label, which SetNavBtns changes to Finish only at
		/// the last step, and closes the form in every case.
		/// </summary>
		private void cmdFinish_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			try 
			{
				if (cmdFinish.Text == "&Finish")
				{
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					this.DialogResult = DialogResult.Cancel;
				}
			}
			finally
			{
				this.Close();
			}
		}
		/// <summary>
		/// Clears the summary box, then writes a project line followed by the form lines built by
		/// FormSummary from oNode down.
		/// </summary>
		private void SetSummary(string strProjName, bool bNewProj, System.Windows.Forms.TreeNode oNode)
		{
			txtSummary.Text = "";
			string strSummary;
			if (bNewProj)
			{
				strSummary = "-Add the project " + strProjName + "." + "\r\n";
			}
			else
			{
				strSummary = "Add to " + strProjName + " project:" + "\r\n";
			}

			strSummary += FormSummary(oNode);
			
			txtSummary.Text = strSummary;
		}

		/// <summary>
		/// Recursively lists every node that becomes its own form, with its options from the Tag
		/// array, and walks all children whether or not the node itself is listed.
		/// </summary>
		private string FormSummary(System.Windows.Forms.TreeNode oNode)
		{
			string strSummary = "";
			bool bIsForm;
			if (oNode != null)
			{
				bIsForm = false;
				// A root node is always a form; a child is a form when its parent's Tag[3] is 2,
				// or is 1 and the child is first. For example with parent set to 1 and children A
				// and B, only A is listed.
				if (oNode.Parent == null)
				{
					bIsForm = true;
				}
				else if (((int) ((object[]) oNode.Parent.Tag)[3] == (int)FormOptionE.sdNewFormEach) || (((int) ((object[]) oNode.Parent.Tag)[3] == (int)FormOptionE.sdNewFormAll) && oNode.Index == 0))
				{
					bIsForm = true;
				}
				
				if (bIsForm)
				{
					strSummary = "    " + "-Add the form " + (string) ((object[]) oNode.Tag)[1] + " with the following options:" + "\r\n";
					strSummary += "        " + "-Base form: " + (string) ((object[]) oNode.Tag)[4] + ".\r\n";
					// Tag[2] holds the control type: 0 for the first kind, 1 for a DataGrid, and
					// any other value for the toolkit controls.
					if ((int) ((object[]) oNode.Tag)[2] == 0)
					{
						strSummary = strSummary + "        " + "-Use Rep++ controls." + "\r\n";
					}
					else if ((int) ((object[]) oNode.Tag)[2] == 1)
					{
						strSummary = strSummary + "        " + "-Use DataGrid control." + "\r\n";
					}
					else
					{
						strSummary = strSummary + "        " + "-Use Rep++ toolkit controls." + "\r\n";
					}
					
					// The children line is added only for nodes that actually have children, since
					// otherwise the setting has no effect.
					if (oNode.Nodes.Count > 0)
					{
						switch ((int) ((object[]) oNode.Tag)[3])
						{
							case 0:
								strSummary = strSummary + "        " + "-Children in a same form." + "\r\n";
								break;
							case 1:
								strSummary = strSummary + "        " + "-Children in a new form." + "\r\n";
								break;
							case 2:
								strSummary = strSummary + "        " + "-Each child in a new form." + "\r\n";
								break;
						}
					}
				}
				
				foreach (System.Windows.Forms.TreeNode oChildNode in oNode.Nodes)
				{
					strSummary = strSummary + FormSummary(oChildNode);
				}
			}
			return strSummary;
		}
		/// <summary>
		/// Caption numbers come from the enum, with one subtracted from sdStepGroup onward, because
		/// the card and group layout steps are alternatives; sdStepCard (3) and sdStepGroup (4)
		/// both show Step 3, and sdStepFinish (6) shows Step 5.
		/// </summary>
		private void SetCaption(ref int nStep)
		{
			this.Text = FRM_TITLE + " - " + "Step " + ((nStep >= (int)StepOptionE.sdStepGroup) ? nStep - 1 : nStep).ToString();
		}

		private void cboCards_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}
		/// <summary>
		/// The chosen base form is stored in the selected node's Tag[4]; the Leave handler below
		/// does the same for typed text.
		/// </summary>
		private void cmbBaseForm_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (TreeView1.SelectedNode != null)
			{
				((object[]) TreeView1.SelectedNode.Tag)[4] = cmbBaseForm.Text.Trim();
			}
		}
		
		private void cmbBaseForm_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (TreeView1.SelectedNode != null)
			{
				((object[]) TreeView1.SelectedNode.Tag)[4] = cmbBaseForm.Text.Trim();
			}
		}
		
		
		private void cboSBCards_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			SetNavBtns(m_nCurStep);
		}

		/// <summary>
		/// Reloads the card list when this option becomes checked; the unchecked event is ignored.
		/// </summary>
		private void optGenerate2T_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				SetNavBtns(m_nCurStep);

				FillCardOrGroupComboBox(true);
			}
		}

		private void optGenerate3T_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				SetNavBtns(m_nCurStep);
				FillCardOrGroupComboBox(true);
			}
		}
		/// <summary>
		/// Card forms use the chkUseSB options, so grpUseSB is shown and both card lists are
		/// reloaded.
		/// </summary>
		private void optCardForm_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cboCards.Items.Clear();
				cboSBCards.Items.Clear();

				grpUseSB.Visible = true;
				SetNavBtns(m_nCurStep);
				FillCardOrGroupComboBox(true);
			}
		}
		/// <summary>
		/// Group forms have no second card, so grpUseSB is hidden and cboCards is loaded with group
		/// names.
		/// </summary>
		private void optGroupForm_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cboCards.Items.Clear();
				cboSBCards.Items.Clear();

				grpUseSB.Visible = false;
				SetNavBtns(m_nCurStep);

				FillCardOrGroupComboBox(false);
			}
		}
		/// <summary>
		/// Rebuilds TreeView1 for the chosen card or group; any exception is shown in a message box
		/// instead of being passed on.
		/// </summary>
		private void PopulateTree(string sCardName)
		{
			try
			{
				if (m_app != null)
				{
					if (!optGroupForm.Checked)
					{
						TreeView1.Nodes.Clear();
						// For a card, each child card group becomes a root node with its own
						// subtree, so the tree may have several roots and only the first is used
						// as Nodes[0].
						DalteRia.Card oCard = m_app.Cards.Find(sCardName);
						if (oCard != null)
						{
							foreach (DalteRia.CardGroup oChild in oCard.ChildCardGroups)
							{
								FillTreeView(oChild, null);
							}//foreach (Child...
						}//if (oCard != null)
					}
					else
					{
						TreeView1.Nodes.Clear();
						// For a group a single root node is created, which is why the group-step
						// handlers write to Nodes[0].
						DalteRia.Group oGroup = m_app.Groups.Find(cboCards.Text);
						
						if (oGroup != null)
						{
							System.Windows.Forms.TreeNode oGroupTreeNode = new System.Windows.Forms.TreeNode(oGroup.Name);
							if (oGroupTreeNode != null)
							{
								// Same twelve-slot Tag layout as FillTreeView, with the popup
								// editor base class and child location 0.
								oGroupTreeNode.Tag = new object[] {oGroup, "frm" + oGroup.Name, 
									0, 0, "DalteRia.Framework.Window.frmPopupChildEditorUI", "", 
									ComboBoxStyle.DropDownList, HorizontalAlignment.Left, 
									false, false, optSmall.Checked? 0: 2, cboSBCards.Text};
								TreeView1.Nodes.Add(oGroupTreeNode);
							}
						}
					}

					TreeView1.ExpandAll();
				}
			}
			catch (System.Exception exp)
			{
				MessageBox.Show(exp.ToString(), "Rep++ Wizard");
			}
		}
		/// <summary>
		/// Adds one node for oCardGrp under oParentNode, or as a root when oParentNode is null,
		/// then recurses into its child card groups.
		/// </summary>
		private void FillTreeView(DalteRia.CardGroup oCardGrp, System.Windows.Forms.TreeNode oParentNode)
		{
			string sFormClass;

			System.Windows.Forms.TreeNode oTreeNode = new System.Windows.Forms.TreeNode(oCardGrp.Name);
			
			if (oTreeNode != null)
			{
				if (oParentNode == null)
				{
					// Root forms get a base class chosen by chkUseSB; every nested node gets the
					// popup editor class.
					sFormClass = (chkUseSB.Checked? "DalteRia.Framework.Window.frmSBChildEditor"
						:"DalteRia.Framework.Window.frmTopBaseEditor");
				}
				else
				{
					sFormClass = "DalteRia.Framework.Window.frmPopupChildEditorUI";
				}
			
				// Tag layout read by the handlers: 0 source object, 1 form name, 2 control type, 3
				// child location, 4 base form, 6 ComboBoxStyle, 7 alignment, 8 and 9 the configure
				// dialog's flags, 10 toolbar size (0 small, 2 large), 11 second card name.
				oTreeNode.Tag = new object[] {oCardGrp, "frm" + oCardGrp.Name, 
					0, 0, sFormClass, "", 
					ComboBoxStyle.DropDownList, HorizontalAlignment.Left, 
					false, false, optSmall.Checked? 0 : 2, 
					(chkUseSB.Checked? cboSBCards.Text : "")};
		
				if (oParentNode == null)
				{
					TreeView1.Nodes.Add(oTreeNode);
				}
				else
				{
					oParentNode.Nodes.Add(oTreeNode);
				}

				foreach (DalteRia.CardGroup oChild in oCardGrp.ChildCardGroups)
				{
					FillTreeView(oChild, oTreeNode);
				}//foreach (Child...

				// Each root selects itself, so after PopulateTree's loop the last root added is
				// the selected node.
				if (oParentNode == null)
				{
					TreeView1.SelectedNode = oTreeNode;
				}
			}
		}
		/// <summary>
		/// Convenience overload that adds oCardGrp as a root node.
		/// </summary>
		private void FillTreeView(DalteRia.CardGroup oCardGrp)
		{
			FillTreeView(oCardGrp, null);
		}

		/// <summary>
		/// Copies the selected node's Tag into the card layout controls; the option handlers fired
		/// by this write the same values back into the node, because it is already the
		/// SelectedNode.
		/// </summary>
		private void TreeView1_AfterSelect(System.Object eventSender, System.Windows.Forms.TreeViewEventArgs eventArgs)
		{

			System.Windows.Forms.TreeNode oNode;
			DalteRia.CardGroup oCardGrp;

			oNode = eventArgs.Node;

			oCardGrp = (DalteRia.CardGroup) ((object[]) oNode.Tag)[0];
			
			txtFormName.Text = (string) ((object[]) oNode.Tag)[1];
			cmbBaseForm.Text = (string) ((object[]) oNode.Tag)[4];
			// SetFormLayout and SetChildLocation check the matching options, which raises their
			// CheckedChanged handlers.
			SetFormLayout((int) ((object[]) oNode.Tag)[2]);
			SetChildLocation((int) ((object[]) oNode.Tag)[3]);
			
			// The DataGrid layout is offered only for sdViewTable groups.
			if (oCardGrp.GroupType == DalteRia.GroupType.sdViewTable)
			{
				optGridCtl.Enabled = true;
			}
			else
			{
				optGridCtl.Enabled = false;
			}
			

			// Child location options apply only to a node with child card groups.
			bool bHasChild = !(oCardGrp.ChildCardGroups.Count == 0);
			fraChildLocation.Enabled = bHasChild;
			optSameFrm.Enabled = bHasChild;
			optNewFrm.Enabled = bHasChild;
			optNewFrmEach.Enabled = bHasChild;
			
			//for now it is not enable since the only supported munu is the SCMenu
			cmbBaseForm.Enabled = false;

			// The name box is enabled only for nodes that get their own form: roots, and children
			// whose parent does not keep them in the same form; with parent location 1 only a
			// child whose ChildId is 0 stays editable.
			if (oNode.Parent == null)
			{//root node
				txtFormName.Enabled = true;
			}
			else if ((int) ((object[]) oNode.Parent.Tag)[3] == 0 || ((((int) ((object[]) oNode.Parent.Tag)[3] == 1) && oCardGrp.ChildId != 0)))
			{
				txtFormName.Enabled = false;
			}
			else
			{
				txtFormName.Enabled = true;
			}
		}
		
		/// <summary>
		/// The item order must match the LanguageCode values, because the selected index is cast to
		/// that type in cmdNext_Click.
		/// </summary>
		void FillLanguageCombo()
		{
			cmbLanguage.Items.AddRange(new object[] {"Default", "French", "English", "Spanish", "German", "Italian"});
			cmbLanguage.SelectedIndex = 0;
		}
		/// <summary>
		/// Selects the first base form so a value is always present for the card step's Next check.
		/// </summary>
		void FillBaseFormCombo()
		{
			cmbBaseForm.Items.AddRange(new object[] {"System.Windows.Forms.Form", "DalteRia.Framework.Window.SCMenuForm"});
			cmbBaseForm.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Checks the option matching a FormOptionE value; other values change nothing.
		/// </summary>
		private void SetChildLocation(int nIndex)
		{
			switch ((FormOptionE) nIndex)
			{
				case FormOptionE.sdSameForm:
					optSameFrm.Checked = true;
					break;
				case FormOptionE.sdNewFormAll:
					optNewFrm.Checked = true;
					break;
				case FormOptionE.sdNewFormEach:
					optNewFrmEach.Checked = true;
					break;
			}
		}
		
		/// <summary>
		/// Maps the Tag[2] codes back to options: 1 for grid, 0 for the first control type,
		/// anything else for the toolkit.
		/// </summary>
		private void SetFormLayout(int nIndex)
		{
			if (nIndex == 1)
			{
				optGridCtl.Checked = true;
			}
			else if (nIndex == 0)
			{
				optRepCtl.Checked = true;
			}
			else
			{
				optRepTkCtl.Checked = true;
			}
		}
		
		/// <summary>
		/// This handler and the next two store the chosen control type in the selected node's
		/// Tag[2]; the configure button is disabled only for the grid layout.
		/// </summary>
		private void optRepCtl_CheckedChanged(object eventSender, EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cmdFldConfig3.Enabled = true;
				if (TreeView1.SelectedNode != null)
				{
					((object[]) TreeView1.SelectedNode.Tag)[2] = 0;
				}
			}
		}

		private void optRepTkCtl_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cmdFldConfig3.Enabled = true;
				if (TreeView1.SelectedNode != null)
				{
					((object[]) TreeView1.SelectedNode.Tag)[2] = 2;
				}
			}
		}

		private void optGridCtl_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cmdFldConfig3.Enabled = false;
				if (TreeView1.SelectedNode != null)
				{
					((object[]) TreeView1.SelectedNode.Tag)[2] = 1;
				}
			}
		}
		/// <summary>
		/// This handler and the next two store the child location in the selected node's Tag[3]
		/// when their option becomes checked.
		/// </summary>
		private void optSameFrm_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				if (TreeView1.SelectedNode != null)
				{
					((object[]) TreeView1.SelectedNode.Tag)[3] = (int) FormOptionE.sdSameForm;
				}
			}
		}
		private void optNewFrm_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				if (TreeView1.SelectedNode != null)
				{
					((object[]) TreeView1.SelectedNode.Tag)[3] = (int) FormOptionE.sdNewFormAll;
				}
			}
		}

		private void optNewFrmEach_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				if (TreeView1.SelectedNode != null)
				{
					((object[]) TreeView1.SelectedNode.Tag)[3] = (int) FormOptionE.sdNewFormEach;
				}
			}
		}
		
		/// <summary>
		/// The typed form name is stored in the selected node only when focus leaves the box.
		/// </summary>
		private void txtFormName_Leave(System.Object eventSender, System.EventArgs eventArgs)
		{
			if (TreeView1.SelectedNode != null)
			{
				((object[]) TreeView1.SelectedNode.Tag)[1] = txtFormName.Text;
			}
		}
		
		
		/// <summary>
		/// This handler and the next two are the group-step versions of the layout options and
		/// write to the single root node, Nodes[0].
		/// </summary>
		private void optFrmRepCtl_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cmdFldConfig4.Enabled = true;
				if (TreeView1.Nodes.Count > 0)
				{
					((object[]) TreeView1.Nodes[0].Tag)[2] = 0;
				}
			}
		}

		private void optFrmRepTkCtl_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cmdFldConfig4.Enabled = true;
				if (TreeView1.Nodes.Count > 0)
				{
					((object[]) TreeView1.Nodes[0].Tag)[2] = 2;
				}
			}
		}
		private void optFrmGridCtl_CheckedChanged(System.Object eventSender, System.EventArgs eventArgs)
		{
			var RadioButton = eventSender as RadioButton;
			if (RadioButton.Checked)
			{
				cmdFldConfig4.Enabled = false;
				if (TreeView1.Nodes.Count > 0)
				{
					((object[]) TreeView1.Nodes[0].Tag)[2] = 1;
				}
			}
		}
		
		private void cmdFldConfig3_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			ConfigForm();
		}

		private void cmdFldConfig4_Click(System.Object eventSender, System.EventArgs eventArgs)
		{

			ConfigForm();
		}
		
		/// <summary>
		/// Edits the selected node's Tag, or the first root's when nothing is selected; the array
		/// is changed in place, so the tree sees the result without being stored again.
		/// </summary>
		private void ConfigForm()
		{
			object[] oFrmTag;

			if (TreeView1.SelectedNode != null)
			{
				oFrmTag = (object[]) TreeView1.SelectedNode.Tag;
			}
			else
			{
				// Nodes[0] must exist here, since it is read without a check.
				oFrmTag = (object[]) TreeView1.Nodes[0].Tag;
			}
			
			using (frmFieldConfig oConfigForm = new frmFieldConfig(oFrmTag))
			{
				if (oConfigForm.ShowDialog(this) == DialogResult.OK)
				{
					// Each choice is mapped from the dialog's options, and the last case of each
					// is the fallback: Right alignment and DropDownList style.
					if (oConfigForm.optLeft.Checked)
					{
						oFrmTag[7] = HorizontalAlignment.Left;
					}
					else if (oConfigForm.optCenter.Checked)
					{
						oFrmTag[7] = HorizontalAlignment.Center;
					}
					else
					{
						oFrmTag[7] = HorizontalAlignment.Right;
					}
					
					if (oConfigForm.optSimple.Checked)
					{
						oFrmTag[6] = ComboBoxStyle.Simple;
					}
					else if (oConfigForm.optDropDown.Checked)
					{
						oFrmTag[6] = ComboBoxStyle.DropDown;
					}
					else
					{
						oFrmTag[6] = ComboBoxStyle.DropDownList;
					}
					oFrmTag[8] = oConfigForm.optEdit.Checked;
					oFrmTag[9] = oConfigForm.optTextOnLeft.Checked;
				}
			}
		}

		/// <summary>
		/// Passes the current connection fields to the connection dialog by ref and copies back
		/// whatever it returns; any exception is shown in a message box.
		/// </summary>
		private void cmdConnWizard_Click(System.Object sender, System.EventArgs e)
		{
			//retrieve the current value in the text box and pass it to the connection wizard
			string sConnName = txtConnection.Text;
			string sUserName = txtUser.Text;
			string sPwd = txtPassword.Text;
			string sSysName = txtSystem.Text;
			string sPrgName = txtProgram.Text;

			DalteRia.Application oApplication = null;
			try 
			{
				// Makes sure an application object exists before the dialog opens.
				oApplication = DalteRia.Application.GetApplication();
				if (oApplication == null)
				{
					oApplication = DalteRia.Application.Create();
				}
				ConnWizard.ShowDialog(ref sConnName, ref sUserName, ref sPwd, 
					ref sSysName, ref sPrgName,
					DalteRia.ConnWizard.DALTERIA_WIZARD, this.Handle.ToInt32());
				
				txtConnection.Text = sConnName;
				txtUser.Text = sUserName;
				txtPassword.Text = sPwd;
				txtSystem.Text = sSysName;
				txtProgram.Text = sPrgName;
			}
			catch (System.Exception exp)
			{
				System.Windows.Forms.MessageBox.Show(exp.ToString());
			}
			
		}

		/// <summary>
		/// Looks only for the extension DLL file in the DalteRia bin directory, without loading it.
		/// </summary>
		private bool IsDNetBarInstalled()
		{
			bool bInstalled;
			string strFile = Path.Combine(Utility.GetDalteRiaBinDir(), "DalteRia.Framework.Window.Ext.V1.dll");
			bInstalled = File.Exists(strFile);
			return bInstalled;
		}
		
		/// <summary>
		/// Designer-built layout: all step panels are stacked at the top-left and stay hidden until
		/// ShowFrameStep shows one, picNav is docked at the bottom, and every event handler used
		/// above is attached here.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.pnlStep4 = new System.Windows.Forms.Panel();
			this.Panel2 = new System.Windows.Forms.Panel();
			this.lblHeader4 = new System.Windows.Forms.Label();
			this.lblStep4 = new System.Windows.Forms.Label();
			this.txtFrmFormName = new System.Windows.Forms.TextBox();
			this.fraFmtFormLayout = new System.Windows.Forms.GroupBox();
			this.optFrmRepTkCtl = new System.Windows.Forms.RadioButton();
			this.cmdFldConfig4 = new System.Windows.Forms.Button();
			this.optFrmGridCtl = new System.Windows.Forms.RadioButton();
			this.optFrmRepCtl = new System.Windows.Forms.RadioButton();
			this.LabelFrmName = new System.Windows.Forms.Label();
			this.pnlStep3 = new System.Windows.Forms.Panel();
			this.pnlHeader3 = new System.Windows.Forms.Panel();
			this.Label5 = new System.Windows.Forms.Label();
			this.Label4 = new System.Windows.Forms.Label();
			this.TreeView1 = new System.Windows.Forms.TreeView();
			this.Picture1 = new System.Windows.Forms.Panel();
			this.cmbBaseForm = new System.Windows.Forms.ComboBox();
			this.lblBaseForm = new System.Windows.Forms.Label();
			this.txtFormName = new System.Windows.Forms.TextBox();
			this.fraFrmLayout = new System.Windows.Forms.GroupBox();
			this.optRepTkCtl = new System.Windows.Forms.RadioButton();
			this.cmdFldConfig3 = new System.Windows.Forms.Button();
			this.optGridCtl = new System.Windows.Forms.RadioButton();
			this.optRepCtl = new System.Windows.Forms.RadioButton();
			this.fraChildLocation = new System.Windows.Forms.GroupBox();
			this.optNewFrmEach = new System.Windows.Forms.RadioButton();
			this.optNewFrm = new System.Windows.Forms.RadioButton();
			this.optSameFrm = new System.Windows.Forms.RadioButton();
			this.lblFormName = new System.Windows.Forms.Label();
			this.pnlStep1 = new System.Windows.Forms.Panel();
			this.pnlHeader1 = new System.Windows.Forms.Panel();
			this.Label1 = new System.Windows.Forms.Label();
			this.pnlConnection = new System.Windows.Forms.Panel();
			this.cmdConnWizard = new System.Windows.Forms.Button();
			this.cmbLanguage = new System.Windows.Forms.ComboBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.txtProgram = new System.Windows.Forms.TextBox();
			this.lblProgram = new System.Windows.Forms.Label();
			this.txtSystem = new System.Windows.Forms.TextBox();
			this.lblSystem = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.txtConnection = new System.Windows.Forms.TextBox();
			this.lblConnection = new System.Windows.Forms.Label();
			this.pnlStep0 = new System.Windows.Forms.Panel();
			this.imgStep0 = new System.Windows.Forms.PictureBox();
			this.lblHeader0 = new System.Windows.Forms.Label();
			this.pnlStep2 = new System.Windows.Forms.Panel();
			this.grpUseSB = new System.Windows.Forms.GroupBox();
			this.chkUseDNetBar = new System.Windows.Forms.CheckBox();
			this.chkUseSB = new System.Windows.Forms.CheckBox();
			this.cboSBCards = new System.Windows.Forms.ComboBox();
			this.lblSBCardName = new System.Windows.Forms.Label();
			this.grpToolbarSize = new System.Windows.Forms.GroupBox();
			this.optLarge = new System.Windows.Forms.RadioButton();
			this.optSmall = new System.Windows.Forms.RadioButton();
			this.pnlHeader2 = new System.Windows.Forms.Panel();
			this.Label2 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.fraGenerate = new System.Windows.Forms.GroupBox();
			this.optGroupForm = new System.Windows.Forms.RadioButton();
			this.optGenerate2T = new System.Windows.Forms.RadioButton();
			this.optGenerate3T = new System.Windows.Forms.RadioButton();
			this.optCardForm = new System.Windows.Forms.RadioButton();
			this.cboCards = new System.Windows.Forms.ComboBox();
			this.lblCardGroup = new System.Windows.Forms.Label();
			this.pnlStep5 = new System.Windows.Forms.Panel();
			this.txtSummary = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.pnlHeader5 = new System.Windows.Forms.Panel();
			this.lblHeader5 = new System.Windows.Forms.Label();
			this.lblStep5 = new System.Windows.Forms.Label();
			this.pnlStepTypedInst = new System.Windows.Forms.Panel();
			this.pnlTypedInst = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.cmdFinish = new System.Windows.Forms.Button();
			this.cmdNext = new System.Windows.Forms.Button();
			this.cmdBack = new System.Windows.Forms.Button();
			this._Line1_1 = new System.Windows.Forms.Label();
			this._Line1_0 = new System.Windows.Forms.Label();
			this.picNav = new System.Windows.Forms.Panel();
			this.pnlStep4.SuspendLayout();
			this.Panel2.SuspendLayout();
			this.fraFmtFormLayout.SuspendLayout();
			this.pnlStep3.SuspendLayout();
			this.pnlHeader3.SuspendLayout();
			this.Picture1.SuspendLayout();
			this.fraFrmLayout.SuspendLayout();
			this.fraChildLocation.SuspendLayout();
			this.pnlStep1.SuspendLayout();
			this.pnlHeader1.SuspendLayout();
			this.pnlConnection.SuspendLayout();
			this.pnlStep0.SuspendLayout();
			this.pnlStep2.SuspendLayout();
			this.grpUseSB.SuspendLayout();
			this.grpToolbarSize.SuspendLayout();
			this.pnlHeader2.SuspendLayout();
			this.fraGenerate.SuspendLayout();
			this.pnlStep5.SuspendLayout();
			this.pnlHeader5.SuspendLayout();
			this.pnlStepTypedInst.SuspendLayout();
			this.panel4.SuspendLayout();
			this.picNav.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep4
			// 
			this.pnlStep4.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStep4.Controls.Add(this.Panel2);
			this.pnlStep4.Controls.Add(this.txtFrmFormName);
			this.pnlStep4.Controls.Add(this.fraFmtFormLayout);
			this.pnlStep4.Controls.Add(this.LabelFrmName);
			this.pnlStep4.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStep4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStep4.Location = new System.Drawing.Point(0, 0);
			this.pnlStep4.Name = "pnlStep4";
			this.pnlStep4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStep4.Size = new System.Drawing.Size(484, 334);
			this.pnlStep4.TabIndex = 32;
			this.pnlStep4.Tag = "2004";
			this.pnlStep4.Text = "Step 2 Group";
			// 
			// Panel2
			// 
			this.Panel2.BackColor = System.Drawing.SystemColors.Window;
			this.Panel2.Controls.Add(this.lblHeader4);
			this.Panel2.Controls.Add(this.lblStep4);
			this.Panel2.Location = new System.Drawing.Point(0, 0);
			this.Panel2.Name = "Panel2";
			this.Panel2.Size = new System.Drawing.Size(478, 56);
			this.Panel2.TabIndex = 41;
			// 
			// lblHeader4
			// 
			this.lblHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblHeader4.Location = new System.Drawing.Point(16, 4);
			this.lblHeader4.Name = "lblHeader4";
			this.lblHeader4.Size = new System.Drawing.Size(264, 16);
			this.lblHeader4.TabIndex = 42;
			this.lblHeader4.Text = "Set Form Layout";
			// 
			// lblStep4
			// 
			this.lblStep4.BackColor = System.Drawing.SystemColors.Window;
			this.lblStep4.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblStep4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblStep4.Location = new System.Drawing.Point(24, 22);
			this.lblStep4.Name = "lblStep4";
			this.lblStep4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblStep4.Size = new System.Drawing.Size(376, 24);
			this.lblStep4.TabIndex = 41;
			this.lblStep4.Text = "Set form\'s name and select control\'s type.";
			// 
			// txtFrmFormName
			// 
			this.txtFrmFormName.AcceptsReturn = true;
			this.txtFrmFormName.AutoSize = false;
			this.txtFrmFormName.BackColor = System.Drawing.SystemColors.Window;
			this.txtFrmFormName.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtFrmFormName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFrmFormName.Location = new System.Drawing.Point(104, 88);
			this.txtFrmFormName.MaxLength = 0;
			this.txtFrmFormName.Name = "txtFrmFormName";
			this.txtFrmFormName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtFrmFormName.Size = new System.Drawing.Size(193, 19);
			this.txtFrmFormName.TabIndex = 0;
			this.txtFrmFormName.Text = "";
			this.txtFrmFormName.TextChanged += new System.EventHandler(this.txtfrmFormName_TextChanged);
			this.txtFrmFormName.Leave += new System.EventHandler(this.txtfrmFormName_Leave);
			// 
			// fraFmtFormLayout
			// 
			this.fraFmtFormLayout.BackColor = System.Drawing.SystemColors.Control;
			this.fraFmtFormLayout.Controls.Add(this.optFrmRepTkCtl);
			this.fraFmtFormLayout.Controls.Add(this.cmdFldConfig4);
			this.fraFmtFormLayout.Controls.Add(this.optFrmGridCtl);
			this.fraFmtFormLayout.Controls.Add(this.optFrmRepCtl);
			this.fraFmtFormLayout.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fraFmtFormLayout.Location = new System.Drawing.Point(32, 128);
			this.fraFmtFormLayout.Name = "fraFmtFormLayout";
			this.fraFmtFormLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.fraFmtFormLayout.Size = new System.Drawing.Size(264, 104);
			this.fraFmtFormLayout.TabIndex = 1;
			this.fraFmtFormLayout.TabStop = false;
			this.fraFmtFormLayout.Text = "Form Layout";
			// 
			// optFrmRepTkCtl
			// 
			this.optFrmRepTkCtl.BackColor = System.Drawing.SystemColors.Control;
			this.optFrmRepTkCtl.Cursor = System.Windows.Forms.Cursors.Default;
			this.optFrmRepTkCtl.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optFrmRepTkCtl.Location = new System.Drawing.Point(18, 48);
			this.optFrmRepTkCtl.Name = "optFrmRepTkCtl";
			this.optFrmRepTkCtl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optFrmRepTkCtl.Size = new System.Drawing.Size(126, 17);
			this.optFrmRepTkCtl.TabIndex = 3;
			this.optFrmRepTkCtl.Text = "Rep++ toolkit controls";
			this.optFrmRepTkCtl.CheckedChanged += new System.EventHandler(this.optFrmRepTkCtl_CheckedChanged);
			// 
			// cmdFldConfig4
			// 
			this.cmdFldConfig4.BackColor = System.Drawing.SystemColors.Control;
			this.cmdFldConfig4.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdFldConfig4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdFldConfig4.Location = new System.Drawing.Point(160, 24);
			this.cmdFldConfig4.Name = "cmdFldConfig4";
			this.cmdFldConfig4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdFldConfig4.Size = new System.Drawing.Size(65, 21);
			this.cmdFldConfig4.TabIndex = 2;
			this.cmdFldConfig4.Text = "C&onfigure";
			this.cmdFldConfig4.Click += new System.EventHandler(this.cmdFldConfig4_Click);
			// 
			// optFrmGridCtl
			// 
			this.optFrmGridCtl.BackColor = System.Drawing.SystemColors.Control;
			this.optFrmGridCtl.Cursor = System.Windows.Forms.Cursors.Default;
			this.optFrmGridCtl.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optFrmGridCtl.Location = new System.Drawing.Point(18, 72);
			this.optFrmGridCtl.Name = "optFrmGridCtl";
			this.optFrmGridCtl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optFrmGridCtl.Size = new System.Drawing.Size(126, 17);
			this.optFrmGridCtl.TabIndex = 1;
			this.optFrmGridCtl.Text = "DataGrid control";
			this.optFrmGridCtl.CheckedChanged += new System.EventHandler(this.optFrmGridCtl_CheckedChanged);
			// 
			// optFrmRepCtl
			// 
			this.optFrmRepCtl.BackColor = System.Drawing.SystemColors.Control;
			this.optFrmRepCtl.Checked = true;
			this.optFrmRepCtl.Cursor = System.Windows.Forms.Cursors.Default;
			this.optFrmRepCtl.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optFrmRepCtl.Location = new System.Drawing.Point(18, 24);
			this.optFrmRepCtl.Name = "optFrmRepCtl";
			this.optFrmRepCtl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optFrmRepCtl.Size = new System.Drawing.Size(126, 17);
			this.optFrmRepCtl.TabIndex = 0;
			this.optFrmRepCtl.TabStop = true;
			this.optFrmRepCtl.Text = "Rep++ controls";
			this.optFrmRepCtl.CheckedChanged += new System.EventHandler(this.optFrmRepCtl_CheckedChanged);
			// 
			// LabelFrmName
			// 
			this.LabelFrmName.BackColor = System.Drawing.SystemColors.Control;
			this.LabelFrmName.Cursor = System.Windows.Forms.Cursors.Default;
			this.LabelFrmName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LabelFrmName.Location = new System.Drawing.Point(32, 92);
			this.LabelFrmName.Name = "LabelFrmName";
			this.LabelFrmName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.LabelFrmName.Size = new System.Drawing.Size(64, 24);
			this.LabelFrmName.TabIndex = 38;
			this.LabelFrmName.Text = "Form Name";
			// 
			// pnlStep3
			// 
			this.pnlStep3.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStep3.Controls.Add(this.pnlHeader3);
			this.pnlStep3.Controls.Add(this.TreeView1);
			this.pnlStep3.Controls.Add(this.Picture1);
			this.pnlStep3.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStep3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStep3.Location = new System.Drawing.Point(0, 0);
			this.pnlStep3.Name = "pnlStep3";
			this.pnlStep3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStep3.Size = new System.Drawing.Size(484, 334);
			this.pnlStep3.TabIndex = 19;
			this.pnlStep3.Tag = "2002";
			this.pnlStep3.Text = "Step 2 Card";
			// 
			// pnlHeader3
			// 
			this.pnlHeader3.BackColor = System.Drawing.SystemColors.Window;
			this.pnlHeader3.Controls.Add(this.Label5);
			this.pnlHeader3.Controls.Add(this.Label4);
			this.pnlHeader3.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader3.Name = "pnlHeader3";
			this.pnlHeader3.Size = new System.Drawing.Size(478, 56);
			this.pnlHeader3.TabIndex = 26;
			// 
			// Label5
			// 
			this.Label5.BackColor = System.Drawing.SystemColors.Window;
			this.Label5.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label5.Location = new System.Drawing.Point(24, 22);
			this.Label5.Name = "Label5";
			this.Label5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label5.Size = new System.Drawing.Size(216, 16);
			this.Label5.TabIndex = 27;
			this.Label5.Text = "Select main form and children layout.";
			// 
			// Label4
			// 
			this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label4.Location = new System.Drawing.Point(16, 4);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(208, 16);
			this.Label4.TabIndex = 26;
			this.Label4.Text = "Set Form Layout";
			// 
			// TreeView1
			// 
			this.TreeView1.HideSelection = false;
			this.TreeView1.ImageIndex = -1;
			this.TreeView1.Location = new System.Drawing.Point(14, 72);
			this.TreeView1.Name = "TreeView1";
			this.TreeView1.SelectedImageIndex = -1;
			this.TreeView1.Size = new System.Drawing.Size(168, 258);
			this.TreeView1.TabIndex = 0;
			this.TreeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeView1_AfterSelect);
			// 
			// Picture1
			// 
			this.Picture1.BackColor = System.Drawing.SystemColors.Control;
			this.Picture1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Picture1.Controls.Add(this.cmbBaseForm);
			this.Picture1.Controls.Add(this.lblBaseForm);
			this.Picture1.Controls.Add(this.txtFormName);
			this.Picture1.Controls.Add(this.fraFrmLayout);
			this.Picture1.Controls.Add(this.fraChildLocation);
			this.Picture1.Controls.Add(this.lblFormName);
			this.Picture1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Picture1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Picture1.Location = new System.Drawing.Point(192, 72);
			this.Picture1.Name = "Picture1";
			this.Picture1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Picture1.Size = new System.Drawing.Size(272, 258);
			this.Picture1.TabIndex = 1;
			this.Picture1.TabStop = true;
			// 
			// cmbBaseForm
			// 
			this.cmbBaseForm.Location = new System.Drawing.Point(80, 40);
			this.cmbBaseForm.Name = "cmbBaseForm";
			this.cmbBaseForm.Size = new System.Drawing.Size(176, 21);
			this.cmbBaseForm.TabIndex = 1;
			this.cmbBaseForm.TextChanged += new System.EventHandler(this.cmbBaseForm_TextChanged);
			this.cmbBaseForm.SelectedIndexChanged += new System.EventHandler(this.cmbBaseForm_SelectedIndexChanged);
			this.cmbBaseForm.Leave += new System.EventHandler(this.cmbBaseForm_Leave);
			// 
			// lblBaseForm
			// 
			this.lblBaseForm.Location = new System.Drawing.Point(14, 40);
			this.lblBaseForm.Name = "lblBaseForm";
			this.lblBaseForm.Size = new System.Drawing.Size(64, 14);
			this.lblBaseForm.TabIndex = 32;
			this.lblBaseForm.Text = "Base Form";
			// 
			// txtFormName
			// 
			this.txtFormName.AcceptsReturn = true;
			this.txtFormName.AutoSize = false;
			this.txtFormName.BackColor = System.Drawing.SystemColors.Window;
			this.txtFormName.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtFormName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtFormName.Location = new System.Drawing.Point(80, 10);
			this.txtFormName.MaxLength = 0;
			this.txtFormName.Name = "txtFormName";
			this.txtFormName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtFormName.Size = new System.Drawing.Size(176, 19);
			this.txtFormName.TabIndex = 0;
			this.txtFormName.Text = "";
			this.txtFormName.TextChanged += new System.EventHandler(this.txtFormName_TextChanged);
			this.txtFormName.Leave += new System.EventHandler(this.txtFormName_Leave);
			// 
			// fraFrmLayout
			// 
			this.fraFrmLayout.BackColor = System.Drawing.SystemColors.Control;
			this.fraFrmLayout.Controls.Add(this.optRepTkCtl);
			this.fraFrmLayout.Controls.Add(this.cmdFldConfig3);
			this.fraFrmLayout.Controls.Add(this.optGridCtl);
			this.fraFrmLayout.Controls.Add(this.optRepCtl);
			this.fraFrmLayout.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fraFrmLayout.Location = new System.Drawing.Point(8, 72);
			this.fraFrmLayout.Name = "fraFrmLayout";
			this.fraFrmLayout.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.fraFrmLayout.Size = new System.Drawing.Size(248, 96);
			this.fraFrmLayout.TabIndex = 2;
			this.fraFrmLayout.TabStop = false;
			this.fraFrmLayout.Text = "Form Layout";
			// 
			// optRepTkCtl
			// 
			this.optRepTkCtl.Location = new System.Drawing.Point(16, 40);
			this.optRepTkCtl.Name = "optRepTkCtl";
			this.optRepTkCtl.Size = new System.Drawing.Size(136, 16);
			this.optRepTkCtl.TabIndex = 3;
			this.optRepTkCtl.Text = "Rep++ toolkit controls";
			this.optRepTkCtl.CheckedChanged += new System.EventHandler(this.optRepTkCtl_CheckedChanged);
			// 
			// cmdFldConfig3
			// 
			this.cmdFldConfig3.BackColor = System.Drawing.SystemColors.Control;
			this.cmdFldConfig3.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdFldConfig3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdFldConfig3.Location = new System.Drawing.Point(168, 16);
			this.cmdFldConfig3.Name = "cmdFldConfig3";
			this.cmdFldConfig3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdFldConfig3.Size = new System.Drawing.Size(65, 21);
			this.cmdFldConfig3.TabIndex = 2;
			this.cmdFldConfig3.Text = "C&onfigure";
			this.cmdFldConfig3.Click += new System.EventHandler(this.cmdFldConfig3_Click);
			// 
			// optGridCtl
			// 
			this.optGridCtl.BackColor = System.Drawing.SystemColors.Control;
			this.optGridCtl.Cursor = System.Windows.Forms.Cursors.Default;
			this.optGridCtl.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optGridCtl.Location = new System.Drawing.Point(16, 64);
			this.optGridCtl.Name = "optGridCtl";
			this.optGridCtl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optGridCtl.Size = new System.Drawing.Size(136, 17);
			this.optGridCtl.TabIndex = 1;
			this.optGridCtl.TabStop = true;
			this.optGridCtl.Text = "DataGrid control";
			this.optGridCtl.CheckedChanged += new System.EventHandler(this.optGridCtl_CheckedChanged);
			// 
			// optRepCtl
			// 
			this.optRepCtl.BackColor = System.Drawing.SystemColors.Control;
			this.optRepCtl.Checked = true;
			this.optRepCtl.Cursor = System.Windows.Forms.Cursors.Default;
			this.optRepCtl.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optRepCtl.Location = new System.Drawing.Point(16, 16);
			this.optRepCtl.Name = "optRepCtl";
			this.optRepCtl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optRepCtl.Size = new System.Drawing.Size(136, 16);
			this.optRepCtl.TabIndex = 0;
			this.optRepCtl.TabStop = true;
			this.optRepCtl.Text = "Rep++ controls";
			this.optRepCtl.CheckedChanged += new System.EventHandler(this.optRepCtl_CheckedChanged);
			// 
			// fraChildLocation
			// 
			this.fraChildLocation.BackColor = System.Drawing.SystemColors.Control;
			this.fraChildLocation.Controls.Add(this.optNewFrmEach);
			this.fraChildLocation.Controls.Add(this.optNewFrm);
			this.fraChildLocation.Controls.Add(this.optSameFrm);
			this.fraChildLocation.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fraChildLocation.Location = new System.Drawing.Point(8, 176);
			this.fraChildLocation.Name = "fraChildLocation";
			this.fraChildLocation.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.fraChildLocation.Size = new System.Drawing.Size(248, 74);
			this.fraChildLocation.TabIndex = 3;
			this.fraChildLocation.TabStop = false;
			this.fraChildLocation.Text = "Children Location";
			// 
			// optNewFrmEach
			// 
			this.optNewFrmEach.BackColor = System.Drawing.SystemColors.Control;
			this.optNewFrmEach.Cursor = System.Windows.Forms.Cursors.Default;
			this.optNewFrmEach.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optNewFrmEach.Location = new System.Drawing.Point(112, 16);
			this.optNewFrmEach.Name = "optNewFrmEach";
			this.optNewFrmEach.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optNewFrmEach.Size = new System.Drawing.Size(120, 24);
			this.optNewFrmEach.TabIndex = 2;
			this.optNewFrmEach.TabStop = true;
			this.optNewFrmEach.Text = "New form for each";
			this.optNewFrmEach.CheckedChanged += new System.EventHandler(this.optNewFrmEach_CheckedChanged);
			// 
			// optNewFrm
			// 
			this.optNewFrm.BackColor = System.Drawing.SystemColors.Control;
			this.optNewFrm.Cursor = System.Windows.Forms.Cursors.Default;
			this.optNewFrm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optNewFrm.Location = new System.Drawing.Point(16, 40);
			this.optNewFrm.Name = "optNewFrm";
			this.optNewFrm.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optNewFrm.Size = new System.Drawing.Size(88, 17);
			this.optNewFrm.TabIndex = 1;
			this.optNewFrm.TabStop = true;
			this.optNewFrm.Text = "New form";
			this.optNewFrm.CheckedChanged += new System.EventHandler(this.optNewFrm_CheckedChanged);
			// 
			// optSameFrm
			// 
			this.optSameFrm.BackColor = System.Drawing.SystemColors.Control;
			this.optSameFrm.Checked = true;
			this.optSameFrm.Cursor = System.Windows.Forms.Cursors.Default;
			this.optSameFrm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optSameFrm.Location = new System.Drawing.Point(16, 16);
			this.optSameFrm.Name = "optSameFrm";
			this.optSameFrm.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optSameFrm.Size = new System.Drawing.Size(88, 17);
			this.optSameFrm.TabIndex = 0;
			this.optSameFrm.TabStop = true;
			this.optSameFrm.Text = "Same form";
			this.optSameFrm.CheckedChanged += new System.EventHandler(this.optSameFrm_CheckedChanged);
			// 
			// lblFormName
			// 
			this.lblFormName.BackColor = System.Drawing.SystemColors.Control;
			this.lblFormName.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblFormName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFormName.Location = new System.Drawing.Point(14, 10);
			this.lblFormName.Name = "lblFormName";
			this.lblFormName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblFormName.Size = new System.Drawing.Size(64, 17);
			this.lblFormName.TabIndex = 30;
			this.lblFormName.Text = "Form Name";
			// 
			// pnlStep1
			// 
			this.pnlStep1.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStep1.Controls.Add(this.pnlHeader1);
			this.pnlStep1.Controls.Add(this.pnlConnection);
			this.pnlStep1.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStep1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStep1.Location = new System.Drawing.Point(0, 0);
			this.pnlStep1.Name = "pnlStep1";
			this.pnlStep1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStep1.Size = new System.Drawing.Size(484, 334);
			this.pnlStep1.TabIndex = 25;
			this.pnlStep1.Tag = "2002";
			this.pnlStep1.Text = "Step 1 Init. Rep";
			// 
			// pnlHeader1
			// 
			this.pnlHeader1.BackColor = System.Drawing.SystemColors.Window;
			this.pnlHeader1.Controls.Add(this.Label1);
			this.pnlHeader1.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader1.Name = "pnlHeader1";
			this.pnlHeader1.Size = new System.Drawing.Size(478, 50);
			this.pnlHeader1.TabIndex = 23;
			// 
			// Label1
			// 
			this.Label1.BackColor = System.Drawing.SystemColors.Window;
			this.Label1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Label1.Location = new System.Drawing.Point(16, 4);
			this.Label1.Name = "Label1";
			this.Label1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label1.Size = new System.Drawing.Size(280, 15);
			this.Label1.TabIndex = 21;
			this.Label1.Text = "Initialize Rep++";
			// 
			// pnlConnection
			// 
			this.pnlConnection.BackColor = System.Drawing.SystemColors.Control;
			this.pnlConnection.Controls.Add(this.cmdConnWizard);
			this.pnlConnection.Controls.Add(this.cmbLanguage);
			this.pnlConnection.Controls.Add(this.lblLanguage);
			this.pnlConnection.Controls.Add(this.txtProgram);
			this.pnlConnection.Controls.Add(this.lblProgram);
			this.pnlConnection.Controls.Add(this.txtSystem);
			this.pnlConnection.Controls.Add(this.lblSystem);
			this.pnlConnection.Controls.Add(this.txtPassword);
			this.pnlConnection.Controls.Add(this.lblPassword);
			this.pnlConnection.Controls.Add(this.txtUser);
			this.pnlConnection.Controls.Add(this.lblUser);
			this.pnlConnection.Controls.Add(this.txtConnection);
			this.pnlConnection.Controls.Add(this.lblConnection);
			this.pnlConnection.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlConnection.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlConnection.Location = new System.Drawing.Point(24, 64);
			this.pnlConnection.Name = "pnlConnection";
			this.pnlConnection.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlConnection.Size = new System.Drawing.Size(432, 216);
			this.pnlConnection.TabIndex = 22;
			this.pnlConnection.TabStop = true;
			// 
			// cmdConnWizard
			// 
			this.cmdConnWizard.Location = new System.Drawing.Point(336, 14);
			this.cmdConnWizard.Name = "cmdConnWizard";
			this.cmdConnWizard.Size = new System.Drawing.Size(72, 24);
			this.cmdConnWizard.TabIndex = 1;
			this.cmdConnWizard.Text = "Wizard...";
			this.cmdConnWizard.Click += new System.EventHandler(this.cmdConnWizard_Click);
			// 
			// cmbLanguage
			// 
			this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLanguage.Location = new System.Drawing.Point(80, 176);
			this.cmbLanguage.Name = "cmbLanguage";
			this.cmbLanguage.Size = new System.Drawing.Size(248, 21);
			this.cmbLanguage.TabIndex = 6;
			// 
			// lblLanguage
			// 
			this.lblLanguage.BackColor = System.Drawing.SystemColors.Control;
			this.lblLanguage.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblLanguage.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblLanguage.Location = new System.Drawing.Point(8, 180);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblLanguage.Size = new System.Drawing.Size(56, 17);
			this.lblLanguage.TabIndex = 40;
			this.lblLanguage.Text = "Language";
			// 
			// txtProgram
			// 
			this.txtProgram.AcceptsReturn = true;
			this.txtProgram.AutoSize = false;
			this.txtProgram.BackColor = System.Drawing.SystemColors.Window;
			this.txtProgram.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtProgram.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtProgram.Location = new System.Drawing.Point(80, 144);
			this.txtProgram.MaxLength = 16;
			this.txtProgram.Name = "txtProgram";
			this.txtProgram.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtProgram.Size = new System.Drawing.Size(248, 19);
			this.txtProgram.TabIndex = 5;
			this.txtProgram.Text = "";
			this.txtProgram.TextChanged += new System.EventHandler(this.txtProgram_TextChanged);
			// 
			// lblProgram
			// 
			this.lblProgram.BackColor = System.Drawing.SystemColors.Control;
			this.lblProgram.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblProgram.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblProgram.Location = new System.Drawing.Point(8, 148);
			this.lblProgram.Name = "lblProgram";
			this.lblProgram.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblProgram.Size = new System.Drawing.Size(56, 17);
			this.lblProgram.TabIndex = 38;
			this.lblProgram.Text = "Program";
			// 
			// txtSystem
			// 
			this.txtSystem.AcceptsReturn = true;
			this.txtSystem.AutoSize = false;
			this.txtSystem.BackColor = System.Drawing.SystemColors.Window;
			this.txtSystem.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtSystem.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtSystem.Location = new System.Drawing.Point(80, 112);
			this.txtSystem.MaxLength = 16;
			this.txtSystem.Name = "txtSystem";
			this.txtSystem.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtSystem.Size = new System.Drawing.Size(248, 19);
			this.txtSystem.TabIndex = 4;
			this.txtSystem.Text = "";
			this.txtSystem.TextChanged += new System.EventHandler(this.txtSystem_TextChanged);
			// 
			// lblSystem
			// 
			this.lblSystem.BackColor = System.Drawing.SystemColors.Control;
			this.lblSystem.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSystem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSystem.Location = new System.Drawing.Point(8, 116);
			this.lblSystem.Name = "lblSystem";
			this.lblSystem.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSystem.Size = new System.Drawing.Size(56, 17);
			this.lblSystem.TabIndex = 36;
			this.lblSystem.Text = "System";
			// 
			// txtPassword
			// 
			this.txtPassword.AcceptsReturn = true;
			this.txtPassword.AutoSize = false;
			this.txtPassword.BackColor = System.Drawing.SystemColors.Window;
			this.txtPassword.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtPassword.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtPassword.Location = new System.Drawing.Point(80, 80);
			this.txtPassword.MaxLength = 40;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtPassword.Size = new System.Drawing.Size(248, 19);
			this.txtPassword.TabIndex = 3;
			this.txtPassword.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.BackColor = System.Drawing.SystemColors.Control;
			this.lblPassword.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblPassword.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblPassword.Location = new System.Drawing.Point(8, 84);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblPassword.Size = new System.Drawing.Size(56, 17);
			this.lblPassword.TabIndex = 34;
			this.lblPassword.Text = "Password";
			// 
			// txtUser
			// 
			this.txtUser.AcceptsReturn = true;
			this.txtUser.AutoSize = false;
			this.txtUser.BackColor = System.Drawing.SystemColors.Window;
			this.txtUser.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtUser.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtUser.Location = new System.Drawing.Point(80, 48);
			this.txtUser.MaxLength = 16;
			this.txtUser.Name = "txtUser";
			this.txtUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtUser.Size = new System.Drawing.Size(248, 19);
			this.txtUser.TabIndex = 2;
			this.txtUser.Text = "";
			this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
			// 
			// lblUser
			// 
			this.lblUser.BackColor = System.Drawing.SystemColors.Control;
			this.lblUser.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblUser.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblUser.Location = new System.Drawing.Point(8, 52);
			this.lblUser.Name = "lblUser";
			this.lblUser.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblUser.Size = new System.Drawing.Size(56, 17);
			this.lblUser.TabIndex = 32;
			this.lblUser.Text = "User";
			// 
			// txtConnection
			// 
			this.txtConnection.AcceptsReturn = true;
			this.txtConnection.AutoSize = false;
			this.txtConnection.BackColor = System.Drawing.SystemColors.Window;
			this.txtConnection.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.txtConnection.ForeColor = System.Drawing.SystemColors.WindowText;
			this.txtConnection.Location = new System.Drawing.Point(82, 16);
			this.txtConnection.MaxLength = 16;
			this.txtConnection.Name = "txtConnection";
			this.txtConnection.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtConnection.Size = new System.Drawing.Size(246, 19);
			this.txtConnection.TabIndex = 0;
			this.txtConnection.Text = "";
			this.txtConnection.TextChanged += new System.EventHandler(this.txtConnection_TextChanged);
			// 
			// lblConnection
			// 
			this.lblConnection.BackColor = System.Drawing.SystemColors.Control;
			this.lblConnection.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblConnection.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblConnection.Location = new System.Drawing.Point(8, 20);
			this.lblConnection.Name = "lblConnection";
			this.lblConnection.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblConnection.Size = new System.Drawing.Size(64, 17);
			this.lblConnection.TabIndex = 30;
			this.lblConnection.Text = "Connection";
			// 
			// pnlStep0
			// 
			this.pnlStep0.BackColor = System.Drawing.Color.White;
			this.pnlStep0.Controls.Add(this.imgStep0);
			this.pnlStep0.Controls.Add(this.lblHeader0);
			this.pnlStep0.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStep0.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStep0.Location = new System.Drawing.Point(0, 0);
			this.pnlStep0.Name = "pnlStep0";
			this.pnlStep0.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStep0.Size = new System.Drawing.Size(484, 334);
			this.pnlStep0.TabIndex = 5;
			this.pnlStep0.Tag = "1000";
			this.pnlStep0.Text = "Introduction Screen";
			// 
			// imgStep0
			// 
			this.imgStep0.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.imgStep0.Cursor = System.Windows.Forms.Cursors.Default;
			this.imgStep0.Image = ((System.Drawing.Image)(resources.GetObject("imgStep0.Image")));
			this.imgStep0.Location = new System.Drawing.Point(0, 0);
			this.imgStep0.Name = "imgStep0";
			this.imgStep0.Size = new System.Drawing.Size(144, 334);
			this.imgStep0.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgStep0.TabIndex = 15;
			this.imgStep0.TabStop = false;
			// 
			// lblHeader0
			// 
			this.lblHeader0.Font = new System.Drawing.Font("Times New Roman", 12.75F, System.Drawing.FontStyle.Bold);
			this.lblHeader0.Location = new System.Drawing.Point(160, 32);
			this.lblHeader0.Name = "lblHeader0";
			this.lblHeader0.Size = new System.Drawing.Size(312, 88);
			this.lblHeader0.TabIndex = 14;
			this.lblHeader0.Text = "Welcome to Rep++ Windows Application Wizard.";
			// 
			// pnlStep2
			// 
			this.pnlStep2.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStep2.Controls.Add(this.grpUseSB);
			this.pnlStep2.Controls.Add(this.grpToolbarSize);
			this.pnlStep2.Controls.Add(this.pnlHeader2);
			this.pnlStep2.Controls.Add(this.fraGenerate);
			this.pnlStep2.Controls.Add(this.cboCards);
			this.pnlStep2.Controls.Add(this.lblCardGroup);
			this.pnlStep2.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStep2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStep2.Location = new System.Drawing.Point(0, 0);
			this.pnlStep2.Name = "pnlStep2";
			this.pnlStep2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStep2.Size = new System.Drawing.Size(484, 334);
			this.pnlStep2.TabIndex = 7;
			this.pnlStep2.Tag = "2000";
			this.pnlStep2.Text = "Step 1";
			// 
			// grpUseSB
			// 
			this.grpUseSB.Controls.Add(this.chkUseDNetBar);
			this.grpUseSB.Controls.Add(this.chkUseSB);
			this.grpUseSB.Controls.Add(this.cboSBCards);
			this.grpUseSB.Controls.Add(this.lblSBCardName);
			this.grpUseSB.Location = new System.Drawing.Point(16, 200);
			this.grpUseSB.Name = "grpUseSB";
			this.grpUseSB.Size = new System.Drawing.Size(416, 96);
			this.grpUseSB.TabIndex = 22;
			this.grpUseSB.TabStop = false;
			// 
			// chkUseDNetBar
			// 
			this.chkUseDNetBar.Location = new System.Drawing.Point(24, 64);
			this.chkUseDNetBar.Name = "chkUseDNetBar";
			this.chkUseDNetBar.Size = new System.Drawing.Size(192, 24);
			this.chkUseDNetBar.TabIndex = 25;
			this.chkUseDNetBar.Text = "Use .Net Bar Components";
			// 
			// chkUseSB
			// 
			this.chkUseSB.Location = new System.Drawing.Point(10, 0);
			this.chkUseSB.Name = "chkUseSB";
			this.chkUseSB.Size = new System.Drawing.Size(128, 16);
			this.chkUseSB.TabIndex = 24;
			this.chkUseSB.Text = "Use Selection Buffer";
			this.chkUseSB.CheckedChanged += new System.EventHandler(this.chkUseSB_CheckedChanged);
			// 
			// cboSBCards
			// 
			this.cboSBCards.BackColor = System.Drawing.SystemColors.Window;
			this.cboSBCards.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboSBCards.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSBCards.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboSBCards.Location = new System.Drawing.Point(112, 24);
			this.cboSBCards.Name = "cboSBCards";
			this.cboSBCards.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboSBCards.Size = new System.Drawing.Size(256, 21);
			this.cboSBCards.Sorted = true;
			this.cboSBCards.TabIndex = 22;
			this.cboSBCards.SelectedIndexChanged += new System.EventHandler(this.cboSBCards_SelectedIndexChanged);
			// 
			// lblSBCardName
			// 
			this.lblSBCardName.BackColor = System.Drawing.SystemColors.Control;
			this.lblSBCardName.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblSBCardName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblSBCardName.Location = new System.Drawing.Point(16, 24);
			this.lblSBCardName.Name = "lblSBCardName";
			this.lblSBCardName.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblSBCardName.Size = new System.Drawing.Size(88, 24);
			this.lblSBCardName.TabIndex = 23;
			this.lblSBCardName.Text = "Selection Buffer Card Name";
			// 
			// grpToolbarSize
			// 
			this.grpToolbarSize.Controls.Add(this.optLarge);
			this.grpToolbarSize.Controls.Add(this.optSmall);
			this.grpToolbarSize.Location = new System.Drawing.Point(312, 72);
			this.grpToolbarSize.Name = "grpToolbarSize";
			this.grpToolbarSize.Size = new System.Drawing.Size(120, 80);
			this.grpToolbarSize.TabIndex = 19;
			this.grpToolbarSize.TabStop = false;
			this.grpToolbarSize.Text = "Toolbar Size";
			// 
			// optLarge
			// 
			this.optLarge.Location = new System.Drawing.Point(24, 48);
			this.optLarge.Name = "optLarge";
			this.optLarge.Size = new System.Drawing.Size(88, 16);
			this.optLarge.TabIndex = 1;
			this.optLarge.Text = "Large";
			// 
			// optSmall
			// 
			this.optSmall.Location = new System.Drawing.Point(24, 24);
			this.optSmall.Name = "optSmall";
			this.optSmall.Size = new System.Drawing.Size(80, 16);
			this.optSmall.TabIndex = 0;
			this.optSmall.Text = "Small";
			// 
			// pnlHeader2
			// 
			this.pnlHeader2.BackColor = System.Drawing.SystemColors.Window;
			this.pnlHeader2.Controls.Add(this.Label2);
			this.pnlHeader2.Controls.Add(this.Label3);
			this.pnlHeader2.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader2.Name = "pnlHeader2";
			this.pnlHeader2.Size = new System.Drawing.Size(478, 56);
			this.pnlHeader2.TabIndex = 18;
			// 
			// Label2
			// 
			this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Label2.Location = new System.Drawing.Point(16, 4);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(272, 16);
			this.Label2.TabIndex = 19;
			this.Label2.Text = "Choose Application or Form Type";
			// 
			// Label3
			// 
			this.Label3.BackColor = System.Drawing.Color.Transparent;
			this.Label3.Cursor = System.Windows.Forms.Cursors.Default;
			this.Label3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Label3.Location = new System.Drawing.Point(24, 22);
			this.Label3.Name = "Label3";
			this.Label3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Label3.Size = new System.Drawing.Size(384, 30);
			this.Label3.TabIndex = 18;
			this.Label3.Tag = "2001";
			this.Label3.Text = "For an application, choose its type and the corresponding card. For a form, choos" +
				"e its type and the corresponding card or group.";
			// 
			// fraGenerate
			// 
			this.fraGenerate.BackColor = System.Drawing.SystemColors.Control;
			this.fraGenerate.Controls.Add(this.optGroupForm);
			this.fraGenerate.Controls.Add(this.optGenerate2T);
			this.fraGenerate.Controls.Add(this.optGenerate3T);
			this.fraGenerate.Controls.Add(this.optCardForm);
			this.fraGenerate.ForeColor = System.Drawing.SystemColors.ControlText;
			this.fraGenerate.Location = new System.Drawing.Point(16, 72);
			this.fraGenerate.Name = "fraGenerate";
			this.fraGenerate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.fraGenerate.Size = new System.Drawing.Size(280, 80);
			this.fraGenerate.TabIndex = 0;
			this.fraGenerate.TabStop = false;
			this.fraGenerate.Text = "Application or Form Type";
			// 
			// optGroupForm
			// 
			this.optGroupForm.BackColor = System.Drawing.SystemColors.Control;
			this.optGroupForm.Cursor = System.Windows.Forms.Cursors.Default;
			this.optGroupForm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optGroupForm.Location = new System.Drawing.Point(176, 48);
			this.optGroupForm.Name = "optGroupForm";
			this.optGroupForm.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optGroupForm.Size = new System.Drawing.Size(88, 17);
			this.optGroupForm.TabIndex = 19;
			this.optGroupForm.TabStop = true;
			this.optGroupForm.Text = "Group form";
			this.optGroupForm.CheckedChanged += new System.EventHandler(this.optGroupForm_CheckedChanged);
			// 
			// optGenerate2T
			// 
			this.optGenerate2T.BackColor = System.Drawing.SystemColors.Control;
			this.optGenerate2T.Cursor = System.Windows.Forms.Cursors.Default;
			this.optGenerate2T.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optGenerate2T.Location = new System.Drawing.Point(24, 24);
			this.optGenerate2T.Name = "optGenerate2T";
			this.optGenerate2T.Size = new System.Drawing.Size(120, 17);
			this.optGenerate2T.TabIndex = 0;
			this.optGenerate2T.TabStop = true;
			this.optGenerate2T.Text = "2 Tiers application";
			this.optGenerate2T.CheckedChanged += new System.EventHandler(this.optGenerate2T_CheckedChanged);
			// 
			// optGenerate3T
			// 
			this.optGenerate3T.BackColor = System.Drawing.SystemColors.Control;
			this.optGenerate3T.Cursor = System.Windows.Forms.Cursors.Default;
			this.optGenerate3T.Enabled = false;
			this.optGenerate3T.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optGenerate3T.Location = new System.Drawing.Point(24, 48);
			this.optGenerate3T.Name = "optGenerate3T";
			this.optGenerate3T.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optGenerate3T.Size = new System.Drawing.Size(120, 17);
			this.optGenerate3T.TabIndex = 17;
			this.optGenerate3T.TabStop = true;
			this.optGenerate3T.Text = "3 Tiers application";
			this.optGenerate3T.CheckedChanged += new System.EventHandler(this.optGenerate3T_CheckedChanged);
			// 
			// optCardForm
			// 
			this.optCardForm.BackColor = System.Drawing.SystemColors.Control;
			this.optCardForm.Cursor = System.Windows.Forms.Cursors.Default;
			this.optCardForm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optCardForm.Location = new System.Drawing.Point(176, 24);
			this.optCardForm.Name = "optCardForm";
			this.optCardForm.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optCardForm.Size = new System.Drawing.Size(88, 17);
			this.optCardForm.TabIndex = 18;
			this.optCardForm.TabStop = true;
			this.optCardForm.Text = "Card form";
			this.optCardForm.CheckedChanged += new System.EventHandler(this.optCardForm_CheckedChanged);
			// 
			// cboCards
			// 
			this.cboCards.BackColor = System.Drawing.SystemColors.Window;
			this.cboCards.Cursor = System.Windows.Forms.Cursors.Default;
			this.cboCards.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCards.ForeColor = System.Drawing.SystemColors.WindowText;
			this.cboCards.Location = new System.Drawing.Point(128, 168);
			this.cboCards.Name = "cboCards";
			this.cboCards.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cboCards.Size = new System.Drawing.Size(256, 21);
			this.cboCards.Sorted = true;
			this.cboCards.TabIndex = 1;
			this.cboCards.SelectedIndexChanged += new System.EventHandler(this.cboCards_SelectedIndexChanged);
			// 
			// lblCardGroup
			// 
			this.lblCardGroup.BackColor = System.Drawing.SystemColors.Control;
			this.lblCardGroup.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblCardGroup.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblCardGroup.Location = new System.Drawing.Point(16, 168);
			this.lblCardGroup.Name = "lblCardGroup";
			this.lblCardGroup.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblCardGroup.Size = new System.Drawing.Size(72, 17);
			this.lblCardGroup.TabIndex = 14;
			this.lblCardGroup.Text = "Card Name";
			// 
			// pnlStep5
			// 
			this.pnlStep5.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStep5.Controls.Add(this.txtSummary);
			this.pnlStep5.Controls.Add(this.lblStatus);
			this.pnlStep5.Controls.Add(this.pnlHeader5);
			this.pnlStep5.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStep5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStep5.Location = new System.Drawing.Point(0, 0);
			this.pnlStep5.Name = "pnlStep5";
			this.pnlStep5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStep5.Size = new System.Drawing.Size(484, 334);
			this.pnlStep5.TabIndex = 9;
			this.pnlStep5.Tag = "3000";
			this.pnlStep5.Text = "Finished!";
			// 
			// txtSummary
			// 
			this.txtSummary.Location = new System.Drawing.Point(24, 104);
			this.txtSummary.Multiline = true;
			this.txtSummary.Name = "txtSummary";
			this.txtSummary.ReadOnly = true;
			this.txtSummary.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSummary.Size = new System.Drawing.Size(432, 200);
			this.txtSummary.TabIndex = 18;
			this.txtSummary.Text = "";
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(24, 80);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(264, 16);
			this.lblStatus.TabIndex = 17;
			this.lblStatus.Text = "The Wizard will generate the follwing items:";
			// 
			// pnlHeader5
			// 
			this.pnlHeader5.BackColor = System.Drawing.SystemColors.Window;
			this.pnlHeader5.Controls.Add(this.lblHeader5);
			this.pnlHeader5.Controls.Add(this.lblStep5);
			this.pnlHeader5.Location = new System.Drawing.Point(0, 0);
			this.pnlHeader5.Name = "pnlHeader5";
			this.pnlHeader5.Size = new System.Drawing.Size(478, 56);
			this.pnlHeader5.TabIndex = 15;
			// 
			// lblHeader5
			// 
			this.lblHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblHeader5.Location = new System.Drawing.Point(16, 4);
			this.lblHeader5.Name = "lblHeader5";
			this.lblHeader5.Size = new System.Drawing.Size(216, 16);
			this.lblHeader5.TabIndex = 16;
			this.lblHeader5.Text = "Generate Application or Form";
			// 
			// lblStep5
			// 
			this.lblStep5.BackColor = System.Drawing.Color.Transparent;
			this.lblStep5.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblStep5.ForeColor = System.Drawing.SystemColors.WindowText;
			this.lblStep5.Location = new System.Drawing.Point(24, 22);
			this.lblStep5.Name = "lblStep5";
			this.lblStep5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblStep5.Size = new System.Drawing.Size(400, 30);
			this.lblStep5.TabIndex = 15;
			this.lblStep5.Tag = "3001";
			this.lblStep5.Text = "The Rep++ Application Wizard has finished collecting information. To generate you" +
				"r application or form, press the Finish button.";
			// 
			// pnlStepTypedInst
			// 
			this.pnlStepTypedInst.BackColor = System.Drawing.SystemColors.Control;
			this.pnlStepTypedInst.Controls.Add(this.pnlTypedInst);
			this.pnlStepTypedInst.Controls.Add(this.panel4);
			this.pnlStepTypedInst.Cursor = System.Windows.Forms.Cursors.Default;
			this.pnlStepTypedInst.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlStepTypedInst.Location = new System.Drawing.Point(-4, 0);
			this.pnlStepTypedInst.Name = "pnlStepTypedInst";
			this.pnlStepTypedInst.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.pnlStepTypedInst.Size = new System.Drawing.Size(484, 336);
			this.pnlStepTypedInst.TabIndex = 33;
			this.pnlStepTypedInst.Tag = "2000";
			this.pnlStepTypedInst.Text = "Step 1";
			// 
			// pnlTypedInst
			// 
			this.pnlTypedInst.Location = new System.Drawing.Point(8, 56);
			this.pnlTypedInst.Name = "pnlTypedInst";
			this.pnlTypedInst.Size = new System.Drawing.Size(472, 280);
			this.pnlTypedInst.TabIndex = 19;
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.SystemColors.Window;
			this.panel4.Controls.Add(this.label7);
			this.panel4.Controls.Add(this.label8);
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(478, 56);
			this.panel4.TabIndex = 18;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 4);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(272, 16);
			this.label7.TabIndex = 19;
			this.label7.Text = "Choose Typed Instances Generation  Parameters";
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Cursor = System.Windows.Forms.Cursors.Default;
			this.label8.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label8.Location = new System.Drawing.Point(24, 22);
			this.label8.Name = "label8";
			this.label8.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.label8.Size = new System.Drawing.Size(384, 30);
			this.label8.TabIndex = 18;
			this.label8.Tag = "2001";
			// 
			// cmdFinish
			// 
			this.cmdFinish.BackColor = System.Drawing.SystemColors.Control;
			this.cmdFinish.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdFinish.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdFinish.Location = new System.Drawing.Point(394, 10);
			this.cmdFinish.Name = "cmdFinish";
			this.cmdFinish.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdFinish.Size = new System.Drawing.Size(73, 23);
			this.cmdFinish.TabIndex = 4;
			this.cmdFinish.Tag = "104";
			this.cmdFinish.Text = "&Cancel";
			this.cmdFinish.Click += new System.EventHandler(this.cmdFinish_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.BackColor = System.Drawing.SystemColors.Control;
			this.cmdNext.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdNext.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdNext.Location = new System.Drawing.Point(308, 10);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdNext.Size = new System.Drawing.Size(73, 23);
			this.cmdNext.TabIndex = 3;
			this.cmdNext.Tag = "103";
			this.cmdNext.Text = "&Next >";
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// cmdBack
			// 
			this.cmdBack.BackColor = System.Drawing.SystemColors.Control;
			this.cmdBack.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdBack.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdBack.Location = new System.Drawing.Point(234, 10);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdBack.Size = new System.Drawing.Size(73, 23);
			this.cmdBack.TabIndex = 2;
			this.cmdBack.Tag = "102";
			this.cmdBack.Text = "< &Back";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// _Line1_1
			// 
			this._Line1_1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			this._Line1_1.ForeColor = System.Drawing.SystemColors.WindowText;
			this._Line1_1.Location = new System.Drawing.Point(0, 0);
			this._Line1_1.Name = "_Line1_1";
			this._Line1_1.Size = new System.Drawing.Size(476, 1);
			this._Line1_1.TabIndex = 5;
			// 
			// _Line1_0
			// 
			this._Line1_0.BackColor = System.Drawing.Color.White;
			this._Line1_0.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this._Line1_0.ForeColor = System.Drawing.SystemColors.WindowText;
			this._Line1_0.Location = new System.Drawing.Point(0, 2);
			this._Line1_0.Name = "_Line1_0";
			this._Line1_0.Size = new System.Drawing.Size(476, 1);
			this._Line1_0.TabIndex = 6;
			// 
			// picNav
			// 
			this.picNav.BackColor = System.Drawing.SystemColors.Control;
			this.picNav.Controls.Add(this._Line1_1);
			this.picNav.Controls.Add(this.cmdFinish);
			this.picNav.Controls.Add(this.cmdNext);
			this.picNav.Controls.Add(this.cmdBack);
			this.picNav.Controls.Add(this._Line1_0);
			this.picNav.Cursor = System.Windows.Forms.Cursors.Default;
			this.picNav.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.picNav.ForeColor = System.Drawing.SystemColors.WindowText;
			this.picNav.Location = new System.Drawing.Point(0, 336);
			this.picNav.Name = "picNav";
			this.picNav.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.picNav.Size = new System.Drawing.Size(477, 40);
			this.picNav.TabIndex = 0;
			this.picNav.TabStop = true;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(477, 376);
			this.Controls.Add(this.pnlStep2);
			this.Controls.Add(this.pnlStep3);
			this.Controls.Add(this.pnlStep0);
			this.Controls.Add(this.pnlStep5);
			this.Controls.Add(this.pnlStep4);
			this.Controls.Add(this.pnlStep1);
			this.Controls.Add(this.pnlStepTypedInst);
			this.Controls.Add(this.picNav);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(131, 121);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Tag = "10";
			this.Text = "Rep++Windows Application Wizard";
			this.Load += new System.EventHandler(this.frmWizard_Load);
			this.pnlStep4.ResumeLayout(false);
			this.Panel2.ResumeLayout(false);
			this.fraFmtFormLayout.ResumeLayout(false);
			this.pnlStep3.ResumeLayout(false);
			this.pnlHeader3.ResumeLayout(false);
			this.Picture1.ResumeLayout(false);
			this.fraFrmLayout.ResumeLayout(false);
			this.fraChildLocation.ResumeLayout(false);
			this.pnlStep1.ResumeLayout(false);
			this.pnlHeader1.ResumeLayout(false);
			this.pnlConnection.ResumeLayout(false);
			this.pnlStep0.ResumeLayout(false);
			this.pnlStep2.ResumeLayout(false);
			this.grpUseSB.ResumeLayout(false);
			this.grpToolbarSize.ResumeLayout(false);
			this.pnlHeader2.ResumeLayout(false);
			this.fraGenerate.ResumeLayout(false);
			this.pnlStep5.ResumeLayout(false);
			this.pnlHeader5.ResumeLayout(false);
			this.pnlStepTypedInst.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.picNav.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
