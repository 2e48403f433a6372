#region Using directives

using System.Windows.Forms;
using System.Windows.Forms.Design;

#endregion

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// FldValue is a label showing the field value
	/// </summary>
	public class FldValue : FldLabel
	{
		#region Protected methods
		/// <summary>
		/// Gets the text being displayed from the bound field
		/// </summary>
		/// <returns>
		/// The text being displayed
		/// </returns>
		protected override string GetTextDisplayedFromField(Field fld)
		{
			return fld.Value;
		}
		#endregion
	}
}
