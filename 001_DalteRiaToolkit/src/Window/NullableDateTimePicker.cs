/*
 * Extends the date picker with an empty state, shown by switching to a custom format of a single
 * space and undone by restoring the format saved when the state was set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// A DateTimePicker that can also show an empty value.
	/// </summary>
	public class NullableDateTimePicker : DateTimePicker
	{
        /// <summary>
        /// m_bIsNull is the empty flag; the two saved-format fields start as the picker's defaults,
        /// so clearing the flag before it was ever set restores those defaults.
        /// </summary>
        protected bool m_bIsNull;
 
        DateTimePickerFormat m_formatOld;
        String m_strCustomFormatOld;

		private System.ComponentModel.Container components = null;
		
		public NullableDateTimePicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_formatOld = this.Format;
			m_strCustomFormatOld = this.CustomFormat;
            m_bIsNull = false;

		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if( bDisposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( bDisposing );
		}
    
        public virtual bool IsNull
            {
            get
                {
                return m_bIsNull;
                }
            set
                {
                // Only a change does anything, so setting true twice does not overwrite the saved
                // format with the blank one.
                if ( m_bIsNull != value )
                    {
                    m_bIsNull = value;
                    if ( value )
                        {
                        m_formatOld = Format;
                        m_strCustomFormatOld = CustomFormat;
                        Format = DateTimePickerFormat.Custom;
                        CustomFormat = " ";
                        }
                    else
                        {
                        Format = m_formatOld;
                        CustomFormat = m_strCustomFormatOld;
                        }
                    }
                }
            }

        protected override void OnValueChanged(EventArgs e)
            {
            // Any value change clears the flag but leaves the blank format in place; OnCloseUp
            // repairs that.
            m_bIsNull = false;
            base.OnValueChanged (e);
            }
        
        protected override void OnCloseUp(EventArgs e)
            {
            base.OnCloseUp (e);
            // After the calendar closes, a blank format with the flag already cleared means a
            // value was picked while empty; the flag is set back to true only so that IsNull =
            // false sees a change and restores the saved format.
            if ( CustomFormat == " " && !m_bIsNull )
                {
                m_bIsNull = true;    
                IsNull = false;
                }
            }
		protected override void OnKeyDown(KeyEventArgs e)
			{
				base.OnKeyDown (e);
				// Delete blanks the picker after the base key handling.
				if (e.KeyCode == Keys.Delete)
					IsNull = true;
			}
		

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
