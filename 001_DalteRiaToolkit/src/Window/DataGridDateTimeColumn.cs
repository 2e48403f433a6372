/*
 * Edits date and time fields inside a data grid cell by laying a date picker that can also be
 * empty over the cell. The constructor derives the picker's display format from the current
 * culture and the field type, and Commit uses that same format string both to compare old and new
 * values and to produce the text written back. The grid adds the hidden picker through
 * SetDataGridInColumn, Edit loads the field value once per activation and shows the picker, and
 * Commit or Abort hides it and clears m_bActive. The nested picker reports the start of editing on
 * its first text change and holds navigation keys while its calendar is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace DalteRia.Toolkit.Window
{
	 /// <summary>
	 /// Summary description for SCDataGridDateTimeColumn.
	 /// </summary>
	public class DataGridDateTimeColumn : IDataGridColumn
	{
		/// <summary>
		/// The column style reads and writes cell values and hears when editing starts; the grid
		/// table supplies the binding position checked in Commit.
		/// </summary>
		DataGridColumn m_gridColStyle;
		GridDataTable m_gridDataTable;
		SCDateTimePicker m_dateTimePicker;
		Field m_fld;
		/// <summary>
		/// True from the first Edit that loads the picker until Commit or Abort.
		/// </summary>
		bool m_bActive;

		public DataGridDateTimeColumn( Field fld,
                                       GridDataTable gridDataTable,
                                       DataGridColumn gridColStyle 
									 )
        {
            // Builds the format from the culture's separators but with a fixed field order: the
            // first letter of ShortDatePattern picks day-month-year, month-day-year or
            // year-month-day, always with two-digit day and month and a four-digit year. For
            // example, pattern "M/d/yyyy" with separator "/" becomes "MM/dd/yyyy". The time part
            // is always 24-hour hours, minutes and seconds.
            string strSDateSep,strSTimeSep;
            string strSShortDateFormat,strSLongDateFormat;
            DateTimeFormatInfo dtf = DateTimeFormatInfo.CurrentInfo;
            
            m_gridDataTable = gridDataTable;
            m_gridColStyle = gridColStyle;
            m_bActive = false;

            m_fld = fld;

            m_dateTimePicker = new SCDateTimePicker();
            m_dateTimePicker.m_father = this;

            strSDateSep = dtf.DateSeparator;
            strSTimeSep = dtf.TimeSeparator;
            
            strSShortDateFormat = dtf.ShortDatePattern;
            strSLongDateFormat =  "HH" + strSTimeSep + "mm" + strSTimeSep + "ss";
            if ( strSShortDateFormat.Substring(0,1) == "d" )
                strSShortDateFormat = "dd" + strSDateSep + "MM" + strSDateSep + "yyyy";
            else if ( strSShortDateFormat.Substring(0,1) == "M" ||
                      strSShortDateFormat.Substring(0,1) == "m" )
                strSShortDateFormat = "MM" + strSDateSep + "dd" + strSDateSep + "yyyy";
            else            
                strSShortDateFormat = "yyyy" + strSDateSep + "MM" + strSDateSep + "dd";
            
            // Date fields show only the date, time fields only the time, and any other type shows
            // the date, a space, then the time.
            switch ( m_fld.Type )
            {
                case FieldType.FIELD_DATE :
                    m_dateTimePicker.CustomFormat = strSShortDateFormat;
                    break;
                case FieldType.FIELD_TIME :
                    m_dateTimePicker.CustomFormat = strSLongDateFormat;
                    break;
                default :
                    m_dateTimePicker.CustomFormat = 
                                strSShortDateFormat + " " +  strSLongDateFormat;
                    break;
            }
            m_dateTimePicker.Format = DateTimePickerFormat.Custom;
            
            
            // Edit replaces this position and size with the cell bounds when it shows the picker.
            m_dateTimePicker.Location = new Point(32,512);
            m_dateTimePicker.Name = "dateTimePicker";
            m_dateTimePicker.Size = new Size(136,20);
            m_dateTimePicker.TabIndex = 1;
            m_dateTimePicker.TabStop = true;
            m_dateTimePicker.Visible = false;
        }

        public void Dispose()
            {
            // The column is not usable after this, since the other members use the picker
            // directly.
            m_dateTimePicker.Dispose();
            m_dateTimePicker = null;
            }

        void FillCtlv()
        {
            // Loads the field into the picker with m_bStartEditing held true, so the text changes
            // this causes do not report a start of editing. A null field blanks the picker;
            // otherwise IsNull is cleared first, restoring the format, and then the field value's
            // string is parsed with DateTime.Parse under the current culture, which throws if the
            // text is not a date.
            m_dateTimePicker.m_bStartEditing = true;
            
            if ( m_fld.IsNull )
                {
                m_dateTimePicker.IsNull = true;
                }
            else
                {
                m_dateTimePicker.IsNull = false;
                m_dateTimePicker.Value = DateTime.Parse(m_fld.Value.ToString());
                }

            m_dateTimePicker.m_bStartEditing = false;
        }

        public virtual void SetDataGridInColumn( DataGrid dataGrid )
        {
            // GetChildIndex with false returns -1 instead of throwing, so the picker is added only
            // when it is not already a child and removed only when it is.
            if ( dataGrid.Controls.GetChildIndex( m_dateTimePicker, false) == -1 )
	            dataGrid.Controls.Add( m_dateTimePicker );
        }

        public virtual void UnsetDataGridInColumn( DataGrid dataGrid )
        {
            if ( dataGrid.Controls.GetChildIndex( m_dateTimePicker, false) != -1 )
	            dataGrid.Controls.Remove( m_dateTimePicker );
        }
        
        public virtual void Edit( System.Windows.Forms.CurrencyManager dataSource,
                     int iRowNum,
                     System.Drawing.Rectangle bounds,
                     bool bReadOnly,
                     string strInstantText,
                     bool bCellIsVisible)
        {
            // For editable, selectable fields, the picker is filled once per activation so
            // repeated Edit calls keep the user's input, and it is placed over the cell and
            // focused only if it is not already visible.
            if (!bReadOnly && m_fld.IsSelectable)
            {
                if (!m_bActive)
                    {                
                    FillCtlv();
                    m_bActive = true;
                    }
                
                if (!m_dateTimePicker.Visible)
                {
                    m_dateTimePicker.Bounds = bounds;
                    m_dateTimePicker.Visible = true;
                    m_dateTimePicker.Select();
                }
            }
        }

        public virtual void Abort(int iRowNum)
        {
            // Hides the picker and clears m_bActive without writing anything, so the next Edit
            // reloads the field.
            if ( m_bActive )
                {
                if ( m_dateTimePicker.Visible)
                    {
                    m_dateTimePicker.Visible = false;
                    }
            
                m_bActive = false;
                }
        }

        public virtual bool Commit(System.Windows.Forms.CurrencyManager dataSource, 
                      int iRowNum)
        {
            bool ret;
            string strVal = "";
            
            // Always returns true. The picker value and the stored value are both formatted with
            // the picker's CustomFormat and compared as strings, so only differences the format
            // shows count: for a date-only field, two times on the same day compare equal and
            // nothing is written. A blank picker counts as the empty string, so blanking a
            // non-null field writes an empty string.
            if ( m_bActive )
            {
                strVal = m_dateTimePicker.IsNull ? string.Empty :
                            m_dateTimePicker.Value.ToString( m_dateTimePicker.CustomFormat);
                
                if ( strVal != (m_fld.IsNull ? string.Empty : DateTime.Parse(m_fld.Value.ToString()).ToString( m_dateTimePicker.CustomFormat)) )
                    {
                    // The formatted text is written only while the grid's binding position is
                    // still iRowNum or there is no binding manager; otherwise the change is
                    // dropped.
                    BindingManagerBase binder = m_gridDataTable.AttachedDataGrid.BindingContext[m_gridDataTable];
                    if (binder == null || binder.Position == iRowNum)
                        {
                        m_gridColStyle.SetColumnValueAtRow( dataSource, iRowNum, strVal );
                        }
                    }
    
                m_dateTimePicker.Visible = false;
                m_bActive = false;
                ret = true;
            }
            else
            {
                ret = true;
            }
    
            return ret;
        }

        public virtual void ConcedeFocus()
        {
            // Hides the picker but keeps m_bActive, so a later Commit or Abort still closes the
            // edit.
            m_dateTimePicker.Visible = false;
        }    
        /// <summary>
        /// The description settings do not apply to dates: both getters return true and both
        /// setters ignore their argument.
        /// </summary>
        public bool GetListDescription()
            {
            return true;
            }
        
        public void SetListDescription(bool bValue) {}
        public bool GetShowDescription()
            {
            return true;
            }
        
        public void SetShowDescription(bool bValue) {}
        
        /// <summary>
        /// Heights follow the picker's own height, and the preferred size is 0 by 0 whatever the
        /// value.
        /// </summary>
        public virtual int GetMinimumHeight() 
            {    
                return m_dateTimePicker.Height;
            }
        
        public virtual int GetPreferredHeight(
                        System.Drawing.Graphics g,
                        object value) 
            {
                return m_dateTimePicker.Height;
            }
        
        public virtual System.Drawing.Size GetPreferredSize(
                        System.Drawing.Graphics g,
                        object value)
            {
                Size retSize = new Size(0,0);
                return retSize;
            }

        
        /// <summary>
        /// All three Paint overloads draw nothing and return false.
        /// </summary>
        public virtual bool Paint(System.Drawing.Graphics gr,
                        System.Drawing.Rectangle bounds,
                        System.Windows.Forms.CurrencyManager source,
                        int iRowNum,
                        System.Drawing.Brush backBrush,
                        System.Drawing.Brush foreBrush,
                        bool bAlignToRight)
            {
                return false;
            }

        public virtual bool Paint(
                        System.Drawing.Graphics gr,
                        Rectangle bounds,
                        System.Windows.Forms.CurrencyManager source,
                        int iRowNum,
                        bool bAlignToRight)
            {
                return false;
            }
        
        public virtual bool Paint(
                        System.Drawing.Graphics gr,
                        Rectangle bounds,
                        System.Windows.Forms.CurrencyManager source,
                        int iRowNum)
            {
                return false;
            }

        //-----------------------------------------------------------------------------//
        //-----------------------------------------------------------------------------//
        //-----------------------------------------------------------------------------//

        private class SCDateTimePicker : NullableDateTimePicker
        {
            /// <summary>
            /// m_bStartEditing keeps ColumnStartedEditing to once per fill; m_bDroppedDown is true
            /// while the calendar is open, set by OnDropDown and cleared by OnCloseUp.
            /// </summary>
            public bool m_bStartEditing;
            public bool m_bDroppedDown;
            public DataGridDateTimeColumn m_father;

            protected override void OnTextChanged(EventArgs e)
            {
                // The first text change after FillCtlv reports the start of editing to the column
                // style.
                if ( !m_bStartEditing )
                    {
                    m_bStartEditing = true;
                    m_father.m_gridColStyle.ColumnStartedEditing(this);
                    }
                
                base.OnTextChanged (e);
            }

            protected override void OnDropDown(EventArgs e)
            {
                m_bDroppedDown = true;
                base.OnDropDown (e);
            }

            protected override void OnCloseUp(EventArgs e)
            {
                m_bDroppedDown = false;
                base.OnCloseUp (e);
            }

            /// <summary>
            /// Alt+Up and Alt+Down are claimed as input keys so they reach the picker rather than
            /// being handled as dialog keys.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                bool ret;
                switch ( keyData )
                {
                    case Keys.Up | Keys.Alt:
                    case Keys.Down | Keys.Alt:
                        ret = true;
                        break;
                    
                    default:
                        ret = base.IsInputKey( keyData );
                        break;
                }
                        
                return ret;
            }

            protected override bool ProcessKeyMessage(
                                    ref System.Windows.Forms.Message m)
            {
                bool br = false;
                bool bPass = true; 
                
                // The Tab key-up is swallowed and reported as handled. A Tab key-down while the
                // calendar is open first queues Alt+Up through SendKeys, the key that closes an
                // open calendar, and is still passed on. Paging, arrow, Home and End keys skip the
                // base processing while the calendar is open, and the method returns false for
                // them.
                switch ( m.Msg )
                {
                    case NativeMethods.WM_KEYDOWN :
                    case NativeMethods.WM_KEYUP :
                        
                        if ( m.Msg == NativeMethods.WM_KEYUP &&
                             (int) m.WParam == (int )System.Windows.Forms.Keys.Tab )
                        {
                            br = true;
                            bPass = false;
                        }   
                        else
                        {
                            switch ( (Keys) (int) m.WParam )
                            {
                                case Keys.Tab:
                                case Keys.Tab | Keys.Shift:
                                    if ( m_bDroppedDown )
                                        {
                                        SendKeys.Send("%{UP}");
                                        }
                                    break;
                                
                                case Keys.PageDown :
                                case Keys.PageUp :
                                case Keys.PageDown | Keys.Control :
                                case Keys.PageUp | Keys.Control :
                                case Keys.Left :
                                case Keys.Right :
                                case Keys.Up :
                                case Keys.Down :
                                case Keys.Home :
                                case Keys.End :
                                    if ( m_bDroppedDown )
                                        {
                                        bPass = false;
                                        }
                                    break;
                            }
                        }
                        break;

                }
                                
                if ( bPass )
                    br = base.ProcessKeyMessage (ref m);

                return br;
            }
        }
        
	}
    
}
