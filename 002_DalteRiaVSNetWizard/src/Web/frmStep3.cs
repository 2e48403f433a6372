/*
 * Reuses the generation-mode page of frmStepModeSelect and only relabels its three options for web
 * output: an application, card forms or a group form. frmMain reads the chosen mode and the card,
 * search card and group names from it.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.VSNetWizard.Web
{
	/// <summary>
	/// Summary description for frmStep3.
	/// </summary>
	internal class frmStep3 : frmStepModeSelect
	{
		private System.ComponentModel.Container components = null;

		#region Constructors and destructor
		//---------------------------------------------------------------------------
		public frmStep3()
		{
			InitializeComponent();
		}
		//---------------------------------------------------------------------------
		public frmStep3(frmMainBase frmMain) : base(frmMain)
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
			this.radApplication.Text = "Web Application";
			this.radCard.Text = "HTML Card Forms";
			this.radGroup.Text = "HTML Group Form";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(448, 302);
			this.Name = "frmWebStep3";
			this.Text = "frmWebStep3";
			this.pnlStep.ResumeLayout(false);
			this.grpGenType.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
