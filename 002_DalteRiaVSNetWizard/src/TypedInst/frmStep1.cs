/*
 * Connection page of the wizard, with all its fields and logic from frmStepRepConnect. frmMain
 * reads its System, Program, Connection, User, Password and Language values to connect at step 1
 * and again to write the configuration file.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.TypedInst
{
	/// <summary>
	/// Summary description for frmStep1.
	/// </summary>
	internal class frmStep1 : frmStepRepConnect
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Main constructor
		/// </summary>
		public frmStep1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Takes the base wizard type, unlike the other pages, and passes it to the connection
		/// base.
		/// </summary>
		public frmStep1(frmMainBase frmMain) : base(frmMain)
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
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmStep1";
			this.Text = "frmStep1";
            pnlStep.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
