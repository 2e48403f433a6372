namespace DalteRia.VSNetWizard.Windows {
	using System.ComponentModel;
	using System.Windows.Forms;
	internal partial class frmTypedInstParam {
		private System.ComponentModel.Container components;
		
		protected override void Dispose(bool disposing) {
			if ((disposing)) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.Name = "pnlStep";
			// 
			// frmStep3
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 302);
			this.Name = "frmStep3";
			this.Text = "frmTypedInstStep3";
			this.ResumeLayout(false);
		}
	}
}
