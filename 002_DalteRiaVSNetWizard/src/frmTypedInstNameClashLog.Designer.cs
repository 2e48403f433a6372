namespace DalteRia.VSNetWizard {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public partial class frmTypedInstNameClashLog {
		private System.Windows.Forms.TextBox txtLog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butOk;
		private System.ComponentModel.Container components = null;
		
		protected override void Dispose(bool bDisposing) {
			if (bDisposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(bDisposing);
		}
		
		private void InitializeComponent() {
			this.txtLog = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.butOk = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtLog
			// 
			this.txtLog.Location = new System.Drawing.Point(16, 56);
			this.txtLog.Multiline = true;
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtLog.Size = new System.Drawing.Size(424, 232);
			this.txtLog.TabIndex = 0;
			this.txtLog.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(336, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Generating the typed instances classes will cause the foillowing name clashes:";
			// 
			// butOk
			// 
			this.butOk.Location = new System.Drawing.Point(190, 300);
			this.butOk.Name = "butOk";
			this.butOk.TabIndex = 2;
			this.butOk.Text = "Ok";
			this.butOk.Click += new System.EventHandler(this.OnButOkClick);
			// 
			// frmTypedInstNameClashLog
			// 
			this.AcceptButton = this.butOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(454, 334);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtLog);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTypedInstNameClashLog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Typed Instances Name Clash";
			this.ResumeLayout(false);
		}
	}
}
