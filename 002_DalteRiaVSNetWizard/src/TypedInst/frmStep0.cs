/*
 * Welcome page of the wizard. It places one bold title on a white step panel and keeps no state,
 * so frmMain shows it first and moves straight on to step 1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.TypedInst
{
	/// <summary>
	/// Summary description for frmStep0.
	/// </summary>
	internal class frmStep0 : frmStepBase
	{
        private System.Windows.Forms.Label lblTitle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Main constructor
		/// </summary>
		public frmStep0()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Hands the owning wizard to the base page; frmMain uses this constructor.
		/// </summary>
		public frmStep0(frmMain frmMain) : base((frmMainBase) frmMain)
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblTitle = new System.Windows.Forms.Label();
            pnlStep.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlStep
			// 
			this.pnlStep.BackColor = Color.White;
            this.pnlStep.Controls.Add(this.lblTitle);
            this.pnlStep.Location = new System.Drawing.Point(16, 8);
			this.pnlStep.Name = "pnlStep";
			this.pnlStep.Size = new System.Drawing.Size(416, 280);
			// 
			// lblTitle
			// 
			this.lblTitle.BackColor = Color.White;
			this.lblTitle.Font = new System.Drawing.Font("Times New Roman", 12.75F, 
				System.Drawing.FontStyle.Bold, 
				System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(24, 40);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(368, 48);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "Welcome to Rep++ Typed Instance Wizard.";
			//
			// frmStep0
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 318);
			this.Name = "frmStep0";
			this.Text = "frmStep0";
            pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
