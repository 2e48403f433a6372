/*
 * Last page of the wizard. Three radio buttons choose what happens when a generated file already
 * exists, and frmMain passes ReplaceFileMode to every card and group generation call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.TypedInst
{
	/// <summary>
	/// Summary description for frmStep4.
	/// </summary>
	internal class frmStep4 : frmStepBase
	{
        private System.Windows.Forms.Label lblFinish;
        private System.Windows.Forms.RadioButton radNotReplace;
        private System.Windows.Forms.RadioButton radAsk;
        private System.Windows.Forms.RadioButton radReplace;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Main constructor
		/// </summary>
		public frmStep4()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Main constructor
		/// </summary>
		/// <param name="frmMain">The main form</param>
		public frmStep4(frmMain frmMain) : base((frmMainBase) frmMain)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			}

			base.Dispose(bDisposing);
		}
        /// <summary>
        /// This property provides the replace file mode as chosen in the dialog
        /// </summary>
        public Utility.ReplaceFileModeE ReplaceFileMode
        {
            get
            {
                Utility.ReplaceFileModeE eMode;

                // The radio buttons share one panel, so at most one is checked, and Ask starts
                // checked. The tests run Replace, then Ask; anything else, including nothing
                // checked, gives sdDoNotReplace.
                if (radReplace.Checked == true)
                    eMode = Utility.ReplaceFileModeE.sdReplaceWithoutAsk;
                else
                if (radAsk.Checked == true)
                    eMode = Utility.ReplaceFileModeE.sdAskBeforeReplace;
                else // radNotReplace.Checked == true
                    eMode = Utility.ReplaceFileModeE.sdDoNotReplace;

                return eMode;
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblFinish = new System.Windows.Forms.Label();
            this.radNotReplace = new System.Windows.Forms.RadioButton();
            this.radAsk = new System.Windows.Forms.RadioButton();
            this.radReplace = new System.Windows.Forms.RadioButton();
            this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
            this.pnlStep.BackColor = System.Drawing.SystemColors.Control;
            this.pnlStep.Controls.Add(this.radNotReplace);
            this.pnlStep.Controls.Add(this.radAsk);
            this.pnlStep.Controls.Add(this.radReplace);
            this.pnlStep.Controls.Add(this.lblFinish);
    		this.pnlStep.Name = "pnlStep";
            this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// lblFinish
			// 
			this.lblFinish.Location = new System.Drawing.Point(24, 160);
			this.lblFinish.Name = "lblFinish";
			this.lblFinish.Size = new System.Drawing.Size(320, 24);
            this.lblFinish.TabIndex = 0;
            this.lblFinish.Text = "Press Finish to Generate Typed Instances";
            // 
            // radNotReplace
            // 
            this.radNotReplace.Location = new System.Drawing.Point(24, 64);
            this.radNotReplace.Name = "radNotReplace";
            this.radNotReplace.Size = new System.Drawing.Size(232, 24);
            this.radNotReplace.TabIndex = 6;
            this.radNotReplace.Text = "Don\'t replace existing files";
            // 
            // radAsk
            // 
            this.radAsk.Checked = true;
            this.radAsk.Location = new System.Drawing.Point(24, 16);
            this.radAsk.Name = "radAsk";
            this.radAsk.Size = new System.Drawing.Size(232, 24);
            this.radAsk.TabIndex = 5;
            this.radAsk.TabStop = true;
            this.radAsk.Text = "Ask before replacing an existing file";
            // 
            // radReplace
            // 
            this.radReplace.Location = new System.Drawing.Point(24, 40);
            this.radReplace.Name = "radReplace";
            this.radReplace.Size = new System.Drawing.Size(232, 24);
            this.radReplace.TabIndex = 4;
            this.radReplace.Text = "Replace exisiting files without asking";
			// 
			// frmStep4
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmStep4";
			this.Text = "frmStep4";
            this.pnlStep.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
