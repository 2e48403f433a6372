/*
 * Gathers the repository connection: connection, system, program, user, password and one or more
 * checked languages. The fields can be typed or filled from a connection dialog. frmMain reads
 * them through the properties to open the repository, pick the connection language, choose the
 * languages to generate and write the typed-instance config. Each edit re-validates and sets the
 * main form's Next button.
 */
using System; 
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.Web
{
	/// <summary>
	/// Summary description for frmStep2.
	/// </summary>
	internal class frmStep2 : frmStepBase
	{
		private System.Windows.Forms.Label lblConnection;
		private System.Windows.Forms.TextBox txtConnection;
		private System.Windows.Forms.TextBox txtSystem;
		private System.Windows.Forms.Label lblSystem;
		private System.Windows.Forms.TextBox txtProgram;
		private System.Windows.Forms.Label lblProgram;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.CheckedListBox lstLanguage;
		private System.Windows.Forms.Button butConnWizard;

		private System.ComponentModel.Container components = null;

		#region Constructors and destructor
		//---------------------------------------------------------------------------
		public frmStep2()
		{
			InitializeComponent();
		}
		//---------------------------------------------------------------------------
		public frmStep2(frmMain frmMain) : base(frmMain)
		{
			InitializeComponent();

			// Item positions matter: ConnectionLanguage and SelectedLanguages return indices into
			// this list, not the names.
			lstLanguage.Items.AddRange( new object[] { 
													 "Default",
													 "French",
													 "English",
													 "Spanish",
													 "German",
													 "Italian"});
		}
		//---------------------------------------------------------------------------
		protected override void Dispose( bool bDisposing )
		{
			if( bDisposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( bDisposing );
		}
		#endregion
		#region Initialisation and Validation
		//---------------------------------------------------------------------------
		public override void InitV()
		{
			base.InitV();
		}
		//---------------------------------------------------------------------------
		public override bool ValidateB()
		{
			// Text is compared with empty as is, so spaces count as a value; the password may be
			// empty, and at least one language must be checked.
			return (txtConnection.Text != string.Empty) &&
				(txtSystem.Text != string.Empty) &&
				(txtProgram.Text != string.Empty) &&
				(txtUser.Text != string.Empty) &&
				(lstLanguage.CheckedItems.Count > 0);
		}
		#endregion
		#region Properties
		//---------------------------------------------------------------------------
		public string Connection
		{
			get{return txtConnection.Text;}
		}
		//---------------------------------------------------------------------------
		public string User
		{
			get{return txtUser.Text;}
		}
		//---------------------------------------------------------------------------
		public string Password
		{
			// Returned unchanged, while frmMain upper-cases the other identity fields.
			get{return txtPassword.Text;}
		}
		//---------------------------------------------------------------------------
		public string System
		{
			// Inside this class the name System used in an expression binds to this property,
			// which is why the exception handler below reaches the namespace through global::.
			get{ return txtSystem.Text;}
		}
		//---------------------------------------------------------------------------
		public string Program
		{
			get{return txtProgram.Text;}
		}
		//---------------------------------------------------------------------------
		public int ConnectionLanguage
		{
			get
			{
				int iLang = -1;
				// The focused item wins when it is checked; otherwise the first checked index is
				// taken when a selection exists, and -1 remains when nothing is selected. Example:
				// French and German checked with German focused gives 4.
				if (lstLanguage.SelectedIndex != -1 &&
					lstLanguage.GetItemChecked(lstLanguage.SelectedIndex))
				{
					iLang = lstLanguage.SelectedIndex;
				}
				else if (lstLanguage.SelectedIndices.Count > 0)
				{
					iLang = lstLanguage.CheckedIndices[0];
				}
				return iLang;
			}
		}
		//---------------------------------------------------------------------------
		public System.Collections.ArrayList SelectedLanguages
		{
			// A fresh copy of the checked indices on each call, in list order; e.g. Default and
			// Spanish checked gives 0 and 3.
			get { return new ArrayList(lstLanguage.CheckedIndices); }
		}
		#endregion
		#region Events on form controls
		//---------------------------------------------------------------------------
		private void OnButConnWizardClick(object sender, System.EventArgs e)
		{
			string strConn = string.Empty;
			string strUser = string.Empty;
			string strPw = string.Empty;
			string strPrg = string.Empty;
			string strSys = string.Empty;

			DalteRia.Application rppApp = null;
			try
			{
				// Reuses a running repository application object, or creates one, before the
				// dialog opens.
				rppApp = DalteRia.Application.GetApplication();
				if (rppApp == null)
					rppApp = DalteRia.Application.Create();

				// All five values come back by ref; the window handle makes the main form the
				// dialog's owner.
				ConnWizard.ShowDialog (ref strConn, 
					ref strUser, ref strPw,
					ref strSys, ref strPrg, 2, 
					m_frmMain.Handle.ToInt32());
				// An empty connection leaves the fields untouched; otherwise each assignment fires
				// its TextChanged handler, which re-validates.
				if (strConn != string.Empty)
				{
					txtConnection.Text = strConn;
					txtUser.Text = strUser;
					txtPassword.Text = strPw;
					txtProgram.Text = strPrg;
					txtSystem.Text = strSys;
				}
			}
			catch (Exception ex)
			{
				// Errors from the dialog are shown, and the fields keep their earlier values.
				global::System.Windows.Forms.MessageBox.Show(ex.ToString());
			}
		}
		//---------------------------------------------------------------------------
		private void OnConnectionTextChanged(object sender, System.EventArgs e)
		{
			// Each field handler only refreshes Next; the password box has none, since it is not
			// required.
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnSystemTextChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnProgramTextChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnUserTextChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnLanguageSelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}
		//---------------------------------------------------------------------------
		private void OnLanguageItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// The checked state is applied only after this event, so Next is refreshed afterwards.
			lstLanguage.BeginInvoke(new EventHandler(this.OnLanguageSelectedIndexChanged));
		}
		#endregion
		#region Initialize controls
		//---------------------------------------------------------------------------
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
			this.lstLanguage = new System.Windows.Forms.CheckedListBox();
			this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Controls.Add(this.lstLanguage);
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
			this.txtConnection.TextChanged += new System.EventHandler(this.OnConnectionTextChanged);
			// 
			// txtSystem
			// 
			this.txtSystem.Location = new System.Drawing.Point(88, 48);
			this.txtSystem.Name = "txtSystem";
			this.txtSystem.Size = new System.Drawing.Size(248, 20);
			this.txtSystem.TabIndex = 3;
			this.txtSystem.Text = "";
			this.txtSystem.TextChanged += new System.EventHandler(this.OnSystemTextChanged);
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
			this.txtProgram.TextChanged += new System.EventHandler(this.OnProgramTextChanged);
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
			this.txtUser.TextChanged += new System.EventHandler(this.OnUserTextChanged);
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
			// lstLanguage
			// 
			this.lstLanguage.CheckOnClick = true;
			this.lstLanguage.Location = new System.Drawing.Point(88, 176);
			this.lstLanguage.MultiColumn = true;
			this.lstLanguage.Name = "lstLanguage";
			this.lstLanguage.Size = new System.Drawing.Size(248, 64);
			this.lstLanguage.TabIndex = 7;
			this.lstLanguage.SelectedIndexChanged += new System.EventHandler(this.OnLanguageSelectedIndexChanged);
			this.lstLanguage.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.OnLanguageItemCheck);
			// 
			// frmStep2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmWebStep2";
			this.Text = "frmWebStep2";
			this.pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
