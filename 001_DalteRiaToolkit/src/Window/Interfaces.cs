/*
 * The interfaces and delegates that the Window controls implement and raise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DalteRia.Toolkit.Window
{
	/// <summary>A control whose layout UIConfigurationHelper saves to XML and restores.</summary>
	public interface IUIConfiguration
	{
		void LoadState(UIConfigurationHelper helper, XmlNode node);
		void SaveState(UIConfigurationHelper helper, XmlNode node);
	}

	/// <summary>A control that lists the lines of a group instance.</summary>
	public interface ILineListHandler
	{
		void Refresh();
	}

	/// <summary>A selection buffer: the items a user picked, to add, refresh, delete and move through.</summary>
	public interface ISelectionBufferUI
	{
		void AddItemToSelectionBuffer(GroupInstance ginstSB, bool bDuplicate);
		void RefreshItemInSelectionBuffer(GroupInstance ginstData);
		void DeleteItemFromSelectionBuffer(bool bReselect);
		int GetItemCount();
		int GetCurrentItem();
		bool SelectItem(int iPos);
	}

	/// <summary>The editing part of a DataGridColumn that another control does.</summary>
	public interface IDataGridColumn : IDisposable
	{
		void SetDataGridInColumn(DataGrid dataGrid);
		void UnsetDataGridInColumn(DataGrid dataGrid);
		void Edit(CurrencyManager dataSource, int iRowNum, Rectangle bounds, bool bReadOnly, string strInstantText, bool bCellIsVisible);
		void Abort(int iRowNum);
		bool Commit(CurrencyManager dataSource, int iRowNum);
		void ConcedeFocus();
		bool GetListDescription();
		void SetListDescription(bool value);
		bool GetShowDescription();
		void SetShowDescription(bool value);
		int GetMinimumHeight();
		int GetPreferredHeight(Graphics g, object value);
		Size GetPreferredSize(Graphics g, object value);
		bool Paint(Graphics gr, Rectangle bounds, CurrencyManager source, int iRowNum, Brush backBrush, Brush foreBrush, bool bAlignToRight);
		bool Paint(Graphics gr, Rectangle bounds, CurrencyManager source, int iRowNum, bool bAlignToRight);
	}

	public delegate void LineSelectedEventHandler(object sender, LineSelectedEventArgs e);
	public delegate void FieldSelectedEventHandler(object sender, FieldSelectedEventArgs e);
	public delegate void BeforeSelectingLineEventHandler(object sender, BeforeSelectingLineEventArgs e);
	public delegate void LineDeletedEventHandler(object sender, EventArgs e);
	public delegate void LineInsertedEventHandler(object sender, EventArgs e);
	public delegate void LineSelectedInListEventHandler(object sender, LineSelectedInListEventArgs e);

	/// <summary>Keeps which field has the input focus.</summary>
	public class FieldSelector : IDisposable
	{
		Control m_ctl;

		static Field m_fldCurrent;

		public FieldSelector(Control ctl) { m_ctl = ctl; }

		/// <summary>The field whose control has the focus, if any.</summary>
		public static Field Current
		{
			get { return m_fldCurrent; }
		}

		public void Select(Field fld, bool bSelect)
		{
			if (bSelect)
				m_fldCurrent = fld;
			else if (m_fldCurrent == fld)
				m_fldCurrent = null;
		}

		public void Dispose() { m_ctl = null; }
	}

	/// <summary>Texts of a form's items from its resources ("name.Property").</summary>
	public class ControlTextTranslator
	{
		readonly System.Resources.ResourceManager m_res;

		public ControlTextTranslator(System.Resources.ResourceManager res) { m_res = res; }

		public string GetItemText(string strName, string strProperty)
		{
			return m_res == null ? null : m_res.GetString(strName + "." + strProperty);
		}
	}

	/// <summary>A list-view item for one line of a group instance.</summary>
	public class ListViewLineItem : ListViewItem
	{
		readonly int m_iLineBookmark;

		public ListViewLineItem(int iLineBookmark) { m_iLineBookmark = iLineBookmark; }

		public int LineBookmark
		{
			get { return m_iLineBookmark; }
		}
	}

	/// <summary>A list view over the lines of a group instance, a column per visible field.</summary>
	public class ListViewGInst : ListView
	{
		GroupInstance m_ginst;

		public ListViewGInst()
		{
			View = View.Details;
			FullRowSelect = true;
		}

		Field m_fldAutoRenum;

		/// <summary>The field renumbered by 10 when lines come into this list.</summary>
		public Field AutoRenumField
		{
			get { return m_fldAutoRenum; }
			set { m_fldAutoRenum = value; }
		}

		public GroupInstance GroupInstance
		{
			get { return m_ginst; }
			set
			{
				m_ginst = value;
				Items.Clear();
				Columns.Clear();
				if (m_ginst == null)
					return;
				m_ginst.Select(false, false);
				foreach (Field fld in m_ginst.Group.Fields)
					if (fld.IsVisible)
						Columns.Add(fld.Prompt, 100);
				m_ginst.SaveLinePos();
				for (int i = 0; i < m_ginst.LineCount; i++)
					if (m_ginst.ThisLineState(i) != LineState.Deleted)
					{
						m_ginst.SelectLine(i, false, false);
						InsertItem(-1, false);
					}
				m_ginst.RestoreLinePos(false);
			}
		}

		/// <summary>Adds an item for the current line at iPos (-1: at the end).</summary>
		public void InsertItem(int iPos, bool bSelect)
		{
			int iLine = m_ginst.CurrentLine;
			ListViewLineItem item = new ListViewLineItem(m_ginst.LineBookmark(iLine));
			bool bFirst = true;
			foreach (Field fld in m_ginst.Group.Fields)
				if (fld.IsVisible)
				{
					string str = m_ginst.GetFieldValue(fld, iLine, true);
					if (bFirst) item.Text = str; else item.SubItems.Add(str);
					bFirst = false;
				}
			if (iPos < 0 || iPos > Items.Count)
				Items.Add(item);
			else
				Items.Insert(iPos, item);
			item.Selected = bSelect;
		}
	}
}
