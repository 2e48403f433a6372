/*
 * A card group's group instance as a bindable list of DataRowGInst rows (one per line not
 * deleted), the data source of DataGridViewGInst and of the web grids. Rows are found again by
 * line bookmark; new rows, duplicates and removals go to the group instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DalteRia.Toolkit
{
	public class DataSourceGInst : CrdGrpControlUtil, IBindingList, ITypedList, ICancelAddNew
	{
		/// <summary>When a choice field shows its description instead of its code.</summary>
		public enum ShowDescriptionE { Always, Never, NotOnEdit }

		readonly Dictionary<int, DataRowGInst> m_rows = new Dictionary<int, DataRowGInst>();
		string m_strSort;
		ShowDescriptionE m_eShowDescription;

		/// <summary>The row of the line being added, until its edit ends.</summary>
		internal DataRowGInst m_ginstRowNewLine;
		/// <summary>Whether a value of the new line's row was set.</summary>
		bool m_bNewLineEdited;
		/// <summary>Set while the current cell moves within a row: Mono's grid cancels the new row's edit at each move.</summary>
		internal bool m_bKeepNewLine;

		public DataSourceGInst(object parent, bool bResDispenserOnly) : base(parent, bResDispenserOnly)
		{
			ShowDescription = ShowDescriptionE.NotOnEdit;
		}

		public ShowDescriptionE ShowDescription
		{
			get { return m_eShowDescription; }
			set { m_eShowDescription = value; }
		}

		public event ListChangedEventHandler ListChanged;

		/// <summary>The group's fields, in order: one column each.</summary>
		public Field[] Fields
		{
			get
			{
				Group grp = Group;
				if (grp == null)
					return new Field[0];
				Field[] arrFlds = new Field[grp.Fields.Count];
				for (int i = 0; i < arrFlds.Length; i++)
					arrFlds[i] = grp.Fields[i];
				return arrFlds;
			}
		}

		public void DalteRiaReInit() { OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1)); }

		public void DalteRiaReset()
		{
			m_rows.Clear();
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		/// <summary>Takes the group's active instance when none is set.</summary>
		public void AutoAssociateGroupInstance(object reserved)
		{
			Group grp = Group;
			if (GroupInstance == null && grp != null)
				GroupInstance = grp.ActiveGroupInstance;
		}

		/// <summary>"FIELD" or "FIELD DESC": the order the rows are listed in, applied as it is set.</summary>
		public string Sort
		{
			get { return m_strSort; }
			set
			{
				m_strSort = value;
				OrderLines();
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}

		/// <summary>The bookmarks of the lines not deleted, in their order.</summary>
		List<int> Bookmarks()
		{
			GroupInstance ginst = GroupInstance;
			List<int> arrBmks = new List<int>();
			if (ginst == null)
				return arrBmks;
			for (int i = 0; i < ginst.LineCount; i++)
				if (ginst.ThisLineState(i) != LineState.Deleted)
					arrBmks.Add(ginst.LineBookmark(i));
			return arrBmks;
		}

		/// <summary>
		/// Orders the group instance's lines themselves as the sort lists them (a stable sort), so that a
		/// row's position in the list is its line's among the lines not deleted, as the grids' paging takes
		/// it. The web grid sets the sort as it binds: its rows keep their lines until it binds again.
		/// </summary>
		void OrderLines()
		{
			GroupInstance ginst = GroupInstance;
			List<int> arrBmks = Bookmarks();
			string[] arrParts = (m_strSort == null) ? new string[0] : m_strSort.Trim().Split(' ');
			Field fld = (ginst == null || arrParts.Length == 0 || arrParts[0] == string.Empty) ? null : Group.Fields.Find(arrParts[0]);
			if (fld == null)
				return;
			int iSign = (arrParts.Length > 1 && string.Compare(arrParts[1], "DESC", true) == 0) ? -1 : 1;
			// The keys are read once, then sorted with their bookmarks.
			List<int> arrSorted = new List<int>(arrBmks);
			List<string> arrKeys = new List<string>(arrBmks.Count);
			foreach (int iBmk in arrBmks)
				arrKeys.Add(ginst.GetFieldValue(fld, ginst.LineFromBookmark(iBmk), false));
			for (int i = 1; i < arrSorted.Count; i++)
			{
				for (int j = i; j > 0 && iSign * string.CompareOrdinal(arrKeys[j - 1], arrKeys[j]) > 0; j--)
				{
					int iBmk = arrSorted[j];
					arrSorted[j] = arrSorted[j - 1];
					arrSorted[j - 1] = iBmk;
					string strKey = arrKeys[j];
					arrKeys[j] = arrKeys[j - 1];
					arrKeys[j - 1] = strKey;
				}
			}
			bool bSameOrder = true;
			for (int i = 0; i < arrSorted.Count; i++)
				bSameOrder = bSameOrder && arrSorted[i] == arrBmks[i];
			if (!bSameOrder)
			{
				// Each line in turn goes after the last one; the current line stays the same line.
				int iCurBmk = ginst.CurrentLine < 0 ? -1 : ginst.LineBookmark(ginst.CurrentLine);
				foreach (int iBmk in arrSorted)
				{
					ginst.SelectLine(ginst.LineFromBookmark(iBmk), false, false);
					ginst.MoveLineTo(ginst.LineCount - 1);
				}
				ginst.SelectLine(ginst.LineFromBookmark(iCurBmk), false, false);
			}
		}

		DataRowGInst Row(int iBmk)
		{
			DataRowGInst row;
			if (!m_rows.TryGetValue(iBmk, out row))
				m_rows[iBmk] = row = new DataRowGInst(this, iBmk);
			return row;
		}

		public int Count { get { return Bookmarks().Count; } }

		public object this[int iIndex]
		{
			get { return Row(Bookmarks()[iIndex]); }
			set { throw new NotSupportedException(); }
		}

		public int IndexOf(DataRowGInst row) { return Bookmarks().IndexOf(row.Bookmark); }

		public int IndexOf(object value)
		{
			DataRowGInst row = value as DataRowGInst;
			return row == null ? -1 : IndexOf(row);
		}

		public bool Contains(object value) { return IndexOf(value) >= 0; }

		public virtual void OnListChanged(ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemChanged && m_ginstRowNewLine != null && e.NewIndex == IndexOf(m_ginstRowNewLine))
				m_bNewLineEdited = true;
			if (ListChanged != null)
				ListChanged(this, e);
		}

		/// <summary>Adds a blank line at the end; its row is the new line until its edit ends.</summary>
		public object AddNew()
		{
			GroupInstance ginst = GroupInstance;
			if (ginst == null)
				return null;
			ginst.Select(false, false);
			ginst.AddBlankLine(true);
			DataRowGInst row = Row(ginst.LineBookmark(ginst.CurrentLine));
			m_ginstRowNewLine = row;
			m_bNewLineEdited = false;
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, IndexOf(row)));
			return row;
		}

		/// <summary>Takes back the line just added if it is the one given and no value of its row was set.</summary>
		public void CancelNew(int itemIndex)
		{
			DataRowGInst row = m_ginstRowNewLine;
			if (row != null && !m_bNewLineEdited && !m_bKeepNewLine && IndexOf(row) == itemIndex)
			{
				m_ginstRowNewLine = null;
				Remove(row);
			}
		}

		public void EndNew(int itemIndex) { }

		/// <summary>Adds a copy of the current line.</summary>
		public void AddDuplicate()
		{
			GroupInstance ginst = GroupInstance;
			if (ginst == null || ginst.CurrentLine < 0)
				return;
			ginst.Select(false, false);
			ginst.DuplicateLine();
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, IndexOf(Row(ginst.LineBookmark(ginst.CurrentLine)))));
		}

		public void Remove(DataRowGInst row)
		{
			GroupInstance ginst = GroupInstance;
			int iIndex = IndexOf(row);
			int iLine = ginst.LineFromBookmark(row.Bookmark);
			if (iLine < 0)
				return;
			ginst.SelectLine(iLine, false, false);
			ginst.DeleteLine();
			m_rows.Remove(row.Bookmark);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, iIndex));
		}

		public void Remove(object value)
		{
			DataRowGInst row = value as DataRowGInst;
			if (row != null)
				Remove(row);
		}

		public void RemoveAt(int iIndex) { Remove((DataRowGInst)this[iIndex]); }

		/// <summary>Checks the current line's fields; those in error go into the table with their message.</summary>
		public bool IsLineValid(Hashtable hashFldInError)
		{
			GroupInstance ginst = GroupInstance;
			foreach (Field fld in Fields)
			{
				string strErr = null;
				if (fld.Validate(ref strErr) != 0 && !hashFldInError.Contains(fld.Name))
					hashFldInError.Add(fld.Name, strErr);
			}
			return hashFldInError.Count == 0;
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			Field[] arrFlds = Fields;
			PropertyDescriptor[] arrProps = new PropertyDescriptor[arrFlds.Length];
			for (int i = 0; i < arrFlds.Length; i++)
				arrProps[i] = new DataRowGInstPropertyDescriptor(arrFlds[i].Name, arrFlds[i].Prompt, i, typeof(string), false);
			return new PropertyDescriptorCollection(arrProps);
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			Group grp = Group;
			return grp == null ? "" : grp.Name;
		}

		public bool AllowEdit { get { return true; } }
		public bool AllowNew { get { return GroupInstance != null; } }
		public bool AllowRemove { get { return GroupInstance != null; } }
		public bool SupportsChangeNotification { get { return true; } }
		public bool SupportsSearching { get { return false; } }
		public bool SupportsSorting { get { return false; } }
		public bool IsSorted { get { return !string.IsNullOrEmpty(m_strSort); } }
		public PropertyDescriptor SortProperty { get { return null; } }
		public ListSortDirection SortDirection { get { return ListSortDirection.Ascending; } }
		public bool IsReadOnly { get { return false; } }
		public bool IsFixedSize { get { return false; } }
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this; } }

		public IEnumerator GetEnumerator()
		{
			ArrayList arrRows = new ArrayList();
			foreach (int iBmk in Bookmarks())
				arrRows.Add(Row(iBmk));
			return arrRows.GetEnumerator();
		}
		public void CopyTo(Array array, int index) { foreach (object row in this) array.SetValue(row, index++); }
		public int Add(object value) { throw new NotSupportedException(); }
		public void Clear() { throw new NotSupportedException(); }
		public void Insert(int index, object value) { throw new NotSupportedException(); }
		public void AddIndex(PropertyDescriptor property) { }
		public void ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
		public int Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
		public void RemoveIndex(PropertyDescriptor property) { }
		public void RemoveSort() { Sort = null; }
	}
}
