#region Using directives

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#endregion


namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// WndFldControlUtil is inherited by FldControlUtil utility class.
	/// </summary>
  	public class WndFldControlUtil : FldControlUtil
	{
		#region Fields
		/// <summary>
		/// A field selector
		/// </summary>
        private FieldSelector m_fieldSelector;
		#endregion


		#region Constructors and destructors
        /// <summary>
        /// This is the constructor which attaches the control to be
        /// bounded with fields to this object
        /// </summary>
        /// <param name="parent">Pointer to the field bound control</param>
        /// <param name="bResDispenserOnly">Flag for releasing managed
        /// objects.</param>
		public WndFldControlUtil(Control parent, bool bResDispenserOnly) : 
			base(parent, bResDispenserOnly)
		{
			m_fieldSelector = new FieldSelector(parent);
			parent.GotFocus += new EventHandler(parent_GotFocus);
			parent.LostFocus += new EventHandler(parent_LostFocus);
		}


        /// <summary>
        /// Frees any resources used by the object.
        /// </summary>
		public override void Dispose()
		{
			Control parent = Parent as Control;
			parent.GotFocus -= new EventHandler(parent_GotFocus);
			parent.LostFocus -= new EventHandler(parent_LostFocus);
			if(m_fieldSelector != null)
			{
				m_fieldSelector.Dispose();
				m_fieldSelector = null;
			}
			base.Dispose();
		}
		#endregion


		#region Protected methods
		/// <summary>
		/// Handles the Gotfocus event of the control
		/// </summary>
		protected void parent_GotFocus(Object sender, EventArgs e)
		{
			if(!IsDesignMode)
			{
				m_fieldSelector.Select(Field, true);
			}
		}

		/// <summary>
		/// Handles the LostFocus event of the control
		/// </summary>
		protected virtual void parent_LostFocus(Object sender, EventArgs e)
		{
			if(!IsDesignMode)
			{
				m_fieldSelector.Select(Field, false);
			}
		}
		#endregion
	}
}
