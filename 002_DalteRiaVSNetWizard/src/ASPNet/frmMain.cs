/*
 * The ASP.NET wizard: connection, template description, what to generate, typed instances, replace
 * mode; Finish runs the ASP.NET generator of the project's language on the chosen template
 * description.
 */
namespace DalteRia.VSNetWizard.ASPNet
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// A five-step wizard: m_iCurStep runs from 0 to 4, and the Next and Back handlers change the
	/// shown panel and the counter together.
	/// </summary>
	internal class frmMain : frmMainBase
	{
		/// <summary>
		/// Steps 0 to 3 are given this form as owner; step 4 is made without one, so
		/// ShowReplaceStep shows it instead of SetStepPanelV.
		/// </summary>
		frmStepRepConnect m_frmStep0;
		frmStepTemplate m_frmStep1;
		frmStepModeSelect m_frmStep2;
		frmStepTypedInstParam m_frmStep3;
		TypedInst.frmStep4 m_frmStep4;

		public frmMain(EnvDTE.DTE vsApp, string strPrjName, string strPrjFullName, ProgramLanguageE eLang, GenerationModeE eMode) :
			base(vsApp, strPrjName, strPrjFullName, eLang, eMode)
		{
			Text = "Rep++ ASP.NET Wizard";
			m_frmStep0 = new frmStepRepConnect(this);
			m_frmStep1 = new frmStepTemplate(this);
			m_frmStep2 = new frmStepModeSelect(this);
			m_frmStep3 = new frmStepTypedInstParam(this);
			m_frmStep4 = new TypedInst.frmStep4();
			// Starts on step 0; Back stays disabled because there is no earlier step.
			SetStepPanelV(m_frmStep0, true);
			butBack.Enabled = false;
		}

		/// <summary>
		/// The step objects are not among this form's controls (only their panels are shown), so
		/// they are disposed here.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				m_frmStep0.Dispose();
				m_frmStep1.Dispose();
				m_frmStep2.Dispose();
				m_frmStep3.Dispose();
				m_frmStep4.Dispose();
			}
			base.Dispose(bDisposing);
		}

		/// <summary>The replace-mode page, whose step has no owner of its own.</summary>
		void ShowReplaceStep()
		{
			// Clearing first leaves only the last step's panel in pnlMain.
			pnlMain.Controls.Clear();
			pnlMain.Controls.Add(m_frmStep4.StepPanel);
			m_frmStep4.StepPanel.Dock = DockStyle.Fill;
			// Next is disabled on the last step, and the Cancel button becomes Finish, the text
			// that OnButCancelFinishClick tests.
			butNext.Enabled = false;
			butCancelFinish.Text = "&Finish";
		}

		/// <summary>
		/// A failed check returns before the increment, so the step stays; with a missing template
		/// at step 1, m_iCurStep remains 1. There is no case 4, where Next is disabled.
		/// </summary>
		protected override void OnButNextClick(object sender, EventArgs e)
		{
			switch (m_iCurStep)
			{
				case 0:
					// Names are upper-cased; the password is passed as typed.
					if (!InitializeDalteRia(m_frmStep0.System.ToUpper(), m_frmStep0.Program.ToUpper(), m_frmStep0.Connection.ToUpper(),
						m_frmStep0.User.ToUpper(), m_frmStep0.Password, (LanguageCode)m_frmStep0.Language))
						return;
					SetStepPanelV(m_frmStep1, true);
					break;
				case 1:
					// The template step's own check only rejects an empty path; existence is
					// checked here.
					if (!File.Exists(m_frmStep1.TemplateFile))
					{
						MessageBox.Show("The template description file " + m_frmStep1.TemplateFile + " does not exist.", Text,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					SetStepPanelV(m_frmStep2, true);
					break;
				case 2:
					SetStepPanelV(m_frmStep3, true);
					break;
				case 3:
					ShowReplaceStep();
					break;
			}
			m_iCurStep++;
		}

		protected override void OnButBackClick(object sender, EventArgs e)
		{
			switch (m_iCurStep)
			{
				case 1: SetStepPanelV(m_frmStep0, false); butBack.Enabled = false; break;
				case 2: SetStepPanelV(m_frmStep1, false); break;
				case 3: SetStepPanelV(m_frmStep2, false); break;
				// From the last step, the button's text goes back to Cancel so pressing it closes
				// without generating.
				case 4: SetStepPanelV(m_frmStep3, false); butCancelFinish.Text = "&Cancel"; break;
			}
			m_iCurStep--;
		}

		/// <summary>Finish generates; Cancel only closes.</summary>
		protected override void OnButCancelFinishClick(object sender, EventArgs e)
		{
			// Close runs in finally, so the wizard closes after a generation, after the exception
			// is shown, or on Cancel.
			try
			{
				if (butCancelFinish.Text == "&Finish")
				{
					DialogResult = DialogResult.OK;
					Generate();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				Close();
			}
		}

		public override void Generate()
		{
			// Step 3's typed-instance options, with an empty string as the third argument, go to
			// whichever generator the project's language picks.
			Utility.GenTypedInstParam param = new Utility.GenTypedInstParam(m_frmStep3.GenTypedInstance, m_frmStep3.Namespace, string.Empty,
				m_frmStep3.CardInstanceBaseClass, m_frmStep3.GroupInstanceBaseClass, m_frmStep3.CardInstanceClassPrefix,
				m_frmStep3.GroupInstanceClassPrefix, m_frmStep3.GroupInstancePropertyPrefix, m_frmStep3.FieldPropertyPrefix);
			GeneratorBase generator = m_eLang == ProgramLanguageE.sdVisualBasic
				? (GeneratorBase)new GeneratorForVB(m_vsApp, m_app, param, m_frmStep1.TemplateFile, m_frmStep4.ReplaceFileMode)
				: new GeneratorForCS(m_vsApp, m_app, param, m_frmStep1.TemplateFile, m_frmStep4.ReplaceFileMode);
			// A mode other than these three generates nothing.
			switch (m_frmStep2.GenerationMode)
			{
				case GenerationModeE.sdApplication:
					// The project name and directory go by ref, so the generator can change them.
					generator.GenerateApplication(ref m_strPrjName, ref m_strPrjFullName, m_frmStep2.CardName, m_frmStep2.SBCardName);
					break;
				case GenerationModeE.sdItemCard:
					generator.GenerateCardItem(m_strPrjName, m_frmStep2.CardName, m_frmStep2.SBCardName);
					break;
				case GenerationModeE.sdItemGroup:
					generator.GenerateGroupItem(m_strPrjName, m_frmStep2.GroupName);
					break;
			}
		}
	}

	/// <summary>The template description file, by default the installation's CardEditor.xml of the language.</summary>
	internal class frmStepTemplate : frmStepBase
	{
		private System.Windows.Forms.Label lblTemplate;
		private System.Windows.Forms.TextBox txtTemplate;

		public frmStepTemplate(frmMainBase frmMain) : base(frmMain)
		{
			InitializeComponent();
			// For a C# project, the default is the installation directory joined with
			// ASPNetTemplates\CSharp\CardEditor.xml.
			txtTemplate.Text = Path.Combine(Utility.GetDalteRiaDir(), @"ASPNetTemplates\"
				+ (frmMain.ProgramLanguage == ProgramLanguageE.sdVisualBasic ? "VisualBasic" : "CSharp") + @"\CardEditor.xml");
			// The handler is attached after the default text is set, so that assignment does not
			// touch the Next button.
			txtTemplate.TextChanged += new System.EventHandler(this.OnTemplateChanged);
		}

		/// <summary>
		/// Trimmed, so a path of spaces counts as empty for ValidateB.
		/// </summary>
		public string TemplateFile { get { return txtTemplate.Text.Trim(); } }

		public override bool ValidateB() { return TemplateFile != string.Empty; }

		private void OnTemplateChanged(object sender, System.EventArgs e)
		{
			m_frmMain.NextButton.Enabled = ValidateB();
		}

		private void InitializeComponent()
		{
			this.lblTemplate = new System.Windows.Forms.Label();
			this.txtTemplate = new System.Windows.Forms.TextBox();
			this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			//
			// lblTemplate
			//
			this.lblTemplate.Location = new System.Drawing.Point(16, 16);
			this.lblTemplate.Name = "lblTemplate";
			this.lblTemplate.Size = new System.Drawing.Size(380, 23);
			this.lblTemplate.Text = "Template description file";
			//
			// txtTemplate
			//
			this.txtTemplate.Location = new System.Drawing.Point(16, 40);
			this.txtTemplate.Name = "txtTemplate";
			this.txtTemplate.Size = new System.Drawing.Size(380, 20);
			//
			// pnlStep
			//
			this.pnlStep.Controls.Add(this.lblTemplate);
			this.pnlStep.Controls.Add(this.txtTemplate);
			this.pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
