using System.Drawing;
using System.Windows.Forms;

namespace [!output SAFE_NAMESPACE_NAME]
{
	partial class [!output SAFE_CLASS_NAME]
	{
		/// <summary>
		/// The components of the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The designer's part: the controls of the form and their properties.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
	}
}
