/*
 * Drives the five-page wizard. It builds every step page up front and swaps them into the main
 * panel as Next and Back move the step counter held in the base form. Before letting the user
 * advance, it checks the connection, the namespace and name clashes. Generate then reads the
 * choices kept on the step pages (connection values from step 1, cards and groups from step 2,
 * naming options from step 3, replace mode from step 4). It writes one generated file per selected
 * card or group into the project, followed by the configuration file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using EnvDTE;

namespace DalteRia.VSNetWizard.TypedInst
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	internal class frmMain : frmMainBase
	{
        /// <summary>
        /// All five pages live as long as the dialog, so values entered on a page survive going
        /// Back and then Next again. They stay null when the parameterless designer constructor is
        /// used.
        /// </summary>
        private frmStep0 m_frmStep0 = null;
        private frmStep1 m_frmStep1 = null;
        private frmStep2 m_frmStep2 = null;
        private frmStep3 m_frmStep3 = null;
        private frmStep4 m_frmStep4 = null;

        /// <summary>
        /// Passed to every card and group generation call; empty when the four-argument constructor
        /// is used.
        /// </summary>
        private string m_strTypedInstSubDir;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		public frmMain(EnvDTE.DTE vsApp, string strPrjName, string strPrjFullName, ProgramLanguageE eLang, string strSubDirectory) :
			base(vsApp, strPrjName, strPrjFullName, eLang, GenerationModeE.sdItem)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Each page gets this form as its owner, which gives it access to the Next button and
            // the connected application.
            m_frmStep0 = new frmStep0(this);
            m_frmStep1 = new frmStep1(this);
            m_frmStep2 = new frmStep2(this);
            m_frmStep3 = new frmStep3(this);
            m_frmStep4 = new frmStep4(this);

            // Only the welcome page is attached here; later pages are attached by SetStepPanelV.
            // Back starts disabled because there is no earlier page.
            m_frmStep0.AttachToMainPanelV();

            butBack.Enabled = false;
            butNext.Enabled = true;

            m_strTypedInstSubDir = strSubDirectory;
		}

		/// <summary>
		/// Passes string.Empty as the subdirectory.
		/// </summary>
		public frmMain(EnvDTE.DTE vsApp, string strPrjName, string strPrjFullName, ProgramLanguageE eLang) :
			this(vsApp, strPrjName, strPrjFullName, eLang, string.Empty)
		{
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if (bDisposing)
			{
				if (components != null)
					components.Dispose();

                // Each page is disposed and then nulled, so a second Dispose call skips it.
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
			}

			base.Dispose(bDisposing);
		}
        /// <summary>
        /// This function handles the Next button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        protected override void OnButNextClick(object sender, EventArgs e)
        {
            // m_iCurStep is the page currently shown. Every case that refuses to advance
            // decrements it first, so the unconditional increment at the end leaves it unchanged.
            // For example, a failed connection at step 1 goes 1 to 0 to 1 and keeps the connection
            // page. There is no case 4 because Next is disabled on the last page.
            switch (m_iCurStep)
            {
                case 0:
                    SetStepPanelV(m_frmStep1, true);
                    break;
                case 1:
                    // System, program, connection and user are upper-cased and the password is
                    // passed as typed; Generate upper-cases the same four values for the
                    // configuration file.
                    if (InitializeDalteRia(m_frmStep1.System.ToUpper(),
                                        m_frmStep1.Program.ToUpper(),
                                        m_frmStep1.Connection.ToUpper(),
                                        m_frmStep1.User.ToUpper(),
                                        m_frmStep1.Password,
                                        (LanguageCode) m_frmStep1.Language) == true)
                    {
                        SetStepPanelV(m_frmStep2, true);
                    }
                    else
                        m_iCurStep--; // Stayed in step1
                    break;
                case 2:
                    SetStepPanelV(m_frmStep3, true);
                    break;

                case 3:
                    // Keeps the user on the naming page when neither the project root namespace
                    // nor a namespace entered on step 3 is available.
                    if (Utility.GetProjectRootNamespace(m_vsApp, m_strPrjName) == string.Empty && m_frmStep3.Namespace == string.Empty)
                    {
                        MessageBox.Show("The project does not have a root or a default namespace and no namespace is specified for the typed instances. " +  
                                        "\r\nPlease specify a namespace for the typed instances.", 
                                        "Rep++ Typed Instances Wizard",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_iCurStep--; // Stayed in step3
                        break;
                    }
                    
                    // Checks the selected cards and groups against the application using the
                    // chosen base classes and prefixes. The last argument is true only when web
                    // service adapters are generated as well.
                    if (!Utility.CheckForTypedInstNameClash(m_app, 
                                                            m_frmStep2.SelectedCards,
                                                            m_frmStep2.SelectedGroups,
                                                            m_frmStep3.CardInstanceBaseClass,
                                                            m_frmStep3.GroupInstanceBaseClass,
                                                            m_frmStep3.CardInstanceClassPrefix,
                                                            m_frmStep3.GroupInstanceClassPrefix,
                                                            m_frmStep3.GroupInstancePropertyPrefix,
                                                            m_frmStep3.FieldPropertyPrefix,
                                                            m_frmStep3.GenTypedInstance == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter))
                    {
                        m_iCurStep--;  // Stayed in step3
                        break;
                    }
                    else
                    {
                        // The last page disables Next and relabels the right button Finish.
                        // OnButCancelFinishClick tests this exact text, and OnButBackClick
                        // restores Cancel.
                        SetStepPanelV(m_frmStep4, true);
                        butNext.Enabled = false;
                        butCancelFinish.Text = "&Finish";
                    }
                    break;
            }

            m_iCurStep++;
        }
        /// <summary>
        /// This function handles the Back button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        protected override void OnButBackClick(object sender, EventArgs e)
        {
            // Each case shows the previous page, and the final decrement moves the counter back.
            // Returning to step 0 disables Back; leaving step 4 restores the Cancel label, so the
            // button cancels again.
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
                    butCancelFinish.Text = "&Cancel";
                    break;
            }

            m_iCurStep--;
        }
        /// <summary>
        /// This function generates the typed instances for the user selected editors and updates the 
        /// configuration file as necessary.
        /// </summary>
        public override void Generate()
        {
            // Chosen by language below and shared by every card and group generation call.
            DalteRia.Toolkit.TypedInstanceGenBase oGen = null;

            bool bGenWSAdapter;
            bool bAsmModule;

            EnvDTE.Project            oPrj;
            
            string strNamespace;
            string strRootNamespace;

            oPrj          = Utility.GetProject(m_vsApp, m_strPrjName);

            // Always false here; only the card generation call receives it.
            bAsmModule = false;
            bGenWSAdapter = (m_frmStep3.GenTypedInstance == Utility.GenTypedInstTypeE.TypedInstAndWSAdapter);

            strNamespace  = m_frmStep3.Namespace;
            strRootNamespace = string.Empty;

            // An entered namespace is used as is. Otherwise a Visual Basic project puts its root
            // namespace into strRootNamespace and leaves strNamespace empty, while other languages
            // use it as strNamespace. If both are still empty, the project name becomes the
            // namespace. Example: a C# project with root namespace Billing.Core and nothing
            // entered gives strNamespace Billing.Core and an empty strRootNamespace.
            if (strNamespace == string.Empty)
            {
                if (ProgramLanguage == ProgramLanguageE.sdVisualBasic)
                    strRootNamespace = Utility.GetProjectRootNamespace(m_vsApp, m_strPrjName);
                else
                    strNamespace = Utility.GetProjectRootNamespace(m_vsApp, m_strPrjName);

                if (strNamespace == string.Empty && strRootNamespace == string.Empty)
                    strNamespace = m_strPrjName;
            }

            // Adds the DalteRia.AssemblyIncludeTypes attribute with the language's file extension and
            // picks the matching generator. For any other language value, no attribute is added
            // and oGen stays null.
            switch (m_eLang)
            {
                case ProgramLanguageE.sdCSharp:
                    Utility.AddAssemblyAttribute(oPrj, "DalteRia.AssemblyIncludeTypes", ".cs");
                    oGen = new Toolkit.TypedInstanceGenForCS();
                    break;

                case ProgramLanguageE.sdVisualBasic:
                    Utility.AddAssemblyAttribute(oPrj, "DalteRia.AssemblyIncludeTypes", ".vb");
                    oGen = new Toolkit.TypedInstanceGenForVB();
                    break;
            }

            // Generate code for cards selected by the user
            foreach (string strCard in m_frmStep2.SelectedCards)
            {
                // Card names from step 2 are looked up in the application by name. Each card gets
                // both base classes, all prefixes and the replace mode chosen on step 4.
                Utility.GenCardTypedInstance(oPrj,
                    m_frmStep3.CardInstanceClassPrefix, m_frmStep3.GroupInstanceClassPrefix,
                                m_frmStep3.GroupInstancePropertyPrefix, m_frmStep3.FieldPropertyPrefix,
                                strNamespace, strRootNamespace,
                                m_frmStep3.CardInstanceBaseClass, m_frmStep3.GroupInstanceBaseClass,
                                oGen, 
                                bGenWSAdapter, m_app.Cards[(string)strCard], m_frmStep4.ReplaceFileMode,
                                m_strTypedInstSubDir, bAsmModule);
            }

            // Generate code for groups selected by the user
            foreach (string strEditor in m_frmStep2.SelectedGroups)
            {
                // Groups take no card base class and no module flag. Groups auto-marked by a
                // checked card are included, because CheckedItems also lists indeterminate items.
                Utility.GenGroupTypedInstance(oPrj,
                    m_frmStep3.CardInstanceClassPrefix, m_frmStep3.GroupInstanceClassPrefix,
                                m_frmStep3.GroupInstancePropertyPrefix, m_frmStep3.FieldPropertyPrefix,
                                strNamespace, strRootNamespace,
                                m_frmStep3.GroupInstanceBaseClass,
                                oGen, 
                                bGenWSAdapter, m_app.Groups[(string)strEditor], m_frmStep4.ReplaceFileMode,
                                m_strTypedInstSubDir);
            }

            // Update the typed instance configuration file
            Utility.GenTypedInstanceConfigFile(oPrj,
                                m_frmStep1.System.ToUpper(),
                                m_frmStep1.Program.ToUpper(),
                                m_frmStep1.Connection.ToUpper(),
                                m_frmStep1.User.ToUpper(),
                                (LanguageCode) m_frmStep1.Language,
                                m_frmStep3.CardInstanceClassPrefix, m_frmStep3.GroupInstanceClassPrefix,
                                m_frmStep3.GroupInstancePropertyPrefix, m_frmStep3.FieldPropertyPrefix,
                                strNamespace, strRootNamespace,
                                m_frmStep3.CardInstanceBaseClass, m_frmStep3.GroupInstanceBaseClass,
                                bGenWSAdapter);

            // Save wizard parameters in environment
            m_frmStep3.SaveTypedInstParam();
        }
        /// <summary>
        /// This function handles the Finish button click event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        protected override void OnButCancelFinishClick(object sender, System.EventArgs e)
        {
            // Finish and Cancel share one button and are told apart by its text. The finally block
            // closes the form in every case, even after an exception is shown.
            try
            {
                if (butCancelFinish.Text == "&Finish")
                {
                    DialogResult = DialogResult.OK;
                }
                else // Cancel
                {
                    this.DialogResult = DialogResult.Cancel;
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


        #region --- Designer generated code ---

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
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

            #region --- Main form ---
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(554, 326);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmMain";
			this.Text = "Rep++ Typed Instance Wizard";
			#endregion
            this.ResumeLayout(false);
		}
		#endregion
	}
}
