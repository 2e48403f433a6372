/*
 * Event argument types that carry a line number or a Field for selection events. The
 * before-selection variant also has a cancel flag that starts false and a handler may set.
 */
using System;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	using System;

	//================================================================================
	public class BeforeSelectingLineEventArgs : EventArgs
	{
		public int iLine;
		public bool bCancel;
		public BeforeSelectingLineEventArgs(int i) { iLine = i; bCancel = false;}
	}

	//================================================================================
	public class LineSelectedEventArgs : EventArgs
	{
		public int iLine;
		public LineSelectedEventArgs(int i) {iLine = i;}
	}
	//================================================================================
	public class FieldSelectedEventArgs : EventArgs
	{
		/// <summary>
		/// The constructor stores f as given, null included.
		/// </summary>
		public Field fld;
		public FieldSelectedEventArgs(Field f) {fld = f;}
	}
}
