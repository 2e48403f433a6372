/*
 * Wizard step for typed-instance parameters. It fills its controls from the main wizard's current
 * project. After each checkbox or parameter change it enables the main wizard's Next button only
 * while ValidateB returns true.
 */
namespace DalteRia.VSNetWizard.Windows {
	using System;
	using System.Windows.Forms;
	internal partial class frmTypedInstParam : frmStepTypedInstParam {
		private frmMain m_frmWinMain;
		
		public frmTypedInstParam() {
			InitializeComponent();
		}
		
		/// <summary>
		/// The main form is stored before InitParameters runs, because that call reads its
		/// CurrentProject.
		/// </summary>
		public frmTypedInstParam(frmMain frmMain) {
			m_frmWinMain = frmMain;
			InitializeComponent();
			InitParameters(m_frmWinMain.CurrentProject);
		}

		protected override void OnTypedInstChecked(object sender, EventArgs e) {
			base.OnTypedInstChecked(sender, e);
			// m_frmWinMain is null when the form is built with the parameterless constructor; then
			// no Next button is touched.
			if (m_frmWinMain != null) {
				m_frmWinMain.NextButton.Enabled = ValidateB();			
			}
		}

		protected override void OnParamChanged(object sender, EventArgs e) {
			base.OnParamChanged(sender, e);
			if (m_frmWinMain != null) {
				m_frmWinMain.NextButton.Enabled = ValidateB();			
			}
		}
	}
}
