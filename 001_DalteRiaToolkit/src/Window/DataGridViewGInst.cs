using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Collections.Generic;

using static DalteRia.Toolkit.CrdGrpControlUtil;
using static DalteRia.Toolkit.ControlUtil;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// class to represent a custom Grid Control (derived from System.Windows.DataGridView) that supports the following actions: <br></br>
	///		* enter new entry - insert new line at end <br></br>
	///		* modify entry - make text editable and permit editing - the data will be updated within the model  <br></br>
	///		* delete entry - delete physically or logically the underlying GroupInstance line <br></br>
	///		* duplicate entry - create a new line ready to enter the new entry with the data inherited from the currently selected line <br></br>
	///	 <br></br>
	/// This class can only be instanciated in Visual Studio. The GroupInstance that it will contain must be loaded at runtime. <br></br>
	/// CODE-SAMPLE<br></br>
	/// // Initialize the controls and associate a GroupInstance with it :		<br></br>
	///	DataGridViewGInst dgv = this.dataGridViewGInst1			<br></br>
	///	dgv.AllowDeletion = true;						<br></br>
	///	dgv.GroupInstance = Application.GroupInstances["<see cref="DalteRia.Toolkit.Window.DataGridViewGInst"/> example"];	<br></br>
	///	dgv.AllowEdit = true;							<br></br>
	///	dgv.AllowUserToAddRows = false;						<br></br>
	///	dgv.BeginInit();							<br></br>
	///	for (int i = 0; i &lt; dgv.Columns.Count; i++)				<br></br>
	///	{									<br></br>
	///		Field field = Application.Groups["<see cref="DalteRia.Toolkit.Window.DataGridViewGInst"/> example LINES"].Fields[i];<br></br>
	///		if(field != null)						<br></br>
	///		{								<br></br>
	///			dgv.Columns[i].DataPropertyName = field.Name;		<br></br>
	///			dgv.Columns[i].HeaderText = field.Prompt;		<br></br>
	///			dgv.Columns[i].ReadOnly = !field.IsVisibleInList;	<br></br>
	///		}								<br></br>
	///	}									<br></br>
	///	dgv.EndInit();								<br></br>
	///".
	/// </summary>
	public class DataGridViewGInst : DataGridView, ICrdGrpControl, IRepControl, ILineListHandler, IUIConfiguration
	{
		private DataSourceGInst m_dataSourceGInst;
		private FieldSelector m_fldSelector;
		/// <summary>How deep moves of the current cell are nested: Mono's grid moves it itself within a move.</summary>
		private int m_iCellMoveDepth = 0;

		/// <summary>Construct a new DataGridView </summary>
		public DataGridViewGInst() : base()
		{
			m_fldSelector = new FieldSelector(this);
			m_dataSourceGInst = new DataSourceGInst(this, false);
			base.DataSource = m_dataSourceGInst;
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_dataSourceGInst != null) 
				{
					m_dataSourceGInst.Dispose();
					m_dataSourceGInst = null;
				}
				if (m_fldSelector != null)
				{
					m_fldSelector.Dispose();
					m_fldSelector = null;
				}
			}
			base.Dispose( disposing );
		}
		#region Group and Group Instance
		
		/// <summary>DataSourceGInst object that will be used by the ListViewGInst object</summary>
		[
			Description("Data Source attached to a group instance"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			Browsable(false)
		]
		protected virtual DataSourceGInst DataSourceGInst	{	get {	return m_dataSourceGInst;			}	}

		/// <summary>Application object containing the Group object and GroupInstance object represented by the control.</summary>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		Application ICrdGrpControl.Application	{	 get {	return DataSourceGInst.Application;	}	}
		
		/// <summary>
		/// CardGroup Unique Name containing the Group represented by the Data Source
		/// </summary>
		[
			Category("Data"),
			Description("Name of the CardGroup attached to the source"),
			Bindable(true),
			Browsable(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
			Editor(typeof(CrdGrpControlEditor), typeof(UITypeEditor))
		]
		public CrdGrpFullName CardGroupFullName	
		{
			get {	return DataSourceGInst.CardGroupFullName;	}
			set 
			{
				DataSourceGInst.CardGroupFullName = value;	
				if(DesignMode)
				{
					base.DataSource = null;
					base.DataSource = m_dataSourceGInst;
				}
				SetColumnsInfo();
			}
		}

		/// <summary>Triggers the ComponentChange event handler.</summary>
		void ICrdGrpControl.TriggerComponentChange() 	{	DataSourceGInst.TriggerComponentChange();		}

		void IRepControl.DalteRiaReInit()
		{
			DataSourceGInst.DalteRiaReInit();
			SetColumnsInfo();
		}

		void IRepControl.DalteRiaReset()
		{
			DataSourceGInst.DalteRiaReset();
		}

		/// <summary>Group which will be represented by this Data Source</summary>
		/// <value>Value is set to <c>null</c> if Cardgroup_itemnotfound.</value>
		[
			Browsable(false),
			Description("Group which will be represented by this Data Source"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual Group Group
		{
			get	{	return DataSourceGInst.Group;	}
		}

		/// <summary>GroupInstance represented by this Data Source</summary>
		/// <value>Value is set to <c>null</c> if the GroupInstance is not found.
		///  If set, the grid is redrawn entirely.</value>
		[
			Browsable(false),
			Description("GroupInstance represented by this Data Source"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual GroupInstance GroupInstance
		{
			get {	return DataSourceGInst.GroupInstance;	}
			set 
			{	
				DataSourceGInst.GroupInstance = value;

				// This will effectively act as a refresh
				base.DataSource = DataSourceGInst;
			}
		}
		/// <summary>property to define wether we should display the description of a choice, or a code</summary>
		/// <value>Value is set to <c>true</c> if the description of a choice should be displayed, <c>false</c> to display the code.</value>
		/// <remarks>the description of a choice is used only if this property is set to <c>true</c>, and a description exist within the choice list </remarks>
		[
			Browsable(true), 
			Category("Behavior"),
			Description("How to display a choice value")
		]
		public bool ShowDescription	
		{	
			get {	return DataSourceGInst.ShowDescription == DataSourceGInst.ShowDescriptionE.Always;	}	
			set {	DataSourceGInst.ShowDescription = value ? DataSourceGInst.ShowDescriptionE.Always : DataSourceGInst.ShowDescriptionE.Never;	}
		}
		#endregion

		#region Column info
		/// <summary>
		/// set the properties of the column for a specific field
		/// </summary>
		protected virtual void SetColumnInfo(DataGridViewColumn col, Field fld, bool bShowDescription)
		{
			if(col is DataGridViewComboBoxColumn)
			{
				ChoiceList choices = fld.ChoiceList;
				DataGridViewComboBoxColumn colcb = (DataGridViewComboBoxColumn)col;
				colcb.Items.Clear();
				for(int iItem = 0; iItem < choices.Count; iItem++)
				{
					string strText;

					if(bShowDescription)
					{
						strText = choices.GetDesc(iItem);
						if(strText == null || strText == string.Empty)
							strText = choices.GetCode(iItem);
					}
					else
						strText = choices.GetCode(iItem);
					colcb.Items.Add(strText);
				}
			}
			else if(fld.Type == FieldType.FieldTypeNumeric)
			{
				col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			}

			if(col is DataGridViewTextBoxColumn)
			{
				((DataGridViewTextBoxColumn)col).MaxInputLength = fld.MaxSize;
			}

			col.ReadOnly = !fld.IsSelectable || fld.IsPrimaryKey;
			col.Visible = fld.IsVisible;
		}

		/// <summary>
		/// set the properties for each field column
		/// </summary>
		protected virtual void SetColumnsInfo()
		{
			Group grp = Group;
			if(grp != null)
			{
				foreach(DataGridViewColumn col in this.Columns)
				{
					string strDataProperty = col.DataPropertyName;
					Field fld = strDataProperty == null ? null : grp.Fields[col.DataPropertyName];
					if(fld != null)
					{
						SetColumnInfo(col, fld, ShowDescription);
					}
				}
			}
		}

		#endregion
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			SetColumnsInfo();
		}

		private int FindColumnIndex(Field fld)
		{
			int iColumnIndex = -1;
			foreach(DataGridViewColumn col in this.Columns)
			{
				if(col.DataPropertyName == fld.Name)
				{
					iColumnIndex = col.Index;
					break;
				}
			}
			return iColumnIndex;
		}
		private int GetGInstLineFromRowIndex(int iRowIndex)
		{
			GroupInstance ginst = GroupInstance;
			DataSourceGInst sorg = DataSourceGInst;
			int iGInstLine = -1;
			if(iRowIndex >= 0 && iRowIndex < sorg.Count)
			{
				DataRowGInst row = sorg == null ? null : sorg[iRowIndex] as DataRowGInst;
				if(ginst != null && row != null)
				{
					iGInstLine = ginst.LineFromBookmark(row.Bookmark);
				}
			}
			return iGInstLine;
		}

		private void SetRowState(int iLineIndex, int iRowIndex)
		{
			if(GroupInstance != null && iLineIndex != -1 && GroupInstance.ThisLineState(iLineIndex) == LineState.LineStateDeleted)
			{
				DataSourceGInst sorg = DataSourceGInst;
				foreach(Field fld in sorg.Fields)
				{
					if(fld.IsPrimaryKey)
					{
						int iCol = FindColumnIndex(fld);
						if(iCol != -1)
						{
							Rows[iRowIndex].Cells[iCol].ReadOnly = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Mono's grid never raises RowValidating: there the row left is validated here, as the
		/// current cell moves to another row, and a row refused stays current. Nor does it take back
		/// the line of a new row left untouched: a move the user makes does. It cancels the new row's edit
		/// at every move, within the row too: a move within the row keeps the row's line. A move to the row past
		/// the line taken back (Tab past the new row's last cell) is not made: that row went with the line. The grid,
		/// having moved its current cell onto the new row as the line's row went, keeps that row's place for it: the
		/// current cell is moved onto the new row afresh, in its column, adding its line as any move onto it does.
		/// </summary>
		protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
		{
			m_iCellMoveDepth++;
			DataSourceGInst sorg = DataSourceGInst;
			bool bKeepNewLine = sorg != null && sorg.m_bKeepNewLine;
			bool bMonoMove = Type.GetType("Mono.Runtime") != null && CurrentCell != null;
			try
			{
				if(bMonoMove && sorg != null && rowIndex == CurrentCell.RowIndex)
					sorg.m_bKeepNewLine = true;
				if(bMonoMove && rowIndex >= 0 && rowIndex != CurrentCell.RowIndex)
				{
					if(m_iCellMoveDepth == 1)
						CancelNewLine(CurrentCell.RowIndex);
					if(rowIndex >= Rows.Count)
					{
						int iColumnIndex = CurrentCell.ColumnIndex;
						base.SetCurrentCellAddressCore(-1, -1, setAnchorCellAddress, false, false);
						base.SetCurrentCellAddressCore(iColumnIndex, NewRowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
						return false;
					}
					DataGridViewCellCancelEventArgs e = new DataGridViewCellCancelEventArgs(CurrentCell.ColumnIndex, CurrentCell.RowIndex);
					if(!EndEdit())
						return false;
					OnRowValidating(e);
					if(e.Cancel)
						return false;
				}
				return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
			}
			finally
			{
				if(sorg != null)
					sorg.m_bKeepNewLine = bKeepNewLine;
				m_iCellMoveDepth--;
			}
		}

		/// <summary>
		/// Takes back the line the new row added if the row given is its row and was left untouched. Where Mono's
		/// grid took that line's row for its new row (no row is left past the lines), it makes its new row again; the move of the
		/// current cell off the row taken back adds no line, as within a move.
		/// </summary>
		public void CancelNewLine(int iRowIndex)
		{
			int iCount = DataSourceGInst.Count;
			bool bTakenBack;
			m_iCellMoveDepth++;
			try
			{
				DataSourceGInst.CancelNew(iRowIndex);
				bTakenBack = DataSourceGInst.Count != iCount;
				if(bTakenBack && AllowUserToAddRows && Rows.Count <= DataSourceGInst.Count)
				{
					AllowUserToAddRows = false;
					AllowUserToAddRows = true;
				}
			}
			finally
			{
				m_iCellMoveDepth--;
			}
			// Outside a move, the current cell left on the new row, which then has no line, goes to the row above.
			if(m_iCellMoveDepth == 0 && bTakenBack && CurrentCell != null && CurrentCell.RowIndex == NewRowIndex && NewRowIndex > 0)
				CurrentCell = Rows[NewRowIndex - 1].Cells[CurrentCell.ColumnIndex];
		}

		/// <summary>
		/// Escape in any cell's edit while no row stands past the lines (Mono's grid took the new row's line's row
		/// for its new row): the grid's cancel, taking that line back, would lose its current cell with the row and
		/// then use it. The edited row's line is kept through the cancel, whose move onto the new row adds none, as
		/// within a move, and is taken back after it where the new row added it untouched; the grid gets back the
		/// keyboard it lost with its edit box. The Delete key's removal of the current row moves the current cell
		/// itself: onto the new row, that move adds no line, as within a move.
		/// </summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			DataSourceGInst sorg = DataSourceGInst;
			if(e.KeyCode == Keys.Delete)
			{
				m_iCellMoveDepth++;
				try
				{
					return base.ProcessDataGridViewKey(e);
				}
				finally
				{
					m_iCellMoveDepth--;
				}
			}
			if(e.KeyCode != Keys.Escape || !IsCurrentCellInEditMode || Rows.Count > sorg.Count)
				return base.ProcessDataGridViewKey(e);
			int iRowIndex = CurrentCell.RowIndex;
			bool bKeepNewLine = sorg.m_bKeepNewLine;
			bool bProcessed;
			sorg.m_bKeepNewLine = true;
			m_iCellMoveDepth++;
			try
			{
				bProcessed = base.ProcessDataGridViewKey(e);
			}
			finally
			{
				sorg.m_bKeepNewLine = bKeepNewLine;
				m_iCellMoveDepth--;
			}
			CancelNewLine(iRowIndex);
			Focus();
			return bProcessed;
		}

		/// <summary>
		/// when the control loose focus and the data has been updated, we need to validate the changes with the model
		/// </summary>
		protected override void	OnRowValidating(DataGridViewCellCancelEventArgs e)
		{
			base.OnRowValidating(e);
			if(!e.Cancel)
			{
				GroupInstance ginst = GroupInstance;
				int iGInstLine = GetGInstLineFromRowIndex(e.RowIndex);
				if(ginst != null && iGInstLine != -1)
				{
					if(ginst.ThisLineState(iGInstLine) != LineState.LineStateDeleted)
					{
						ginst.Group.SaveActiveGroupInstance();
						ginst.SaveLinePos();
						try
						{
							ginst.Select(false, false);
							ginst.SelectLine(iGInstLine, true, false);

							// Reset fields errors
							DataGridViewRow row = Rows[e.RowIndex];
							row.ErrorText = "";
							foreach(DataGridViewCell cell in row.Cells)
								cell.ErrorText = "";

							string strErr="";
							string strErrAgregated="";
							foreach(FieldInstance fldInst in ginst.FieldInstances)
							{
								if(fldInst.Field.Validate(ref strErr) != 0)
								{
									e.Cancel = true;
									int iCol = FindColumnIndex(fldInst.Field);
									if(iCol != -1)
									{
										row.Cells[iCol].ErrorText = strErr;
									}
									if(strErrAgregated != string.Empty)
										strErrAgregated += "\r\n";
									strErrAgregated += fldInst.Field.Prompt + ": " + strErr;
								}
							}
							
							if(e.Cancel)
							{
								row.ErrorText = strErrAgregated;
							}
							else
							{
								if(ginst.ValidActiveLine(true) != 0)
								{
									e.Cancel = true;
								}
							}
						}
						finally
						{
							ginst.RestoreLinePos(true);
							ginst.Group.RestoreActiveGroupInstance(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Hides the DataSource programming interface from Visual Studio.
		/// </summary>
		/// <value>Value should be an instance of the <see cref="DataSourceGInst"/> class, or inherit from it.</value>
		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new object DataSource
		{
			get {	return DataSourceGInst;	}
			set {	}
		}

		protected override void OnCellEnter(DataGridViewCellEventArgs e)
		{
			if(m_fldSelector != null && Group != null)
			{
				string strDataProperty = Columns[e.ColumnIndex].DataPropertyName;
				Field fld = strDataProperty == null ? null : Group.Fields[strDataProperty];
				if(fld != null)
				{
					m_fldSelector.Select(fld, true);
				}
			}
			base.OnCellEnter (e);
		}

		protected override void OnCellLeave(DataGridViewCellEventArgs e)
		{
			if(m_fldSelector != null && Group != null)
			{
				string strDataProperty = Columns[e.ColumnIndex].DataPropertyName;
				Field fld = strDataProperty == null ? null : Group.Fields[strDataProperty];
				if(fld != null)
				{
					m_fldSelector.Select(fld, false);
				}
			}
			base.OnCellLeave (e);
		}

		/// <summary>Event which is fired when a line is selected inside the list</summary>
		public event LineSelectedInListEventHandler LineSelectedInList;

		/// <summary>
		/// A line is added when the current cell is moved onto the new row. Mono's grid, ending or
		/// cancelling the new row's edit, moves onto it again itself within that move, or onto the row
		/// of the line just added: those moves add no line. With no row above the new row, the move off the
		/// row it takes out leaves the first column: the current cell goes back to the column entered.
		/// </summary>
		protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
		{
			if(m_iCellMoveDepth <= 1 && GetGInstLineFromRowIndex(NewRowIndex) == -1)
			{
				int iColumnIndex = CurrentCell == null ? -1 : CurrentCell.ColumnIndex;
				base.OnUserAddedRow(e);
				if(iColumnIndex != -1 && CurrentCell != null && CurrentCell.ColumnIndex != iColumnIndex)
					CurrentCell = Rows[CurrentCell.RowIndex].Cells[iColumnIndex];
			}
		}

		protected override void OnRowEnter(DataGridViewCellEventArgs e)
		{
			int iPrevLine = -1;
			int iNextLine = -1;
			
			base.OnRowEnter (e);
			
			if(CurrentRow != null)
			{
				iPrevLine = GetGInstLineFromRowIndex(CurrentRow.Index);
			}
			iNextLine = GetGInstLineFromRowIndex(e.RowIndex);

			m_evtArgLastRowChange = new LineSelectedInListEventArgs(iPrevLine, iNextLine);

			SetRowState(iNextLine, e.RowIndex);
		}

		/// <summary>Is used to store issuer of the event if there was a row change</summary>
		/// <value>
		///		-<c>null</c> if the DataRow didn't change.<br/>
		///		-Instance of LineSelectedInListEventArgs if the DataRow was changed.
		/// </value>
		private LineSelectedInListEventArgs m_evtArgLastRowChange = null;
		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged (e);
			if(m_evtArgLastRowChange != null)
			{
				OnLineSelectedInList(m_evtArgLastRowChange);
			}
			m_evtArgLastRowChange = null;
		}

		/// <summary>Select a physical line within the list</summary>
		public bool SelectLine(int iPos)
		{
			if(GroupInstance == null)
				return false;
			ClearSelection();

			DataGridViewRow row = Rows[iPos];
			if(row.Cells.Count > 0)
			{
				CurrentCell = row.Cells[0];
				row.Selected = true;
			}
			return true;
		}

		/// <summary>Insert a new line, either at the end or after the current line</summary>
		public bool InsertLine(bool bAtEnd)
		{
			if(GroupInstance == null) 
				return false;

			if(!AllowUserToAddRows)
			{
				DataSourceGInst.AddNew();

				DataGridViewRow row = Rows[Rows.Count - 1];
				if(row.Cells.Count > 0)
				{
					CurrentCell = row.Cells[0];
					CurrentCell.Selected = true;
				}
			}

			return true;
		}

		/// <summary>Create a new line, by duplicating the currently selected one</summary>
		public bool DuplicateLine()
		{
			if(GroupInstance == null) 
				return false;

			if(CurrentRow == null)
				return false;
			
			DataSourceGInst.AddDuplicate();

			DataGridViewRow row = Rows[NewRowIndex >= 0 ? Rows.Count - 2 : Rows.Count - 1];
			if(row.Cells.Count > 0)
			{
				CurrentCell = row.Cells[0];
				CurrentCell.Selected = true;
			}
			return true;
		}
		/// <summary>Physically delete the currently selected line</summary>
		public bool DeleteCurrentLine()
		{
			if(GroupInstance == null) 
				return false;

			if(CurrentRow != null && !CurrentRow.IsNewRow)
			{
				Rows.Remove(CurrentRow);
				return true;
			}

			return false;
		}

		/// <summary>Commit an entry</summary>
		public void CommitEdit()
		{
			base.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}
		
		/// <summary>Refresh the list when something has been modified</summary>
		void ILineListHandler.Refresh()
		{
			GroupInstance grpInst = GroupInstance;

			GroupInstance = null;
			GroupInstance = grpInst;
		}

		/// <summary>Associate a GroupInstance to the window - Should only be called at runtime</summary>
		public void AssociateGroupInstance(GroupInstance ginst)
		{
			GroupInstance = ginst;
		}

		public void OnLineSelectedInList(LineSelectedInListEventArgs e)
		{
			if(LineSelectedInList != null)
			{
				LineSelectedInList(this, e);
			}
		}

		public void BeginInit() {}
		public void EndInit() {}

		void IUIConfiguration.LoadState(UIConfigurationHelper helper, XmlNode node)
		{
			string version = helper.GetNodeAttribute(node, "VERSION");
			if(version != null && version == "1")
			{
				foreach(DataGridViewColumn col in this.Columns)
				{
					XmlNode colNode = helper.FindNode(node, "col" + col.Name);
					string width = helper.GetNodeAttribute(colNode, "WIDTH");
					int w;
					if(width != null && int.TryParse(width, out w))
					{
						col.Width = w;
					}
					string di = helper.GetNodeAttribute(colNode, "DISPLAYINDEX");
					int index;
					if(di != null && int.TryParse(di, out index))
					{
						col.DisplayIndex = index;
					}
				}
			}
		}
		void IUIConfiguration.SaveState(UIConfigurationHelper helper, XmlNode node)
		{
			node.RemoveAll();
			helper.SetNodeAttribute(node, "VERSION", "1");
			foreach(DataGridViewColumn col in this.Columns)
			{
				XmlNode colNode = helper.FindNode(node, "col" + col.Name);
				helper.SetNodeAttribute(colNode, "WIDTH", col.Width.ToString());
				helper.SetNodeAttribute(colNode, "DISPLAYINDEX", col.DisplayIndex.ToString());
			}
		}
	}
}
