/*
 * The final wizard step. It places one label on the panel supplied by the base step, telling the
 * user to press Finish to generate the web forms.
 */
namespace DalteRia.VSNetWizard.Web
{
    using System.Windows.Forms;
	/// <summary>
	/// Summary description for frmStep5.
	/// </summary>
	internal class frmStep5 : frmStepBase
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private Label lblFinish;
		private System.ComponentModel.Container components;

        public frmStep5()
			: base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor links the step to the owning main form through the base class.
        /// </summary>
        public frmStep5(frmMain frmMain)
            : base(frmMain)
        {
            InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			if(bDisposing)
			{
				// The shown designer code never assigns components, so it is checked for null
				// before disposal.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal runs whether or not anything was released above.
			base.Dispose(bDisposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblFinish = new System.Windows.Forms.Label();
            this.pnlStep.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStep
            // 
            this.pnlStep.BackColor = System.Drawing.SystemColors.Control;
            this.pnlStep.Controls.Add(this.lblFinish);
            this.pnlStep.Name = "pnlStep";
            this.pnlStep.Size = new System.Drawing.Size(416, 280);
            // 
            // lblFinish
            // 
            this.lblFinish.Location = new System.Drawing.Point(16, 64);
            this.lblFinish.Name = "lblFinish";
            this.lblFinish.Size = new System.Drawing.Size(320, 24);
            this.lblFinish.TabIndex = 0;
            this.lblFinish.Text = "Press Finish to Generate Web Forms";
            // 
            // frmStep5
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(448, 302);
            this.Name = "frmStep4";
            this.Text = "frmWebStep4";
            this.pnlStep.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
