/*
 * Dialog that preselects field display options from a positional parameter array; OK and Cancel
 * close it with their dialog results.
 */
namespace DalteRia.VSNetWizard.Windows {
	using System.Windows.Forms;
	
	internal partial class frmFieldConfig {
		
		public frmFieldConfig() {
			InitializeComponent();
		}
			
		/// <summary>
		/// arrParam needs at least ten items: a HorizontalAlignment at index 7, a ComboBoxStyle at
		/// 6, and bools at 8 and 9. Any alignment other than Left or Center selects Right, and any
		/// style other than Simple or DropDown selects the list option.
		/// </summary>
		public frmFieldConfig(object[] arrParam) {
			InitializeComponent();

			if ((HorizontalAlignment)arrParam[7] == HorizontalAlignment.Left) {
				this.optLeft.Checked = true;
			} else if ((HorizontalAlignment)arrParam[7] == HorizontalAlignment.Center) {
				this.optCenter.Checked = true;
			} else {
				this.optRight.Checked = true;
			}

			if ((ComboBoxStyle)arrParam[6] == ComboBoxStyle.Simple) {
				optSimple.Checked = true;
			} else if ((ComboBoxStyle)arrParam[6] == ComboBoxStyle.DropDown) {
				optDropDown.Checked = true;
			} else {
				optList.Checked = true;
			}

			// A false value leaves the designer default in that group checked, As in repository
			// here and No below. A true value unchecks it, because the buttons share a group box.
			optEdit.Checked = (bool)arrParam[8];
            
			optTextOnLeft.Checked= (bool)arrParam[9];
			
		}
	}
}
