/*
 * Drives a six-step wizard form. It builds every step form up front, shows one at a time inside
 * the base form's panel, and moves between them by m_iCurStep through the Next and Back handlers.
 * Step 2 is gated: the repository connection must initialize and the configured HTML template
 * folder must match the local web root, otherwise the step index is held back. Leaving step 4
 * turns the cancel button into Finish. The Finish click builds a C# or Visual Basic generator from
 * the step forms' values, runs the chosen generation mode, saves template folders and optional
 * typed-instance settings, and always closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EnvDTE;

namespace DalteRia.VSNetWizard.Web
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	internal class frmMain : frmMainBase
	{
		/// <summary>
		/// Step forms, one per wizard page, owned by this form and disposed in Dispose; the Next
		/// and Back switches pick them by m_iCurStep.
		/// </summary>
		private frmStep0 m_frmStep0;
		private frmStep1 m_frmStep1;
		private frmStep2 m_frmStep2;
		private frmStep3 m_frmStep3;
		private frmStep4 m_frmStep4;
		private frmStep5 m_frmStep5;

		private System.ComponentModel.Container components = null;

		#region Constructors and Destructor
		//---------------------------------------------------------------------------
		public frmMain()
		{
			// Builds the controls only; the step forms stay null, which Dispose tolerates.
			InitializeComponent();
		}
		//---------------------------------------------------------------------------
		public frmMain(EnvDTE.DTE vsApp, string strPrjName, string strPrjFullName, 
			ProgramLanguageE eLang, GenerationModeE eMode) 
			: base(vsApp, strPrjName, strPrjFullName, eLang, eMode)
		{
			InitializeComponent();

			// All steps exist before any is shown, so their values can be read at Finish even if a
			// page was never revisited; frmStep1 loads its saved folders during its own
			// construction.
			m_frmStep0 = new frmStep0(this);
			m_frmStep1 = new frmStep1(this);
			m_frmStep2 = new frmStep2(this);
			m_frmStep3 = new frmStep3(this);
			m_frmStep4 = new frmStep4(this);
			m_frmStep5 = new frmStep5(this);

			// Starts on step 0, so Back has nothing to return to.
			butBack.Enabled = false;
			butNext.Enabled = true;

			m_frmStep0.AttachToMainPanelV();
		}
		//---------------------------------------------------------------------------
		protected override void Dispose( bool bDisposing )
		{
			if( bDisposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Step forms are not in components, so each is disposed here and cleared, so a
				// second Dispose call skips it.
				if (m_frmStep0 != null)
				{
					m_frmStep0.Dispose();
					m_frmStep0 = null;
				}

				if (m_frmStep1 != null)
				{
					m_frmStep1.Dispose();
					m_frmStep1 = null;
				}

				if (m_frmStep2 != null)
				{
					m_frmStep2.Dispose();
					m_frmStep2 = null;
				}

				if (m_frmStep3 != null)
				{
					m_frmStep3.Dispose();
					m_frmStep3 = null;
				}

				if (m_frmStep4 != null)
				{
					m_frmStep4.Dispose();
					m_frmStep4 = null;
				}

				if (m_frmStep5 != null)
				{
					m_frmStep5.Dispose();
					m_frmStep5 = null;
				}
			}
			base.Dispose(bDisposing);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Full path of the meta template file chosen on step 1.
		/// </summary>
		public string HTMLMetaTemplateFile
		{
            get{return m_frmStep1.HTMLMetaTemplateFile;}
		}
		//---------------------------------------------------------------------------
		public GenerationModeE GenerationMode
		{
			get{return m_frmStep3.GenerationMode;}
		}
		#endregion
		#region Private Functions
		//---------------------------------------------------------------------------
		private bool IsHTMLDirEqualsLocalhostb()
		{
			bool bRes = false;
			string strDalteRiaDir;
			string strHTMLRoot = string.Empty;
			// GetDirectoryName drops the trailing backslash, e.g. C:\Inetpub\wwwroot\ becomes
			// C:\Inetpub\wwwroot, so it can match the registry value as stored.
			strDalteRiaDir = m_app.Tool.GetDir(DirType.sdTemplateHTMLDir);	// Returns path ending with \
			strDalteRiaDir = System.IO.Path.GetDirectoryName(strDalteRiaDir);
			// PathWWWRoot under this key holds the local web server's root folder; if the key is
			// absent the root stays empty and the check fails for any non-empty folder.
			Microsoft.Win32.RegistryKey key = 
				Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp");
			if (key != null)
			{
				strHTMLRoot = key.GetValue("PathWWWRoot", "").ToString();
				key.Close();
			}
			// Case is ignored through ToLower; any other difference in spelling, such as a
			// trailing backslash in the registry value, makes the paths unequal.
			bRes = strDalteRiaDir.ToLower().Equals(strHTMLRoot.ToLower());
			return bRes;
		}
		//---------------------------------------------------------------------------
		private void SetProjectNamev()
		{
			// Looks up the card chosen on step 3. The project name becomes its module's name, and
			// the full name becomes a localhost web path made of the module's system followed by
			// the module name; both are later passed by ref to GenerateApplicationV.
			Card card = m_app.Cards[m_frmStep3.CardName];
			Module module = card.Module;
			m_strPrjName = module.Name;
			m_strPrjFullName = "http://localhost/" + module.System + "/" + module.Name;
		}
		#endregion
		#region Buttons events
		//---------------------------------------------------------------------------
		protected override void OnButNextClick(object sender, System.EventArgs e)
		{
			// Each case shows the page after m_iCurStep, and the shared increment at the end
			// records the move; a failed case decrements first so the net change is zero.
			switch (m_iCurStep) 
			{
				case 0:
					SetStepPanelV(m_frmStep1, true);
					break;
				case 1:
					SetStepPanelV(m_frmStep2, true);
					break;
				case 2:
					// Identity fields are upper-cased before connecting, but the password is not,
					// and the same upper-cased values go into the typed-instance config at Finish.
					// The checked-list index is cast straight to LanguageCode, so the list order
					// in frmStep2 decides the code.
					if (InitializeDalteRia(m_frmStep2.System.ToUpper(),
						m_frmStep2.Program.ToUpper(), m_frmStep2.Connection.ToUpper(),
						m_frmStep2.User.ToUpper(), m_frmStep2.Password,
						(LanguageCode)m_frmStep2.ConnectionLanguage))
					{
						// check HTML folder
						if (IsHTMLDirEqualsLocalhostb())
						{
							SetStepPanelV(m_frmStep3, true);
						}
						else
						{
							MessageBox.Show("Rep++ html directory should be equal to http local host directory. Please set\r\n " +
								"the rep++ html directory before launching rep++ web application wizard.",
								"Rep++ Web Application Wizard", 
								MessageBoxButtons.OK, MessageBoxIcon.Stop);
							// Example: at step 2 a folder mismatch makes m_iCurStep 1, then the
							// final increment brings it back to 2, so the user stays on the
							// connection page.
							m_iCurStep--;
						}
					}
					else
					{
						m_iCurStep--;
					}
					break;
				case 3:
					SetStepPanelV(m_frmStep4, true);
					break;
				case 4:
					SetStepPanelV(m_frmStep5, true);
					// Last page: Next is disabled, and the caption change is what tells
					// OnButCancelFinishClick to generate rather than just close.
					butNext.Enabled = false;
					butCancelFinish.Text = "&Finish";
					if (GenerationMode == GenerationModeE.sdApplication)
					{
						// Project name and path are recomputed only in application mode; the item
						// modes keep the names given to the constructor.
						SetProjectNamev();
					}
					break;
			}
			m_iCurStep++;
		}
		//---------------------------------------------------------------------------
		protected override void OnButBackClick(object sender, System.EventArgs e)
		{
			// Mirrors OnButNextClick: shows the previous page, then decrements. Leaving step 5
			// restores the Cancel caption, so closing no longer generates.
			switch (m_iCurStep) 
			{
				case 1:
					SetStepPanelV(m_frmStep0, false);
					butBack.Enabled = false;
					break;
				case 2:
					SetStepPanelV(m_frmStep1, false);
					break;
				case 3:
					SetStepPanelV(m_frmStep2, false);
					break;
				case 4:
					SetStepPanelV(m_frmStep3, false);
					break;
				case 5:
					SetStepPanelV(m_frmStep4, false);
					butCancelFinish.Text = "&Cancel";
					break;
			}
			m_iCurStep--;
		}
		//---------------------------------------------------------------------------
		protected override void OnButCancelFinishClick(object sender, System.EventArgs e)
		{
			GeneratorBase oGeneratorBase = null;
			try
			{
				// Generation depends on the button caption, so a click while it reads Cancel only
				// reaches the finally block and closes.
				if (butCancelFinish.Text == "&Finish")
				{
					// Create typed instances generation parameters
					Utility.GenTypedInstParam oGenParam = new Utility.GenTypedInstParam(
						m_frmStep4.GenTypedInstance,
						m_frmStep4.Namespace,
						string.Empty,	// assembly name not used here
						m_frmStep4.CardInstanceBaseClass,
						m_frmStep4.GroupInstanceBaseClass,
						m_frmStep4.CardInstanceClassPrefix,
						m_frmStep4.GroupInstanceClassPrefix,
						m_frmStep4.GroupInstancePropertyPrefix,
						m_frmStep4.FieldPropertyPrefix);

					// A language other than C# or Visual Basic leaves the generator null, so
					// nothing is generated and the form still closes.
					switch (m_eLang)
					{
						case ProgramLanguageE.sdCSharp: 
							oGeneratorBase = new GeneratorForCS (m_vsApp,
								m_app, m_frmStep1.HTMLTemplateFolder,
								m_frmStep1.HTMLMetaTemplateFile,
								m_frmStep2.SelectedLanguages, oGenParam);
							break;
						case ProgramLanguageE.sdVisualBasic: 
							oGeneratorBase = new GeneratorForVB (m_vsApp,
								m_app, m_frmStep1.HTMLTemplateFolder,
								m_frmStep1.HTMLMetaTemplateFile,
								m_frmStep2.SelectedLanguages, oGenParam);
							break;
					}

					// Template folders are saved only after the mode's generation call returns; an
					// exception from it skips both the saving and the typed-instance file.
					if (oGeneratorBase != null)
					{
						switch (GenerationMode) 
						{
							case GenerationModeE.sdApplication:
								oGeneratorBase.GenerateApplicationV(ref m_strPrjName, ref m_strPrjFullName,
									m_frmStep3.CardName, m_frmStep3.SBCardName);
								break;
							case GenerationModeE.sdItemCard:
								oGeneratorBase.GenerateCardItemV(m_strPrjName,
									m_frmStep3.CardName, m_frmStep3.SBCardName);
								break;
							case GenerationModeE.sdItemGroup:
								oGeneratorBase.GenerateGroupItemV(m_strPrjName, m_frmStep3.GroupName);
								break;
						}
						// si generation ok, enregistrer les repertoires templates
						m_frmStep1.SaveTempFolderV();

						// Generate typed instance config file if needed
						if (m_frmStep4.GenTypedInstance != Utility.GenTypedInstTypeE.None)
						{
							// Written only when typed instances were requested; the last argument
							// is true only for the option that adds the web service adapter, and
							// the step 4 settings are stored afterwards.
							Utility.GenTypedInstanceConfigFile(
								Utility.GetProject(m_vsApp, m_strPrjName),
								m_frmStep2.System.ToUpper(),
								m_frmStep2.Program.ToUpper(),
								m_frmStep2.Connection.ToUpper(),
								m_frmStep2.User.ToUpper(),
								(LanguageCode)m_frmStep2.ConnectionLanguage,
								oGenParam.m_strCardInstClassPrefix,
								oGenParam.m_strGroupInstClassPrefix,
								oGenParam.m_strGroupInstPropPrefix,
								oGenParam.m_strFieldPropPrefix,
								oGenParam.m_strNamespace,
								oGenParam.m_strRootNamespace,
								m_frmStep4.CardInstanceBaseClass,
								m_frmStep4.GroupInstanceBaseClass,
								(m_frmStep4.GenTypedInstance == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter));

							// Save typed instance parameters into registry
							m_frmStep4.SaveTypedInstParam();
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// The error text is shown, then the finally block closes the wizard anyway, so a
				// failed run cannot be retried from this form.
				MessageBox.Show(ex.ToString());
			}
			finally
			{
				// fermer le wizard dans tous les cas
				this.Close();
			}
		}
		#endregion
		#region Initialize controls
		//---------------------------------------------------------------------------
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Name = "pnlMain";
			// 
			// butCancelFinish
			// 
			this.butCancelFinish.Name = "butCancelFinish";
			// 
			// butNext
			// 
			this.butNext.Name = "butNext";
			// 
			// butBack
			// 
			this.butBack.Name = "butBack";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Name = "pictureBox1";
			// 
			// grpBar
			// 
			this.grpBar.Name = "grpBar";
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(554, 326);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmMain";
			this.Text = "Rep++ Web Application Wizard";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
