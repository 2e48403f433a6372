/*
 * Shows error icons on controls through the base ErrorProvider and remembers which controls
 * received one. The single-control AddError sets the message, then applies the stored alignment
 * and padding to that control, and records it. The field overload walks a container's child
 * controls and routes every control bound to the given field through it. Reset clears every
 * recorded control's message and empties the record.
 */
using System.Collections;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Summary description for FldErrorProvider.
	/// </summary>
	public class FldErrorProvider : ErrorProvider
	{
		/// <summary>
		/// Controls in the order AddError received them, duplicates included, so Reset knows which
		/// ones to clear.
		/// </summary>
		private ArrayList m_arrCtlInError;

		private ErrorIconAlignment	m_eAlignment;
		private int m_iIconPading;

		public FldErrorProvider(ErrorIconAlignment eAlignment, int iIconPading)
		{
			m_arrCtlInError = new ArrayList();
			m_eAlignment =	eAlignment;
			m_iIconPading =	iIconPading;
		}

		public int IconPading
		{
			get	{return m_iIconPading;}
			set	{m_iIconPading = value;}
		}

		public ErrorIconAlignment ErrorIconAlignment
		{
			get	{return m_eAlignment;}
			set	{m_eAlignment = value;}
		}

		public virtual void AddError(Control ctl, string strError)
		{
			SetError(ctl, strError);
			SetIconAlignment(ctl, m_eAlignment);
			SetIconPadding(ctl, m_iIconPading);
			m_arrCtlInError.Add(ctl);
		}

		/// <summary>
		/// Each child is tested, then searched itself, so bound controls nested at any depth are
		/// found.
		/// </summary>
		public virtual void AddError(Control ctlContainer, Field fld, string strError)
		{
			foreach (Control c in ctlContainer.Controls)
			{
				if (IsControlAttachedToFieldB(c, fld))
					AddError(c, strError);
				AddError(c, fld, strError);
			}
		}

		/// <summary>
		/// Recognises only the listed control types; any other control yields false unless a
		/// subclass overrides this.
		/// </summary>
		protected virtual bool IsControlAttachedToFieldB(Control ctl, Field fld)
		{
			bool bOk = false;

			if (ctl is DalteRiaField) bOk = (((DalteRiaField) ctl).Field == fld);
			else if (ctl is FldCheckBox) bOk = (((FldCheckBox) ctl).Field == fld);
			else if (ctl is FldComboBox) bOk = (((FldComboBox) ctl).Field == fld);
			else if (ctl is FldDateTimePicker) bOk = (((FldDateTimePicker) ctl).Field == fld);
			else if (ctl is FldListBox) bOk = (((FldListBox) ctl).Field == fld);
			else if (ctl is FldMonthCalendar) bOk = (((FldMonthCalendar) ctl).Field == fld);
			else if (ctl is FldTextBox) bOk = (((FldTextBox) ctl).Field == fld);

			return bOk;
		}
		public virtual void Reset()
		{
			foreach (Control c in m_arrCtlInError)
			{
				// An empty message makes ErrorProvider remove the icon for that control.
				SetError(c, "");
			}
			m_arrCtlInError.Clear();
		}

	}
}
