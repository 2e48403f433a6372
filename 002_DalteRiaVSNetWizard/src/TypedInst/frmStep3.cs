/*
 * Naming page of the wizard, with its fields and logic from frmStepTypedInstParam. frmMain reads
 * the namespace, class and property prefixes, base classes and generation choice from it, and
 * calls SaveTypedInstParam after generating.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EnvDTE;

namespace DalteRia.VSNetWizard.TypedInst
{
	/// <summary>
	/// Summary description for frmStep3.
	/// </summary>
	internal class frmStep3 : frmStepTypedInstParam
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Main constructor
		/// </summary>
		public frmStep3()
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
		public frmStep3(frmMain frmMain) : base((frmMainBase) frmMain)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The generation choice check box is hidden on this wizard's page.
            chkGenTypedInst.Visible = false;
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
		#endregion
	}
}
