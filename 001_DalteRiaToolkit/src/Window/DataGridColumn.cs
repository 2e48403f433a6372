/*
 * A grid text box column that can take one of three styles, and for the date and combo styles
 * hands editing, committing, sizing and painting to a helper object. When no helper is set it
 * falls back to the ordinary text box behaviour. Setting ColStyle tears down the old helper,
 * builds the new one around this column, and hooks it into the grid the owning table is attached
 * to. The public wrappers at the end make protected base members callable from outside the class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DalteRia.Toolkit.Window;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Summary description for DataGridColumn.
	/// </summary>
	public class DataGridColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Only CS_DATE and CS_COMBO get a helper object; CS_STD keeps the plain text box column.
		/// </summary>
		public enum ColStyleE : int
		{
			CS_STD		= 0,
			CS_COMBO	= 1,
			CS_DATE		= 2

		}

		/// <summary>
		/// Null means standard style, and every override below checks it to choose between the
		/// helper and the base class.
		/// </summary>
		private IDataGridColumn	m_base;
		private ColStyleE		m_eStyle;
		private Field			m_fld;
		private GridDataTable	m_father;

		public DataGridColumn( PropertyDescriptor prop, Field fld, GridDataTable father,
								ColStyleE eStyle ): base(prop)
		{
			m_base		= null;
			m_fld		= fld;
			m_father	= father;
			// The constructor goes through the property so the helper gets built. m_eStyle starts
			// at CS_STD, so passing CS_STD changes nothing and leaves m_base null, while CS_DATE
			// builds a date helper.
			this.ColStyle = eStyle;
		}

		public ColStyleE ColStyle
		{
			get{ return m_eStyle; }
			set{	
				// Assigning the current style again is a no-op, so the existing helper is not
				// rebuilt.
				if( m_eStyle != value )
				{				
					// The old helper is detached from the attached grid before it is disposed, so
					// the grid no longer points at a disposed editor.
					if( m_base != null )
					{
						// Detach from datagrid
						if( m_father.AttachedDataGrid != null )
							m_base.UnsetDataGridInColumn( m_father.AttachedDataGrid );

						m_base.Dispose();
						m_base = null;
					}

					switch( value )
					{
						case ColStyleE.CS_DATE	:
							m_base = new DataGridDateTimeColumn(m_fld, m_father, this );
							break;
						case ColStyleE.CS_COMBO :
							m_base = new DataGridComboBoxColumn(m_fld, m_father, this );
							break;
					}

					// For CS_STD no case matches, so m_base stays null and the base class handles
					// everything from then on.
					m_eStyle = value;

					// Attach new style into the datagrid
					if( m_father.AttachedDataGrid != null )
					{
						if( m_base != null )
							m_base.SetDataGridInColumn( m_father.AttachedDataGrid );

						// The grid is refreshed so cells repaint with the new style right away.
						m_father.AttachedDataGrid.Refresh();
					}
				}
			}
		}

		#region Override function

		#region DataGridTextBoxColumn
		override protected void SetDataGridInColumn(DataGrid dataGrid)
		{
			// Mono also hands on a table style's grid while the style has none yet (null); .NET never does.
			if( dataGrid == null )
				return;
			// When a helper exists, only the helper is bound to the grid and the base class is
			// not.
			if( m_base != null  )
				m_base.SetDataGridInColumn( dataGrid );
			else
				base.SetDataGridInColumn( dataGrid );
		}

		override protected void Edit( CurrencyManager dataSource, int iRowNum,
										System.Drawing.Rectangle bounds, 
										bool bReadOnly, 
										string strInstantText,
										bool bCellIsVisible )
		{
			if( m_base != null  )
				m_base.Edit( dataSource, iRowNum, bounds, bReadOnly, strInstantText, bCellIsVisible );
			else
			{
				// Apply max length and key type mask
				TextBox.MaxLength		= m_fld.MaxSize;
				// CHAR fields are forced to upper case as they are typed; every other field type
				// keeps the case the user types.
				TextBox.CharacterCasing	= m_fld.Type == FieldType.CHAR ? CharacterCasing.Upper : CharacterCasing.Normal;
				base.Edit( dataSource, iRowNum, bounds, bReadOnly, strInstantText, bCellIsVisible );
			}
		}	

		override protected void Abort(int iRowNum)
		{
			if( m_base != null  )
				m_base.Abort( iRowNum );
			else
				base.Abort( iRowNum );
		}

		override protected bool Commit( CurrencyManager dataSource, int iRowNum)
		{
			bool bRet;
			// The helper's result replaces the base result, so it decides whether the edit is
			// accepted.
			if( m_base != null )			
				bRet = m_base.Commit( dataSource, iRowNum );
			else
				bRet = base.Commit( dataSource, iRowNum );

			return bRet;
		}

		override protected void ConcedeFocus()
		{
			if( m_base != null  )
				m_base.ConcedeFocus( );
			else
				base.ConcedeFocus();
		}	
		
		/// <summary>
		/// DataGridComboDescColumn ListDescription Indicates if the description of the list item are shown
		/// </summary>
		public bool		ListDescription
		{
			// With no helper, both description properties read true and their setters do nothing.
			get { return ( (m_base != null) ? m_base.GetListDescription(): true ); }
			set	{ if( m_base != null ) m_base.SetListDescription( value );  }
		}
		#endregion Properties

		/// <summary>
		/// DataGridComboDescColumn ShowDescription Indicates if the description is shown
		/// </summary>
		public bool		ShowDescription
		{
			get { return ( (m_base != null) ? m_base.GetShowDescription(): true ); }
			set	{ if( m_base != null ) m_base.SetShowDescription( value );  }
		}

		#region DataGridColumnStyle
		override protected int	GetMinimumHeight()
		{
			int iHeight;

			if( m_base != null  )
				iHeight = m_base.GetMinimumHeight( );
			else
				iHeight = base.GetMinimumHeight();
			
			return iHeight;	
		}

		override protected int	GetPreferredHeight(Graphics g, object value)
		{
			int iHeight;

			if( m_base != null  )
				iHeight = m_base.GetPreferredHeight( g, value );
			else
				iHeight = base.GetPreferredHeight(g, value);

			return iHeight;	
		}

		override protected	Size GetPreferredSize(Graphics g, object value)
		{
			Size size;
			
			if( m_base != null  )
				size = m_base.GetPreferredSize( g, value );
			else
				size = base.GetPreferredSize(g, value);

			return size;	
		}

		override protected	void Paint( Graphics gr, Rectangle bounds, CurrencyManager source,
										int iRowNum, Brush backBrush, Brush foreBrush,
										bool bAlignToRight	)
		{
			// The helper returns false when it does not draw the cell itself, and the base text
			// drawing is then used instead.
			if( m_base == null || !m_base.Paint(gr, bounds, source, iRowNum, backBrush, foreBrush, bAlignToRight) )
				base.Paint(gr, bounds, source, iRowNum, backBrush, foreBrush, bAlignToRight);
		}
		override protected	void Paint( Graphics gr, Rectangle bounds, CurrencyManager source,
										int iRowNum, bool bAlignToRight	)
		{
			if( m_base == null || !m_base.Paint(gr, bounds, source, iRowNum, bAlignToRight) )
				base.Paint(gr, bounds, source, iRowNum, bAlignToRight);
		}
		override protected	void Paint( Graphics gr, Rectangle bounds, CurrencyManager source,
										int iRowNum	)
		{
			// This overload always paints left-aligned by passing false for bAlignToRight.
			if( m_base == null || !m_base.Paint(gr, bounds, source, iRowNum, false) )
				base.Paint(gr, bounds, source, iRowNum, false);
		}
		#endregion
		#endregion Override functions

		/// <summary>
		/// Notify that the column started editing with the specified control
		/// </summary>
		public void ColumnStartedEditing( Control ctl )
		{
			// These wrappers only widen access to the protected base members and add no logic of
			// their own.
			base.ColumnStartedEditing(ctl);
		}

		/// <summary>
		/// Set the value of the column at the specified row
		/// </summary>
		public void SetColumnValueAtRow( CurrencyManager dataSource, int iRowNum, Object strValue  )
		{
			base.SetColumnValueAtRow(dataSource, iRowNum, strValue);
		}

		/// <summary>
		/// Get the value of the column at the specified row
		/// </summary>
		public Object GetColumnValueAtRow( CurrencyManager dataSource, int iRowNum )
		{
			return base.GetColumnValueAtRow(dataSource, iRowNum);
		}
	}
}
