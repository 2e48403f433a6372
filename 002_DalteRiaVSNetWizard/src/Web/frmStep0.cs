/*
 * Shows the wizard's first page, which holds only a bold welcome title on a white panel; it
 * collects no input and adds no validation of its own.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System; 

namespace DalteRia.VSNetWizard.Web
{
	/// <summary>
	/// Summary description for frmStep0.
	/// </summary>
	internal class frmStep0 : frmStepBase
	{
		private System.Windows.Forms.Label lblTitle;

		private System.ComponentModel.Container components = null;

		#region Constructors and destructor
		//---------------------------------------------------------------------------
		public frmStep0()
		{
			InitializeComponent();
		}
		//---------------------------------------------------------------------------
		public frmStep0(frmMain frmMain) : base(frmMain)
		{
			InitializeComponent();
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
		#region Initialize controls
		//---------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.BackColor = System.Drawing.Color.White;
			this.pnlStep.Controls.Add(this.lblTitle);
			this.pnlStep.Location = new System.Drawing.Point(16, 8);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = System.Drawing.Color.White;
			this.lblTitle.Font = new System.Drawing.Font("Times New Roman", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(24, 40);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(368, 48);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "Welcome to Rep++ Web Application Wizard.";
			// 
			// frmStep0
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 318);
			this.Name = "frmWebStep0";
			this.Text = "frmWebStep0";
			this.pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
