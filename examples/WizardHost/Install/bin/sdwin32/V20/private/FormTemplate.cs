using System;
using System.Windows.Forms;

namespace [!output SAFE_NAMESPACE_NAME]
{
	/// <summary>
	/// The form [!output SAFE_CLASS_NAME].
	/// </summary>
	public partial class [!output SAFE_CLASS_NAME] : System.Windows.Forms.Form
	{
		//******************************************************************
		//
		/// <summary>
		/// ctor: creates the form.
		/// </summary>
		//
		//******************************************************************
		public [!output SAFE_CLASS_NAME]()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Frees the resources of the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
