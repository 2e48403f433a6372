/*
 * A card group's group instance as a bindable list of DataRowGInst rows (one per line not
 * deleted), the data source of DataGridViewGInst and of the web grids. Rows are found again by
 * line bookmark; new rows, duplicates and removals go to the group instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DalteRia.Toolkit
{
	public class DataSourceGInst : CrdGrpControlUtil, IBindingList, ITypedList
	{
		/// <summary>When a choice field shows its description instead of its code.</summary>
		public enum ShowDescriptionE { Always, Never, NotOnEdit }

		readonly Dictionary<int, DataRowGInst> m_rows = new Dictionary<int, DataRowGInst>();
		string m_strSort;

		/// <summary>The row of the line being added, until its edit ends.</summary>
		internal DataRowGInst m_ginstRowNewLine;

		public DataSourceGInst(object parent, bool bResDispenserOnly) : base(parent, bResDispenserOnly)
		{
			ShowDescription = ShowDescriptionE.NotOnEdit;
		}

		public ShowDescriptionE ShowDescription { get; set; }

		public event ListChangedEventHandler ListChanged;

		/// <summary>The group's fields, in order: one column each.</summary>
		public Field[] Fields
		{
			get
			{
				Group grp = Group;
				return grp == null ? new Field[0] : grp.Fields.Cast<Field>().ToArray();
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

		/// <summary>"FIELD" or "FIELD DESC": the order the rows are listed in.</summary>
		public string Sort
		{
			get { return m_strSort; }
			set
			{
				m_strSort = value;
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}

		List<int> Bookmarks()
		{
			GroupInstance ginst = GroupInstance;
			var bmks = new List<int>();
			if (ginst == null)
				return bmks;
			for (int i = 0; i < ginst.LineCount; i++)
				if (ginst.ThisLineState(i) != LineState.Deleted)
					bmks.Add(ginst.LineBookmark(i));
			if (!string.IsNullOrEmpty(m_strSort))
			{
				string[] parts = m_strSort.Trim().Split(' ');
				Field fld = Group.Fields.Find(parts[0]);
				if (fld != null)
				{
					bool desc = parts.Length > 1 && parts[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
					Func<int, string> key = b => ginst.GetFieldValue(fld, ginst.LineFromBookmark(b), false);
					bmks = (desc ? bmks.OrderByDescending(key, StringComparer.Ordinal) : bmks.OrderBy(key, StringComparer.Ordinal)).ToList();
				}
			}
			return bmks;
		}

		DataRowGInst Row(int bmk)
		{
			DataRowGInst row;
			if (!m_rows.TryGetValue(bmk, out row))
				m_rows[bmk] = row = new DataRowGInst(this, bmk);
			return row;
		}

		public int Count { get { return Bookmarks().Count; } }

		public object this[int index]
		{
			get { return Row(Bookmarks()[index]); }
			set { throw new NotSupportedException(); }
		}

		public int IndexOf(DataRowGInst row) { return Bookmarks().IndexOf(row.Bookmark); }

		public int IndexOf(object value) { DataRowGInst row = value as DataRowGInst; return row == null ? -1 : IndexOf(row); }

		public bool Contains(object value) { return IndexOf(value) >= 0; }

		public virtual void OnListChanged(ListChangedEventArgs e)
		{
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
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, IndexOf(row)));
			return row;
		}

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
			int index = IndexOf(row);
			int line = ginst.LineFromBookmark(row.Bookmark);
			if (line < 0)
				return;
			ginst.SelectLine(line, false, false);
			ginst.DeleteLine();
			m_rows.Remove(row.Bookmark);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		public void Remove(object value) { DataRowGInst row = value as DataRowGInst; if (row != null) Remove(row); }

		public void RemoveAt(int index) { Remove((DataRowGInst)this[index]); }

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
			Field[] flds = Fields;
			var props = new PropertyDescriptor[flds.Length];
			for (int i = 0; i < flds.Length; i++)
				props[i] = new DataRowGInstPropertyDescriptor(flds[i].Name, flds[i].Prompt, i, typeof(string), false);
			return new PropertyDescriptorCollection(props);
		}

		public string GetListName(PropertyDescriptor[] listAccessors) { Group grp = Group; return grp == null ? "" : grp.Name; }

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

		public IEnumerator GetEnumerator() { return Bookmarks().Select(Row).ToList().GetEnumerator(); }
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
