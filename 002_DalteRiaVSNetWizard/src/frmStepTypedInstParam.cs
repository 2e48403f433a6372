/*
 * Wizard step that decides whether typed instances (and web service adapters) are generated and
 * sets their namespace, base classes and naming prefixes. The constructor that takes a main form
 * calls InitParameters. InitParameters fills each field from the project configuration, fills any
 * field still empty from stored registry values, derives the namespace from the project, and
 * finally falls back to fixed defaults. The main wizard reads the results through the properties
 * and GenTypedInstance. SaveTypedInstParam writes base classes and prefixes back so they become
 * the registry fallback next time. Toggling the main checkbox or editing the namespace or base
 * classes re-runs ValidateB to set the Next button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VSLangProj;


using EnvDTE;
using EnvDTE80;

namespace DalteRia.VSNetWizard
{
	internal class frmStepTypedInstParam : frmStepBase
	{
		protected System.Windows.Forms.CheckBox chkGenWSAdapters;
		protected System.Windows.Forms.Label lblNamespace;
		protected System.Windows.Forms.TextBox txtNamespace;
		protected System.Windows.Forms.TextBox txtCardBaseClass;
		protected System.Windows.Forms.Label lblCardBaseClass;
		protected System.Windows.Forms.Label lblGroupBaseClass; 
		protected System.Windows.Forms.CheckBox chkGenTypedInst;
		protected System.Windows.Forms.TextBox txtGroupBaseClass;
		private System.Windows.Forms.GroupBox grpPrefix;
		protected System.Windows.Forms.TextBox txtPrefixCardInst;
		protected System.Windows.Forms.Label lblPrefixCardInst;
		protected System.Windows.Forms.Label lblPrefixGroupInst;
		protected System.Windows.Forms.TextBox txtPrefixGroupInst;
		protected System.Windows.Forms.Label lblPrefixFldProp;
		protected System.Windows.Forms.TextBox txtPrefixFldProp;
		protected System.Windows.Forms.Label lblPrefixGroupInstProp;
		protected System.Windows.Forms.TextBox txtPrefixGroupInstProp;

		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Without a main form, InitParameters is never called, so every text field stays empty.
		/// </summary>
		public frmStepTypedInstParam()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Checked starts false, so setting it raises CheckedChanged and OnTypedInstChecked
			// runs here, enabling the dependent controls.
			this.chkGenTypedInst.Checked = true;
			this.chkGenWSAdapters.Checked = true;
		}

		public frmStepTypedInstParam(frmMainBase frmMain) : base(frmMain)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.chkGenTypedInst.Checked = true;
			this.chkGenWSAdapters.Checked = true;

			// Must come after InitializeComponent, because InitParameters writes into the text
			// boxes.
			InitParameters(m_frmMain.CurrentProject);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{				
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(bDisposing);
		}

		/// <summary>
		/// Each field falls through its sources in order, and a later source applies only while the
		/// field is still empty: project config first, then registry, then namespace derivation,
		/// then fixed defaults. With a null project, only the registry, the folder-name namespace
		/// and the defaults apply.
		/// </summary>
		protected void InitParameters(EnvDTE.Project project)
		{			
			if (project != null)
			{
				string strGenerateType;
				string strItemTemplateDefaultNamespace;
				string strProjectTemplateDefaultNamespace;
				string strProjectTemplateDefaultPath;

				// Utilisation de la fonction de Utility pour charger les informations
				LanguageCode eLangType;
				string strNamespace;
				string strExtraInfo;
				string strCardBaseClass;
				string strGroupBaseClass;
				bool bConfigFlag;
				string strCardInstClassPrefix;
				string strGroupInstClassPrefix;
				string strGroupInstPropertyPrefix;
				string strFieldPropertyPrefix;

				// Only the namespace, the two base classes and the four prefixes are used from
				// these outputs; the rest are ignored here.
				Utility.ExtractConfigInfo(project,
					out strGenerateType,
					out strItemTemplateDefaultNamespace,
					out strProjectTemplateDefaultNamespace,
					out strProjectTemplateDefaultPath,
					out eLangType,
					out strCardInstClassPrefix,
					out strGroupInstClassPrefix,
					out strGroupInstPropertyPrefix,
					out strFieldPropertyPrefix,
					out strNamespace,
					out strExtraInfo,
					out strCardBaseClass,
					out strGroupBaseClass,
					out bConfigFlag);

				this.txtNamespace.Text		    = strNamespace;
				this.txtCardBaseClass.Text		= strCardBaseClass;
				this.txtGroupBaseClass.Text		= strGroupBaseClass;
				this.txtPrefixCardInst.Text     = strCardInstClassPrefix;
				this.txtPrefixGroupInst.Text    = strGroupInstClassPrefix;
				this.txtPrefixGroupInstProp.Text= strGroupInstPropertyPrefix;
				this.txtPrefixFldProp.Text      = strFieldPropertyPrefix;
			}

			// Get the user's default parameters from the registry
			if (this.txtCardBaseClass.Text == string.Empty)
			{
				// If the lookup yields null, the cast keeps null and Text becomes empty, so the
				// fixed default further down still applies.
				this.txtCardBaseClass.Text = (string) Utility.GetRegistryKeyValue(
					"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", "CardBaseClass");
			}
			if (this.txtGroupBaseClass.Text == string.Empty)
			{
				this.txtGroupBaseClass.Text = (string) Utility.GetRegistryKeyValue(
					"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", "GroupBaseClass");
			}
			if (this.txtPrefixCardInst.Text == string.Empty)
			{
				this.txtPrefixCardInst.Text = (string) Utility.GetRegistryKeyValue(
					"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", "CardInstClassPrefix");
			}
			if (this.txtPrefixGroupInst.Text == string.Empty)
			{
				this.txtPrefixGroupInst.Text = (string) Utility.GetRegistryKeyValue(
					"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", "GroupInstClassPrefix");
			}
			if (this.txtPrefixGroupInstProp.Text == string.Empty)
			{
				this.txtPrefixGroupInstProp.Text = (string) Utility.GetRegistryKeyValue(
					"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", "GroupInstPropertyPrefix");
			}
			if (this.txtPrefixFldProp.Text == string.Empty)
			{
				this.txtPrefixFldProp.Text = (string) Utility.GetRegistryKeyValue(
					"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", "FieldPropertyPrefix");
			}

			// Namespace
			if (this.txtNamespace.Text == string.Empty && 
				m_frmMain != null && 
				m_frmMain.ProgramLanguage == ProgramLanguageE.sdCSharp)
			{
				// With no project, the namespace is the name of the folder holding ProjectName;
				// for example, Work\MyApp\MyApp.csproj gives MyApp.
				if (project != null)
				{
					this.txtNamespace.Text = Utility.GetProjectRootNamespace(project);
				}
				else
				{
					this.txtNamespace.Text = System.IO.Path.GetFileName(
						System.IO.Path.GetDirectoryName(m_frmMain.ProjectName));
				}
			}

			// Set a default value if none found
			if (this.txtCardBaseClass.Text == string.Empty)
				this.txtCardBaseClass.Text = "DalteRia.TypedCardInstanceBase";
			// These defaults run last, so after InitParameters the base classes and prefixes are
			// never empty, while the namespace can be.
			if (this.txtGroupBaseClass.Text == string.Empty)
				this.txtGroupBaseClass.Text = "DalteRia.TypedGroupInstanceBase";
			if (this.txtPrefixCardInst.Text == string.Empty)
				this.txtPrefixCardInst.Text = "CC";
			if (this.txtPrefixGroupInst.Text == string.Empty)
				this.txtPrefixGroupInst.Text = "GC";
			if (this.txtPrefixGroupInstProp.Text == string.Empty)
				this.txtPrefixGroupInstProp.Text = "gi";
			if (this.txtPrefixFldProp.Text == string.Empty)
				this.txtPrefixFldProp.Text = "fld";
		}

		/// <summary>
		/// Adapters are only considered when typed instances are on, so an unchecked main box gives
		/// None whatever the adapter box says.
		/// </summary>
		public Utility.GenTypedInstTypeE GenTypedInstance
		{
			get
			{
				Utility.GenTypedInstTypeE iRet;
				if (chkGenTypedInst.Checked)
				{
					if (chkGenWSAdapters.Checked)
					{
						iRet = Utility.GenTypedInstTypeE.TypedInstAndWSAdapter;
					}
					else
					{
						iRet = Utility.GenTypedInstTypeE.TypedInstOnly;
					}

				}
				else
				{
					iRet = Utility.GenTypedInstTypeE.None;
				}
				return iRet;
			}
		}	
		
		public string Namespace
		{
			get
			{
				return txtNamespace.Text;
			}
			// Assigning raises TextChanged, which refreshes Next through OnParamChanged.
			set
			{
				txtNamespace.Text = value;
			}
		}

		public string CardInstanceBaseClass
		{
			get
			{
				return txtCardBaseClass.Text;
			}
		}

		public string GroupInstanceBaseClass
		{
			get
			{
				return txtGroupBaseClass.Text;
			}
		}

		public string CardInstanceClassPrefix
		{
			get
			{
				return txtPrefixCardInst.Text;
			}
		}

		public string GroupInstanceClassPrefix
		{
			get
			{
				return txtPrefixGroupInst.Text;
			}
		}

		public string GroupInstancePropertyPrefix
		{
			get
			{
				return txtPrefixGroupInstProp.Text;
			}
		}

		public string FieldPropertyPrefix
		{
			get
			{
				return txtPrefixFldProp.Text;
			}
		}

		#region Validation & Save Methods

		/// <summary>
		/// The namespace and prefixes are not checked. When generation is off, the step is always
		/// valid whatever the fields hold.
		/// </summary>
		public override bool ValidateB()
		{
			bool bRet;
			if (chkGenTypedInst.Checked)
			{
				bRet = ((this.txtCardBaseClass.Text != string.Empty) &&
					(this.txtGroupBaseClass.Text != string.Empty));
			}
			else
			{
				bRet = true;
			}
			return bRet;
		}

		/// <summary>
		/// Only base classes and prefixes are saved; the namespace and checkbox states are not.
		/// InitParameters reads these values only for fields the project config left empty, so
		/// config values still win next time.
		/// </summary>
		public void SaveTypedInstParam()
		{
			Utility.SetRegistryKeyValue(
				"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", 
				"CardBaseClass", 
				txtCardBaseClass.Text);

			Utility.SetRegistryKeyValue(
				"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", 
				"GroupBaseClass", 
				txtGroupBaseClass.Text);

			Utility.SetRegistryKeyValue(
				"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", 
				"CardInstClassPrefix", 
				txtPrefixCardInst.Text);

			Utility.SetRegistryKeyValue(
				"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", 
				"GroupInstClassPrefix", 
				txtPrefixGroupInst.Text);

			Utility.SetRegistryKeyValue(
				"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", 
				"GroupInstPropertyPrefix", 
				txtPrefixGroupInstProp.Text);

			Utility.SetRegistryKeyValue(
				"SOFTWARE\\Elvirio SQL\\SQL Design\\7.00.00\\Typed Instances Wizard", 
				"FieldPropertyPrefix", 
				txtPrefixFldProp.Text);
		}
		
		/// <summary>
		/// Follows the main checkbox for the adapter box, namespace and base class fields; the
		/// prefix group keeps its state.
		/// </summary>
		protected virtual void OnTypedInstChecked(object sender, System.EventArgs e)
		{
			chkGenWSAdapters.Enabled = chkGenTypedInst.Checked;
			txtNamespace.Enabled = chkGenTypedInst.Checked;
			txtCardBaseClass.Enabled = chkGenTypedInst.Checked;
			txtGroupBaseClass.Enabled = chkGenTypedInst.Checked;

			// The null check lets this handler run when the step has no main form.
			if (m_frmMain != null)
			{
				m_frmMain.NextButton.Enabled = ValidateB();
			}
		}

		/// <summary>
		/// Wired to TextChanged on the namespace and both base class boxes; the prefix boxes are
		/// not wired, and ValidateB does not read them.
		/// </summary>
		protected virtual void OnParamChanged(object sender, System.EventArgs e)
		{
			if (m_frmMain != null)
			{
				m_frmMain.NextButton.Enabled = ValidateB();
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkGenWSAdapters = new System.Windows.Forms.CheckBox();
			this.lblNamespace = new System.Windows.Forms.Label();
			this.txtNamespace = new System.Windows.Forms.TextBox();
			this.txtCardBaseClass = new System.Windows.Forms.TextBox();
			this.lblCardBaseClass = new System.Windows.Forms.Label();
			this.txtGroupBaseClass = new System.Windows.Forms.TextBox();
			this.lblGroupBaseClass = new System.Windows.Forms.Label();
			this.chkGenTypedInst = new System.Windows.Forms.CheckBox();
			this.grpPrefix = new System.Windows.Forms.GroupBox();
			this.txtPrefixCardInst = new System.Windows.Forms.TextBox();
			this.lblPrefixCardInst = new System.Windows.Forms.Label();
			this.lblPrefixGroupInst = new System.Windows.Forms.Label();
			this.txtPrefixGroupInst = new System.Windows.Forms.TextBox();
			this.lblPrefixFldProp = new System.Windows.Forms.Label();
			this.txtPrefixFldProp = new System.Windows.Forms.TextBox();
			this.lblPrefixGroupInstProp = new System.Windows.Forms.Label();
			this.txtPrefixGroupInstProp = new System.Windows.Forms.TextBox();
			this.pnlStep.SuspendLayout();
			this.grpPrefix.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Controls.Add(this.grpPrefix);
			this.pnlStep.Controls.Add(this.chkGenTypedInst);
			this.pnlStep.Controls.Add(this.txtGroupBaseClass);
			this.pnlStep.Controls.Add(this.txtCardBaseClass);
			this.pnlStep.Controls.Add(this.txtNamespace);
			this.pnlStep.Controls.Add(this.lblGroupBaseClass);
			this.pnlStep.Controls.Add(this.lblCardBaseClass);
			this.pnlStep.Controls.Add(this.lblNamespace);
			this.pnlStep.Controls.Add(this.chkGenWSAdapters);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// chkGenWSAdapters
			// 
			this.chkGenWSAdapters.Location = new System.Drawing.Point(200, 8);
			this.chkGenWSAdapters.Name = "chkGenWSAdapters";
			this.chkGenWSAdapters.Size = new System.Drawing.Size(192, 24);
			this.chkGenWSAdapters.TabIndex = 0;
			this.chkGenWSAdapters.Text = "Generate Web Services Adapters";
			// 
			// lblNamespace
			// 
			this.lblNamespace.Location = new System.Drawing.Point(16, 40);
			this.lblNamespace.Name = "lblNamespace";
			this.lblNamespace.Size = new System.Drawing.Size(120, 23);
			this.lblNamespace.TabIndex = 1;
			this.lblNamespace.Text = "Namespace";
			// 
			// txtNamespace
			// 
			this.txtNamespace.Location = new System.Drawing.Point(160, 40);
			this.txtNamespace.Name = "txtNamespace";
			this.txtNamespace.Size = new System.Drawing.Size(232, 20);
			this.txtNamespace.TabIndex = 2;
			this.txtNamespace.Text = "";
			this.txtNamespace.TextChanged += new System.EventHandler(this.OnParamChanged);
			// 
			// txtCardBaseClass
			// 
			this.txtCardBaseClass.Location = new System.Drawing.Point(160, 72);
			this.txtCardBaseClass.Name = "txtCardBaseClass";
			this.txtCardBaseClass.Size = new System.Drawing.Size(232, 20);
			this.txtCardBaseClass.TabIndex = 4;
			this.txtCardBaseClass.Text = "";
			this.txtCardBaseClass.TextChanged += new System.EventHandler(this.OnParamChanged);
			// 
			// lblCardBaseClass
			// 
			this.lblCardBaseClass.Location = new System.Drawing.Point(16, 72);
			this.lblCardBaseClass.Name = "lblCardBaseClass";
			this.lblCardBaseClass.Size = new System.Drawing.Size(136, 23);
			this.lblCardBaseClass.TabIndex = 3;
			this.lblCardBaseClass.Text = "Card Instance Base Class";
			// 
			// txtGroupBaseClass
			// 
			this.txtGroupBaseClass.Location = new System.Drawing.Point(160, 104);
			this.txtGroupBaseClass.Name = "txtGroupBaseClass";
			this.txtGroupBaseClass.Size = new System.Drawing.Size(232, 20);
			this.txtGroupBaseClass.TabIndex = 6;
			this.txtGroupBaseClass.Text = "";
			this.txtGroupBaseClass.TextChanged += new System.EventHandler(this.OnParamChanged);
			// 
			// lblGroupBaseClass
			// 
			this.lblGroupBaseClass.Location = new System.Drawing.Point(16, 104);
			this.lblGroupBaseClass.Name = "lblGroupBaseClass";
			this.lblGroupBaseClass.Size = new System.Drawing.Size(144, 23);
			this.lblGroupBaseClass.TabIndex = 5;
			this.lblGroupBaseClass.Text = "Group Instance Base Class";
			// 
			// chkGenTypedInst
			// 
			this.chkGenTypedInst.Location = new System.Drawing.Point(16, 8);
			this.chkGenTypedInst.Name = "chkGenTypedInst";
			this.chkGenTypedInst.Size = new System.Drawing.Size(168, 24);
			this.chkGenTypedInst.TabIndex = 7;
			this.chkGenTypedInst.Text = "Generate Typed Instances";
			this.chkGenTypedInst.CheckedChanged += new System.EventHandler(this.OnTypedInstChecked);
			// 
			// grpPrefix
			// 
			this.grpPrefix.Controls.Add(this.lblPrefixFldProp);
			this.grpPrefix.Controls.Add(this.txtPrefixFldProp);
			this.grpPrefix.Controls.Add(this.lblPrefixGroupInstProp);
			this.grpPrefix.Controls.Add(this.txtPrefixGroupInstProp);
			this.grpPrefix.Controls.Add(this.lblPrefixGroupInst);
			this.grpPrefix.Controls.Add(this.txtPrefixGroupInst);
			this.grpPrefix.Controls.Add(this.lblPrefixCardInst);
			this.grpPrefix.Controls.Add(this.txtPrefixCardInst);
			this.grpPrefix.Location = new System.Drawing.Point(16, 128);
			this.grpPrefix.Name = "grpPrefix";
			this.grpPrefix.Size = new System.Drawing.Size(392, 144);
			this.grpPrefix.TabIndex = 8;
			this.grpPrefix.TabStop = false;
			this.grpPrefix.Text = "Prefix";
			// 
			// txtPrefixCardInst
			// 
			this.txtPrefixCardInst.Location = new System.Drawing.Point(144, 16);
			this.txtPrefixCardInst.Name = "txtPrefixCardInst";
			this.txtPrefixCardInst.Size = new System.Drawing.Size(232, 20);
			this.txtPrefixCardInst.TabIndex = 3;
			this.txtPrefixCardInst.Text = "";
			// 
			// lblPrefixCardInst
			// 
			this.lblPrefixCardInst.Location = new System.Drawing.Point(8, 16);
			this.lblPrefixCardInst.Name = "lblPrefixCardInst";
			this.lblPrefixCardInst.Size = new System.Drawing.Size(136, 23);
			this.lblPrefixCardInst.TabIndex = 4;
			this.lblPrefixCardInst.Text = "Card Instance Class";
			// 
			// lblPrefixGroupInst
			// 
			this.lblPrefixGroupInst.Location = new System.Drawing.Point(8, 48);
			this.lblPrefixGroupInst.Name = "lblPrefixGroupInst";
			this.lblPrefixGroupInst.Size = new System.Drawing.Size(136, 23);
			this.lblPrefixGroupInst.TabIndex = 6;
			this.lblPrefixGroupInst.Text = "Group Instance Class";
			// 
			// txtPrefixGroupInst
			// 
			this.txtPrefixGroupInst.Location = new System.Drawing.Point(144, 46);
			this.txtPrefixGroupInst.Name = "txtPrefixGroupInst";
			this.txtPrefixGroupInst.Size = new System.Drawing.Size(232, 20);
			this.txtPrefixGroupInst.TabIndex = 5;
			this.txtPrefixGroupInst.Text = "";
			// 
			// lblPrefixFldProp
			// 
			this.lblPrefixFldProp.Location = new System.Drawing.Point(8, 112);
			this.lblPrefixFldProp.Name = "lblPrefixFldProp";
			this.lblPrefixFldProp.Size = new System.Drawing.Size(136, 23);
			this.lblPrefixFldProp.TabIndex = 10;
			this.lblPrefixFldProp.Text = "Field Property";
			// 
			// txtPrefixFldProp
			// 
			this.txtPrefixFldProp.Location = new System.Drawing.Point(144, 110);
			this.txtPrefixFldProp.Name = "txtPrefixFldProp";
			this.txtPrefixFldProp.Size = new System.Drawing.Size(232, 20);
			this.txtPrefixFldProp.TabIndex = 9;
			this.txtPrefixFldProp.Text = "";
			// 
			// lblPrefixGroupInstProp
			// 
			this.lblPrefixGroupInstProp.Location = new System.Drawing.Point(8, 80);
			this.lblPrefixGroupInstProp.Name = "lblPrefixGroupInstProp";
			this.lblPrefixGroupInstProp.Size = new System.Drawing.Size(136, 23);
			this.lblPrefixGroupInstProp.TabIndex = 8;
			this.lblPrefixGroupInstProp.Text = "Group Instance Property";
			// 
			// txtPrefixGroupInstProp
			// 
			this.txtPrefixGroupInstProp.Location = new System.Drawing.Point(144, 78);
			this.txtPrefixGroupInstProp.Name = "txtPrefixGroupInstProp";
			this.txtPrefixGroupInstProp.Size = new System.Drawing.Size(232, 20);
			this.txtPrefixGroupInstProp.TabIndex = 7;
			this.txtPrefixGroupInstProp.Text = "";
			// 
			// frmStepTypedInstParam
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmStepTypedInstParam";
			this.Text = "frmStepTypedInstParam";
			this.pnlStep.ResumeLayout(false);
			this.grpPrefix.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


	}
}
