/*
 * Lets a data grid column show and edit a field whose value comes from a choice list, using a
 * drop-down list laid over the cell while editing. The grid calls SetDataGridInColumn to put the
 * hidden combo box among its child controls, then Edit to fill the combo from the field's choice
 * list and show it over the cell, then Commit or Abort to write back the chosen code or drop it,
 * hiding the combo again. The m_bActive flag links these calls: the list is filled once per
 * activation, and Commit or Abort only act while the flag is set. Paint draws cells that are not
 * being edited and caches the last code with its text. The nested combo box tells the column style
 * that editing has started and commits as soon as the user picks an entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	///	The SCDataGridComboBox is a custom DataGridColumn to edit
	///	a Choice
	/// </summary>
	public class DataGridComboBoxColumn : IDataGridColumn
	{
		/// <summary>
		/// Column style used to read and write cell values, to reach the owning grid in Paint and
		/// to report that editing has started.
		/// </summary>
		DataGridColumn m_gridColStyle;
		/// <summary>
		/// Grid table whose AttachedDataGrid supplies the binding position, gets focus back when
		/// editing ends, and is refreshed when the display mode changes.
		/// </summary>
		GridDataTable m_gridDataTable;
		SCComboBox m_combo;
		/// <summary>
		/// Field being edited; its ChoiceList, Value, ExtValue and IsNull drive filling, committing
		/// and painting.
		/// </summary>
		Field m_fld;
		/// <summary>
		/// True from the first Edit that fills the combo until the Commit or Abort that hides it.
		/// </summary>
		bool m_bActive;
		/// <summary>
		/// Code and text last drawn by Paint; a cell showing the same code as the previous paint
		/// reuses the text without a lookup, and a null code forces one.
		/// </summary>
		string m_strCurCode;
		string m_strCurDesc;
		/// <summary>
		/// m_bListDesc chooses whether the drop-down lists descriptions or codes; m_bShowDesc makes
		/// the same choice for painted cells.
		/// </summary>
		bool m_bListDesc;
		bool m_bShowDesc;

        //-----------------------------------------------------------------------------//
        public DataGridComboBoxColumn( Field fld,
                                             GridDataTable gridDataTable,
                                             DataGridColumn gridColStyle
                                          )
            {
            m_gridDataTable = gridDataTable;
            m_gridColStyle = gridColStyle;
            m_bActive = false;

            m_fld = fld;
            m_strCurCode = "";
            m_strCurDesc = "";
            m_bListDesc = true;
            m_bShowDesc = true;

            // The combo starts hidden, and Edit replaces its location and size with the cell
            // bounds. m_bStartEditing starts true so nothing is reported before the first fill,
            // and the DropDownList style only allows picking an existing entry.
            m_combo = new SCComboBox();
            m_combo.m_father = this;
            m_combo.m_bStartEditing = true;
            m_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            m_combo.Location = new Point(100,100);
            m_combo.Name = "comboBox1";
            m_combo.Size = new Size(168, 21);
            m_combo.TabIndex = 1;
            m_combo.TabStop = true;
            m_combo.Visible = false;
            }

        //-----------------------------------------------------------------------------//
        public void Dispose()
            {
            // The column is not usable after this, since the other members use m_combo directly.
            m_combo.Dispose();
            m_combo = null;
            }

        //-----------------------------------------------------------------------------//
        void FillCtlv()
            {
            // Rebuilds the combo items from the field's choice list, one item per entry in list
            // order, so a combo index is always the same as the choice-list index; Commit relies
            // on this when it turns SelectedIndex back into a code. The entry whose value equals
            // the field's current value as a string gets selected. m_bStartEditing is held true
            // while filling and set false at the end, so only a later user choice reports a start
            // of editing.
            ChoiceList chList;
            int i,iLen;
            int iFound = -1;
            
            m_combo.m_bStartEditing = true;

            m_combo.Items.Clear();

            chList = m_fld.ChoiceList;
            string code,val,strDesc;
            string strVal = m_fld.Value.ToString();

            
            if ( chList != null )
            {
                iLen = chList.Count;
                for ( i=0; i<iLen; i++ )
                {
                    val = chList.GetValue(i);
                    code = chList.GetCode(i);
                    strDesc = chList.GetDesc(i);
                    // An entry with no description falls back to its code: code "X" with
                    // description "" is listed as "X".
                    if ( strDesc.Length == 0 )
                        {
                        strDesc = code;
                        }

                    if ( m_bListDesc )
                        {
                        m_combo.Items.Add(strDesc);
                        }
                    else
                        {
                        m_combo.Items.Add(code);
                        }

                    // If several entries share the field's value, the last one is selected because
                    // the loop keeps going after a match.
                    if ( val == strVal )
                        iFound = i;

                }
            }

            // With no match, a null field leaves nothing selected without comment, while a
            // non-null field whose value is missing from the list brings up a message box naming
            // the group and field; the combo then has no selection.
            if ( iFound != -1 )
            {
                m_combo.SelectedIndex = iFound;
            }
            else if (!m_fld.IsNull)
                {        
                MessageBox.Show(   "The value '" + strVal + 
                                   "' doesn't exist in the choice list of the field '" +
                                   m_fld.Group.Name + "." + m_fld.Name + ".");
                }
    
            m_combo.m_bStartEditing = false;
        }


        //-----------------------------------------------------------------------------//
        public bool GetListDescription()
            {
            return m_bListDesc;
            }

        //-----------------------------------------------------------------------------//
        public void SetListDescription(bool value )
            {
            m_bListDesc = value;
            }

        //-----------------------------------------------------------------------------//
        public bool GetShowDescription()
            {
            return m_bShowDesc;
            }

        //-----------------------------------------------------------------------------//
        public void SetShowDescription(bool value )
            {
            // Only a real change does work: clearing m_strCurCode makes the next Paint recompute
            // the text even for an unchanged code, and the grid table is refreshed so cells are
            // redrawn.
            if ( value != m_bShowDesc )
                {
                m_bShowDesc = value;
                m_strCurCode = null;
                m_gridDataTable.Refresh();
                }
            }

        //-----------------------------------------------------------------------------//
        public static int GetDescMaxSizeI( Graphics gr,
                                          System.Drawing.Font font, 
                                          Field fld)
        {
            // Returns the width of the widest entry text as MeasureString reports it in the given
            // font, using the code where the description is empty, or 0 when the field has no
            // choice list or the list is empty. Each width is truncated to an int, so measured
            // widths of 40.7 and 38.2 give 40.
            int iW,iWidth;
            ChoiceList chList;
            int i,iLen;
    
            iW = 0;
            chList = fld.ChoiceList;
            if ( chList != null )
            {
                iLen = chList.Count;
                for ( i=0; i<iLen; i++ )
                {
                    string strDesc = chList.GetDesc( i );
                    if ( strDesc.Length == 0 )
                        strDesc = chList.GetCode(i);
            
                    iWidth = (int) gr.MeasureString( strDesc, font ).Width;
                    if ( iWidth > iW )
                        iW = iWidth;
    
                }
            }
    
    
            return iW;
        }

        //-----------------------------------------------------------------------------//
        public virtual void SetDataGridInColumn( DataGrid dataGrid )
        {
            // GetChildIndex with false returns -1 instead of throwing when the combo is not a
            // child, so repeated calls add it only once; UnsetDataGridInColumn uses the same test
            // to remove it only when present.
            if ( dataGrid.Controls.GetChildIndex(m_combo,false) == -1 )
                {
                dataGrid.Controls.Add(m_combo);
                }

        }

        //-----------------------------------------------------------------------------//
        public virtual void UnsetDataGridInColumn( DataGrid dataGrid )
        {
            if ( dataGrid.Controls.GetChildIndex(m_combo,false) != -1 )
                {
                dataGrid.Controls.Remove(m_combo);
                }

        }

        //-----------------------------------------------------------------------------//
        public virtual void Edit( System.Windows.Forms.CurrencyManager dataSource,
                    int iRowNum,
                    System.Drawing.Rectangle bounds,
                    bool bReadOnly,
                    string strInstantText,
                    bool bCellIsVisible)
        {
            DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_ENTER,
                       DataTableGInst.TraceCatE.TC_COMBOEDIT,
                       m_fld.Group, null,
                       "SCDataGridComboBox::Edit" );
    
            // Read-only cells and fields that are not selectable get no editor; the method then
            // only traces.
            if (!bReadOnly && m_fld.IsSelectable)
            {
                // Only the first Edit of an activation fills the list, so later Edit calls on the
                // same cell keep the user's current selection.
                if ( !m_bActive )
                {
                    FillCtlv();
                    m_bActive = true;
                }
    
                // An already visible combo is neither moved nor refocused; otherwise it is placed
                // on the cell bounds, shown and given focus.
                if ( ! m_combo.Visible )
                {
                    m_combo.Bounds = bounds;
                    m_combo.Show();
                    m_combo.Select();
                }
            }

            DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_EXIT,
                       DataTableGInst.TraceCatE.TC_COMBOEDIT,
                       m_fld.Group, null,
                       "SCDataGridComboBox::Edit" );
        }
    
        //-----------------------------------------------------------------------------//
        public virtual void Abort(int iRowNum)
        {
            DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_ENTER,
                       DataTableGInst.TraceCatE.TC_COMBOEDIT,
                       m_fld.Group, null,
                       "SCDataGridComboBox::Abort" );
    
            // Drops the edit without writing anything. Focus goes back to the grid before the
            // combo is hidden, and clearing m_bActive makes the next Edit refill the list from the
            // field.
            if ( m_bActive )
                {
                if ( m_combo.Visible)
                    {
                    m_gridDataTable.AttachedDataGrid.Select();
                    m_combo.Visible = false;
                    }
            
                m_bActive = false;
                }

            DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_EXIT,
                       DataTableGInst.TraceCatE.TC_COMBOEDIT,
                       m_fld.Group, null,
                       "SCDataGridComboBox::Abort" );
        }
    
        //-----------------------------------------------------------------------------//
        public virtual bool Commit(System.Windows.Forms.CurrencyManager dataSource, 
                    int iRowNum)
        {
            bool ret;
            int iSelect;
            string strCode = "";
            bool bSetIt = false;
    
            DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_ENTER,
                       DataTableGInst.TraceCatE.TC_COMBOEDIT,
                       m_fld.Group, null,
                       "SCDataGridComboBox::Commit" );
    
            // Returns true in every case. With no selection, a non-null field gets the empty code;
            // otherwise the selected entry's code is written only if it differs from the field's
            // ExtValue, so picking the entry already stored writes nothing.
            if ( m_bActive )
            {
                iSelect = m_combo.SelectedIndex;
                if ( iSelect == -1 )
                    {
                    if (!m_fld.IsNull) bSetIt = true;
                    }
                else
                    {
                    strCode = m_fld.ChoiceList.GetCode(iSelect);

                    if ( strCode != m_fld.ExtValue )
                        {
                        bSetIt = true;
                        }

                    }
    
                if ( bSetIt )
                    {
                    // The value is written only when the grid's binding position is still iRowNum
                    // or there is no binding manager; if the current row has moved, the write is
                    // skipped and traced instead.
                    BindingManagerBase binder = m_gridDataTable.AttachedDataGrid.BindingContext[m_gridDataTable];
                    if (binder == null || binder.Position == iRowNum)
                        {
                        m_gridColStyle.SetColumnValueAtRow( dataSource, iRowNum, strCode );
                        }
                    else 
                        {
                        DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_NONE,
                            DataTableGInst.TraceCatE.TC_COMBOEDIT,
                            m_fld.Group, null,
                            "SCDataGridComboBox::Commit - Skip COMMIT!" );
                        }
                    }
    
                // Editing ends whether or not a value was written: focus returns to the grid, the
                // combo is hidden and m_bActive is cleared.
                m_gridDataTable.AttachedDataGrid.Select();
                m_combo.Visible = false;
    
                m_bActive = false;
                ret = true;
            }
            else
                {
                ret = true;
                }

            DataTableGInst.Trace( DataTableGInst.TraceTypeE.TT_EXIT,
                       DataTableGInst.TraceCatE.TC_COMBOEDIT,
                       m_fld.Group, null,
                       "SCDataGridComboBox::Commit" );

            return ret;
        }
    
        //-----------------------------------------------------------------------------//
        public virtual void ConcedeFocus()
        {
            // Hides the combo but leaves m_bActive set, so a following Commit or Abort still
            // finishes the edit, and the next Edit shows the combo again without refilling it.
            m_combo.Visible = false;
        }    
    
        //-----------------------------------------------------------------------------//
        public virtual int GetMinimumHeight() 
        {    
            // Both height queries return the combo's own height, whatever the value.
            return m_combo.Height;
        }
        
        //-----------------------------------------------------------------------------//
        public virtual int GetPreferredHeight(
            System.Drawing.Graphics g,
            object value) 
        {
            return m_combo.Height;
        }
        
        //-----------------------------------------------------------------------------//
        public virtual System.Drawing.Size GetPreferredSize(
            System.Drawing.Graphics g,
            object value)
        {
            Size retSize;
            
            // The width is the widest choice text in the combo's font; the height stays 0.
            int iW = GetDescMaxSizeI( g, m_combo.Font, m_fld );
            
            retSize = new Size( iW, 0 );
            
            return retSize;
        }

        //-----------------------------------------------------------------------------//

        public virtual bool Paint(
            System.Drawing.Graphics gr,
            Rectangle bounds,
            System.Windows.Forms.CurrencyManager source,
            int iRowNum,
            System.Drawing.Brush backBrush,
            System.Drawing.Brush foreBrush,
            bool bAlignToRight)
        {
            string strCode;
            int i;
            ChoiceList chList;
            
            // Missing brushes are created from the grid's colours and disposed at the end; brushes
            // passed in are used but not disposed, since the caller owns them.
            DataGrid dg = m_gridColStyle.DataGridTableStyle.DataGrid;
    
            bool bOwnBack = backBrush == null;
            bool bOwnFore = foreBrush == null;
            if ( backBrush == null )
                backBrush = new SolidBrush( dg.BackColor );
            if ( foreBrush == null )
                foreBrush = new SolidBrush( dg.ForeColor );
            
            // The cell value is turned into a code string, and the text is looked up again only
            // when that code differs from the one painted last.
            strCode = m_gridColStyle.GetColumnValueAtRow( source, iRowNum ).ToString();
            
            if ( strCode != m_strCurCode )
            {
                m_strCurCode = strCode;
                m_strCurDesc = "";

                // With m_bShowDesc set, the code's description is shown, falling back to the code
                // when the code is not in the list or its description is empty, so an unknown code
                // "Q" is drawn as "Q". With it cleared, the raw code is drawn.
                if ( m_bShowDesc )
                {
                    chList = m_fld.ChoiceList;
                    if ( chList != null )
                    {
                        i = chList.FindCode( strCode );
                        if ( i >= 0 )
                        {
                            m_strCurDesc = chList.GetDesc( i );
                        }
                    }
    
                    if ( m_strCurDesc.Length == 0 )
                        m_strCurDesc = m_strCurCode;
    
                    }
                else
                {
                    m_strCurDesc = m_strCurCode;
                }
    
            }
            
            // The whole cell is filled with the back brush before the text is drawn in the grid's
            // font, laid out within the cell bounds.
            gr.FillRectangle( backBrush, bounds );
            
            gr.DrawString( m_strCurDesc, dg.Font, foreBrush, bounds );
            
            if ( bOwnBack )
                backBrush.Dispose();
            if ( bOwnFore )
                foreBrush.Dispose();
            
            return true;
        }

        //-----------------------------------------------------------------------------//

        public virtual bool Paint(
            System.Drawing.Graphics gr,
            Rectangle bounds,
            System.Windows.Forms.CurrencyManager source,
            int iRowNum,
            bool bAlignToRight)
            {
            
            // The shorter overloads pass null brushes, so the grid's own colours are used.
            Paint( gr, bounds, source, iRowNum, null, null, bAlignToRight );
            
            return true;
            }
    
        //-----------------------------------------------------------------------------//

        public virtual bool Paint(
            System.Drawing.Graphics gr,
            Rectangle bounds,
            System.Windows.Forms.CurrencyManager source,
            int iRowNum)
            {
            
            Paint( gr, bounds, source, iRowNum, null, null, false );

            return true;
            }

        //-----------------------------------------------------------------------------//
        //-----------------------------------------------------------------------------//
        //-----------------------------------------------------------------------------//

        private class SCComboBox : ComboBox
        {
            /// <summary>
            /// m_bStartEditing is true while the column fills the list and after the first user
            /// choice, so ColumnStartedEditing is reported at most once per fill; m_father links
            /// back to the owning column.
            /// </summary>
            public bool m_bStartEditing;
            public DataGridComboBoxColumn m_father;

            /// <summary>
            /// A user choice first tells the column style that editing began, then commits at once
            /// against the row at the grid's current binding position, which hides the combo and
            /// ends the activation.
            /// </summary>
            protected override void OnSelectionChangeCommitted(EventArgs e)
            {
                if ( !m_bStartEditing )
                    {
                    m_bStartEditing = true;
                    if ( m_father != null )
                        m_father.m_gridColStyle.ColumnStartedEditing(this);
                    }
                
                base.OnSelectionChangeCommitted (e);

                GridDataTable gridDataTable = m_father.m_gridDataTable;

                CurrencyManager cManager = (CurrencyManager) gridDataTable.AttachedDataGrid.BindingContext[gridDataTable];

                if ( cManager != null )
                    {
                    m_father.Commit( cManager, cManager.Position);
                    }
                }
            
            /// <summary>
            /// Alt+Up and Alt+Down are claimed as input keys so they reach the combo as ordinary
            /// input rather than being handled as dialog keys.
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

            /// <summary>
            /// The Tab key-up is swallowed and reported as handled. Up and Down while the list is
            /// dropped down skip the base key processing and return false; every other key message,
            /// and every non-key message, goes through the base method.
            /// </summary>
            protected override bool ProcessKeyMessage(
                                    ref System.Windows.Forms.Message m)
            {
                bool br = false;
                bool processIt = true;
                
                switch ( m.Msg )
                {
                    case NativeMethods.WM_KEYDOWN :
                    case NativeMethods.WM_KEYUP :
                        
                        if ( m.Msg == NativeMethods.WM_KEYUP &&
                             (int) m.WParam == (int )System.Windows.Forms.Keys.Tab )
                        {
                            br = true;
                            processIt = false;
                        }   
                        else
                        {
                            switch ( (Keys) (int) m.WParam )
                            {
                                case Keys.Up :
                                case Keys.Down :
                                    if (DroppedDown)
                                    {
                                        processIt = false;
                                    }
                                break;
                            }
                        }
                        break;

                }
                                
                if ( processIt )
                    br = base.ProcessKeyMessage (ref m);

                return br;
            }
            
        } // SCComboBox

    } //  end of DataGridComboBoxColumn class


}
