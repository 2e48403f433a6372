/*
 * A wizard step that adds nothing to the typed-instance parameter step it inherits. Both
 * constructors run the designer layout after the base constructor has built the shared step panel.
 */
namespace DalteRia.VSNetWizard.Web
{
	/// <summary>
	/// Summary description for frmStep4.
	/// </summary>
	internal class frmStep4 : frmStepTypedInstParam
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

        public frmStep4() 
			: base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor passes the owning main form to the base step.
        /// </summary>
        public frmStep4(frmMainBase frmMain)
            : base (frmMain)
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
				// The shown designer code never assigns components, so this null check keeps
				// disposal from failing.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base step is disposed on both paths, including when bDisposing is false.
			base.Dispose(bDisposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {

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
