/*
 * Wizard step that collects the repository connection fields and the language choice. On
 * construction it fills the language list and, when the current project contains DalteRiaInfo.resx,
 * prefills the fields from that file's string entries. The Wizard button can replace those values
 * with the ones returned by ConnWizard.ShowDialog. Each edit to connection, system, program, user
 * or language runs ValidateB and enables or disables the main form's Next button to match. The
 * read-only properties pass the current field values on to the rest of the wizard.
 */
namespace DalteRia.VSNetWizard
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using VSLangProj;
	
	using System.Collections.Generic;
	using System.Resources;
	
	using EnvDTE;
	using EnvDTE80;
	using Application = DalteRia.Application;

	internal class frmStepRepConnect : frmStepBase
	{
		protected System.Windows.Forms.Label lblConnection;
		protected System.Windows.Forms.TextBox txtConnection;
		protected System.Windows.Forms.TextBox txtSystem;
		protected System.Windows.Forms.Label lblSystem;
		protected System.Windows.Forms.TextBox txtProgram;
		protected System.Windows.Forms.Label lblProgram;
		protected System.Windows.Forms.TextBox txtUser;
		protected System.Windows.Forms.Label lblUser;
		protected System.Windows.Forms.Label lblLanguage;
		protected System.Windows.Forms.TextBox txtPassword;
		protected System.Windows.Forms.Label lblPassword;
		protected System.Windows.Forms.Button butConnWizard;
		protected System.Windows.Forms.ComboBox cboLanguage;
		private System.ComponentModel.Container components = null;

		public frmStepRepConnect()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public frmStepRepConnect(frmMainBase frmMain) : base(frmMain)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Init parameters
			this.cboLanguage.Items.AddRange(new object[] {
															 "Default",
															 "French",
															 "English",
															 "Spanish",
															 "German",
															 "Italian"});

			// Index 0 is Default, and the Language property returns the raw index, so the item
			// order above defines the stored numbers; for example, 2 is English.
			this.cboLanguage.SelectedIndex = 0;

			EnvDTE.Project mProject = m_frmMain.CurrentProject;
			// Without a current project, nothing is prefilled and every text box stays empty.
			if (mProject != null)
			{
				EnvDTE.ProjectItem mPrjItem = Utility.FindProjectItem(
					m_frmMain.CurrentProject,
					"DalteRiaInfo.resx");
			
				if (mPrjItem != null)
				{
					string srcFile = mPrjItem.FileNames[0];
					System.Resources.ResXResourceSet rs =
						new System.Resources.ResXResourceSet(srcFile);
	
					// A missing key gives null, which a TextBox shows as empty. Each assignment
					// raises TextChanged, so the Next button is re-evaluated while the form loads.
					this.txtProgram.Text	= rs.GetString("PrgName", true);
					this.txtSystem.Text		= rs.GetString("SysName", true);
					this.txtConnection.Text	= rs.GetString("ConnName", true);
					this.txtUser.Text		= rs.GetString("UserName", true);
					this.txtPassword.Text	= rs.GetString("Pwd", true);
					string strTemp			= rs.GetString("Language", true);
					rs.Close();

					// The resx entry stores the combo index as text; for example, "3" selects
					// Spanish, and the SelectedIndexChanged that follows re-runs validation.
					if (!string.IsNullOrEmpty(strTemp))
						this.cboLanguage.SelectedIndex = int.Parse(strTemp);
				}
			}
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

		public override void InitV()
		{
			base.InitV();
		}
		
		/// <summary>
		/// Password is left out, so it may be empty. The other four texts must be non-empty and a
		/// language must be selected.
		/// </summary>
		public override bool ValidateB()
		{
			return ((this.txtConnection.Text != string.Empty) &&
				(this.txtSystem.Text != string.Empty) &&
				(this.txtProgram.Text != string.Empty) &&
				(this.txtUser.Text != string.Empty) && 
				(this.cboLanguage.SelectedIndex > -1));
		}

		public string Connection
		{
			get
			{
				return this.txtConnection.Text;
			}
		}

		public string User
		{
			get
			{
				return this.txtUser.Text;
			}
		}

		public string Password
		{
			get
			{
				return this.txtPassword.Text;
			}
		}

		public string System
		{
			get
			{
				return this.txtSystem.Text;
			}
		}

		public string Program
		{
			get
			{
				return this.txtProgram.Text;
			}
		}

		/// <summary>
		/// The value is the combo index 0–5, in the same numbering that the resx Language entry is
		/// parsed from.
		/// </summary>
		public int Language
		{
			get
			{
				return this.cboLanguage.SelectedIndex;
			}
		}

		private void OnButConnWizardClick(object sender, System.EventArgs e)
		{
			// Starting from empty strings lets an empty connection after the dialog mean that
			// nothing was chosen.
			string strConnection = string.Empty;
			string strUser = string.Empty;
			string strPassword = string.Empty;
			string strSystem = string.Empty;
			string strProgram = string.Empty;

			Application repApp = null;
			try
			{
				// An existing Application is reused, and Create is called only when GetApplication
				// returns null, before the dialog opens.
				repApp = Application.GetApplication();
				
				if (repApp == null)
					repApp = Application.Create();

				// Results come back through the ref arguments; the main form's handle is passed as
				// a 32-bit integer.
				ConnWizard.ShowDialog(
					ref strConnection,
					ref strUser,
					ref strPassword,
					ref strSystem,
					ref strProgram,
					2,
					m_frmMain.Handle.ToInt32());

				// Only a non-empty connection replaces the fields, and then all five are
				// overwritten together even if some come back empty; the language is left
				// unchanged.
				if (strConnection != string.Empty)
				{
					this.txtConnection.Text	= strConnection;
					this.txtUser.Text		= strUser;
					this.txtPassword.Text	= strPassword;
					this.txtProgram.Text	= strProgram;
					this.txtSystem.Text		= strSystem;
				}
			}
			catch (Exception eg)
			{
				// Any failure, including creating the Application, is shown as the full exception
				// text.
				MessageBox.Show(eg.ToString());
			}
		}

		/// <summary>
		/// Wired to TextChanged on connection, system, program and user and to the combo's
		/// SelectedIndexChanged, so Next follows ValidateB after each edit.
		/// </summary>
		private void OnConnectionParamChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblConnection = new System.Windows.Forms.Label();
			this.txtConnection = new System.Windows.Forms.TextBox();
			this.txtSystem = new System.Windows.Forms.TextBox();
			this.lblSystem = new System.Windows.Forms.Label();
			this.txtProgram = new System.Windows.Forms.TextBox();
			this.lblProgram = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.butConnWizard = new System.Windows.Forms.Button();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.cboLanguage = new System.Windows.Forms.ComboBox();
			this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Controls.Add(this.cboLanguage);
			this.pnlStep.Controls.Add(this.txtPassword);
			this.pnlStep.Controls.Add(this.lblPassword);
			this.pnlStep.Controls.Add(this.butConnWizard);
			this.pnlStep.Controls.Add(this.txtUser);
			this.pnlStep.Controls.Add(this.txtProgram);
			this.pnlStep.Controls.Add(this.txtSystem);
			this.pnlStep.Controls.Add(this.txtConnection);
			this.pnlStep.Controls.Add(this.lblLanguage);
			this.pnlStep.Controls.Add(this.lblUser);
			this.pnlStep.Controls.Add(this.lblProgram);
			this.pnlStep.Controls.Add(this.lblSystem);
			this.pnlStep.Controls.Add(this.lblConnection);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// lblConnection
			// 
			this.lblConnection.Location = new System.Drawing.Point(16, 16);
			this.lblConnection.Name = "lblConnection";
			this.lblConnection.Size = new System.Drawing.Size(72, 24);
			this.lblConnection.TabIndex = 2;
			this.lblConnection.Text = "Connection";
			// 
			// txtConnection
			// 
			this.txtConnection.Location = new System.Drawing.Point(88, 16);
			this.txtConnection.Name = "txtConnection";
			this.txtConnection.Size = new System.Drawing.Size(248, 20);
			this.txtConnection.TabIndex = 1;
			this.txtConnection.Text = "";
			this.txtConnection.TextChanged += new System.EventHandler(this.OnConnectionParamChanged);
			// 
			// txtSystem
			// 
			this.txtSystem.Location = new System.Drawing.Point(88, 48);
			this.txtSystem.Name = "txtSystem";
			this.txtSystem.Size = new System.Drawing.Size(248, 20);
			this.txtSystem.TabIndex = 3;
			this.txtSystem.Text = "";
			this.txtSystem.TextChanged += new System.EventHandler(this.OnConnectionParamChanged);
			// 
			// lblSystem
			// 
			this.lblSystem.Location = new System.Drawing.Point(16, 48);
			this.lblSystem.Name = "lblSystem";
			this.lblSystem.Size = new System.Drawing.Size(72, 24);
			this.lblSystem.TabIndex = 4;
			this.lblSystem.Text = "System";
			// 
			// txtProgram
			// 
			this.txtProgram.Location = new System.Drawing.Point(88, 80);
			this.txtProgram.Name = "txtProgram";
			this.txtProgram.Size = new System.Drawing.Size(248, 20);
			this.txtProgram.TabIndex = 4;
			this.txtProgram.Text = "";
			this.txtProgram.TextChanged += new System.EventHandler(this.OnConnectionParamChanged);
			// 
			// lblProgram
			// 
			this.lblProgram.Location = new System.Drawing.Point(16, 80);
			this.lblProgram.Name = "lblProgram";
			this.lblProgram.Size = new System.Drawing.Size(72, 24);
			this.lblProgram.TabIndex = 6;
			this.lblProgram.Text = "Program";
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(88, 112);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(248, 20);
			this.txtUser.TabIndex = 5;
			this.txtUser.Text = "";
			this.txtUser.TextChanged += new System.EventHandler(this.OnConnectionParamChanged);
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point(16, 112);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(72, 24);
			this.lblUser.TabIndex = 8;
			this.lblUser.Text = "User";
			// 
			// lblLanguage
			// 
			this.lblLanguage.Location = new System.Drawing.Point(16, 176);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(72, 24);
			this.lblLanguage.TabIndex = 10;
			this.lblLanguage.Text = "Language";
			// 
			// butConnWizard
			// 
			this.butConnWizard.Location = new System.Drawing.Point(344, 16);
			this.butConnWizard.Name = "butConnWizard";
			this.butConnWizard.Size = new System.Drawing.Size(64, 24);
			this.butConnWizard.TabIndex = 2;
			this.butConnWizard.Text = "Wizard";
			this.butConnWizard.Click += new System.EventHandler(this.OnButConnWizardClick);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(88, 144);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(248, 20);
			this.txtPassword.TabIndex = 6;
			this.txtPassword.Text = "";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(16, 144);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(72, 24);
			this.lblPassword.TabIndex = 14;
			this.lblPassword.Text = "Password";
			// 
			// cboLanguage
			// 
			this.cboLanguage.Location = new System.Drawing.Point(88, 176);
			this.cboLanguage.Name = "cboLanguage";
			this.cboLanguage.Size = new System.Drawing.Size(248, 21);
			this.cboLanguage.TabIndex = 15;
			this.cboLanguage.SelectedIndexChanged += new System.EventHandler(this.OnConnectionParamChanged);
			// 
			// frmStepRepConnect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmStepRepConnect";
			this.Text = "frmStepRepConnect";
			this.pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
