/*
 * The kinds of web field control: those that edit a field (and so take a validator), and those
 * that show its value; and where a button column puts its buttons.
 */
namespace DalteRia.Toolkit.Web
{
	/// <summary>A web control that edits its field.</summary>
	public interface IFldEditableControl : FldControlUtil.IFldControl
	{
	}

	/// <summary>A web control that shows its field's value.</summary>
	public interface IFldValueControl : FldControlUtil.IFldControl
	{
	}

	/// <summary>The rows of a grid that carry a button: header, items, footer, one flag each.</summary>
	[System.Flags]
	public enum ButtonPositionE { Header = 2, Item = 1, Footer = 4 }
}
