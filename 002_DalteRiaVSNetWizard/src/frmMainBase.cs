/*
 * Hosts the wizard shell: a picture strip on the left, a panel that each step page fills, and
 * Back, Next and Cancel/Finish buttons wired to virtual handlers that subclasses override to move
 * between steps and call Generate. The full constructor stores the development environment,
 * project names, language and mode. InitializeDalteRia must succeed before step pages read
 * Application. SetStepPanelV puts a step's panel into pnlMain and sets the button states from that
 * step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EnvDTE;

namespace DalteRia.VSNetWizard
{
	/// <summary>
	/// Base class for Main Dlg form.
	/// </summary>
	internal class frmMainBase : System.Windows.Forms.Form
	{
		/// <summary>
		/// Current step index, set to 0 by the full constructor.
		/// </summary>
		protected int m_iCurStep;
		protected Application m_app;
		protected EnvDTE.DTE m_vsApp;
		protected string m_strPrjName;
		protected string m_strPrjFullName;
		protected GenerationModeE m_eWizardMode;
		protected ProgramLanguageE m_eLang;

		#region Controls

		protected System.Windows.Forms.Panel pnlMain;
		protected System.Windows.Forms.Button butCancelFinish;
		protected System.Windows.Forms.Button butNext;
		protected System.Windows.Forms.Button butBack;
		protected System.Windows.Forms.PictureBox pictureBox1;
		protected System.Windows.Forms.GroupBox grpBar;

		#endregion

		#region Construction & String Table Management

		public frmMainBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only this constructor stores the wizard settings and connects the three buttons to the
		/// virtual handlers. The parameterless one leaves them unset and unwired.
		/// </summary>
		public frmMainBase(EnvDTE.DTE vsApp, string strPrjName, string strPrjFullName, ProgramLanguageE eLang, GenerationModeE eMode)
		{
			InitializeComponent();

			m_vsApp = vsApp;
			m_strPrjName = strPrjName;
			m_strPrjFullName = strPrjFullName;
			m_eWizardMode = eMode;
			m_eLang = eLang;

			m_iCurStep = 0;
			m_app = null;

			butNext.Click += new System.EventHandler(OnButNextClick);
			butBack.Click += new System.EventHandler(OnButBackClick);
			butCancelFinish.Click += new System.EventHandler(OnButCancelFinishClick);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if (bDisposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( bDisposing );
		}

		#endregion

		#region Public Properties

		public string ProjectName
		{
			get { return m_strPrjName; }
			set { m_strPrjName = value; }
		}

		public string ProjectFullName
		{
			get { return m_strPrjFullName; }
			set { m_strPrjFullName = value; }
		}

		public Button NextButton
		{
			get { return butNext; }
		}

		public Button BackButton
		{
			get { return butBack; }
		}

		public Panel MainPanel
		{
			get { return pnlMain; }
		}

		public Button CancelFinishButton
		{
			get { return butCancelFinish; }
		}

		public GenerationModeE WizardMode
		{
			get { return m_eWizardMode;}
		}

		public Application Application
		{
			get { return m_app; }
			set { m_app = value; }
		}

		public ProgramLanguageE ProgramLanguage
		{
			get { return m_eLang; }
		}

		public EnvDTE.Project CurrentProject
		{
			get
			{
				EnvDTE.Project vsPrj = null;

				// A project is looked up only in sdItem mode with a non-empty name; every other
				// case yields null.
				if (m_strPrjName != String.Empty && m_eWizardMode == GenerationModeE.sdItem)
				{
					vsPrj = Utility.GetProject(m_vsApp, m_strPrjName);
				}

				return vsPrj;
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Reuses the process-wide application object after resetting it, or creates one if none
		/// exists. It initializes only when no program is started yet. On failure it returns false
		/// and leaves m_app null, so callers must check the result before using Application.
		/// </summary>
		protected virtual bool InitializeDalteRia(string strSysName, string strProgName, string strConnName, string strUserName, 
			string strPwd, LanguageCode eLang)
		{
			m_app = DalteRia.Application.GetApplication();

			if (m_app != null)
			{
				// Calling Create a second time without clearing the program object will cause the program file to be corrupt.
				DalteRia.Application.Reset(null);
			}
			else
			{
				m_app = DalteRia.Application.Create();
			}

			// If the program is already loaded, a prior instance of the wizard already loaded it.
			if (m_app.IsProgramStarted() == false)
			{
				// Init returns zero on success; any other code is treated as failure.
				if (m_app.Init(strSysName, strProgName, strConnName, strUserName, strPwd, eLang, 4096) != 0)
				{
					MessageBox.Show("Unable to initialize Rep++.", "Rep++ Wizard", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					DalteRia.Application.Reset(null);
					m_app = null;

					return false;
				}
			}	

			return true;
		}

		#endregion

		#region Step Dlg Management

		/// <summary>
		/// Moving forward re-runs InitV and enables Next only if the step validates. Moving back
		/// skips InitV, so earlier choices stay, and both buttons are enabled.
		/// </summary>
		protected void SetStepPanelV(frmStepBase frmStep, bool bNext)
		{
			frmStep.AttachToMainPanelV();

			if (bNext == true)
			{
				frmStep.InitV();
				butBack.Enabled = true;
				butNext.Enabled = frmStep.ValidateB();
			}
			else
			{
				butBack.Enabled = true;
				butNext.Enabled = true;
			}
		}

		#endregion

		#region Virtual Methods

		protected virtual void OnButNextClick(object sender, EventArgs e)
		{
		}

		protected virtual void OnButBackClick(object sender, EventArgs e)
		{
		}

		protected virtual void OnButCancelFinishClick(object sender, EventArgs e)
		{
		}

		public virtual void Generate()
		{
		}

		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.Container components;

		/// <summary>
		/// The step panel starts at x 138, over the right edge of the 144-wide picture. The 4-pixel
		/// bar at y 280 separates both from the buttons.
		/// </summary>
		private void InitializeComponent()
		{
			pnlMain = new System.Windows.Forms.Panel();
			butCancelFinish = new System.Windows.Forms.Button();
			butNext = new System.Windows.Forms.Button();
			butBack = new System.Windows.Forms.Button();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			grpBar = new System.Windows.Forms.GroupBox();
			SuspendLayout();
			// 
			// pnlMain
			// 
			pnlMain.Location = new System.Drawing.Point(138, 0);
			pnlMain.Name = "pnlMain";
			pnlMain.Size = new System.Drawing.Size(416, 280);
			pnlMain.TabIndex = 0;
			// 
			// butCancelFinish
			// 
			butCancelFinish.BackColor = System.Drawing.SystemColors.Control;
			butCancelFinish.Cursor = System.Windows.Forms.Cursors.Default;
			butCancelFinish.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			butCancelFinish.ForeColor = System.Drawing.SystemColors.ControlText;
			butCancelFinish.Location = new System.Drawing.Point(470, 292);
			butCancelFinish.Name = "butCancelFinish";
			butCancelFinish.RightToLeft = System.Windows.Forms.RightToLeft.No;
			butCancelFinish.Size = new System.Drawing.Size(73, 23);
			butCancelFinish.TabIndex = 7;
			butCancelFinish.Tag = "104";
			butCancelFinish.Text = "&Cancel";
			// 
			// butNext
			// 
			butNext.BackColor = System.Drawing.SystemColors.Control;
			butNext.Cursor = System.Windows.Forms.Cursors.Default;
			butNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			butNext.ForeColor = System.Drawing.SystemColors.ControlText;
			butNext.Location = new System.Drawing.Point(382, 292);
			butNext.Name = "butNext";
			butNext.RightToLeft = System.Windows.Forms.RightToLeft.No;
			butNext.Size = new System.Drawing.Size(73, 23);
			butNext.TabIndex = 6;
			butNext.Tag = "103";
			butNext.Text = "&Next >";
			// 
			// butBack
			// 
			butBack.BackColor = System.Drawing.SystemColors.Control;
			butBack.Cursor = System.Windows.Forms.Cursors.Default;
			butBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			butBack.ForeColor = System.Drawing.SystemColors.ControlText;
			butBack.Location = new System.Drawing.Point(304, 292);
			butBack.Name = "butBack";
			butBack.RightToLeft = System.Windows.Forms.RightToLeft.No;
			butBack.Size = new System.Drawing.Size(73, 23);
			butBack.TabIndex = 5;
			butBack.Tag = "102";
			butBack.Text = "< &Back";
			// 
			// pictureBox1
			// 
			pictureBox1.Location = new System.Drawing.Point(0, 0);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new System.Drawing.Size(144, 280);
			pictureBox1.TabIndex = 8;
			pictureBox1.TabStop = false;
			// 
			// grpBar
			// 
			grpBar.Location = new System.Drawing.Point(0, 280);
			grpBar.Name = "grpBar";
			grpBar.Size = new System.Drawing.Size(560, 4);
			grpBar.TabIndex = 9;
			grpBar.TabStop = false;
			// 
			// frmMainBase
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(554, 326);
			Controls.Add(grpBar);
			Controls.Add(pictureBox1);
			Controls.Add(butCancelFinish);
			Controls.Add(butNext);
			Controls.Add(butBack);
			Controls.Add(pnlMain);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmMainBase";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Rep++ Wizard";
			ResumeLayout(false);
		}
		#endregion
	}
}
