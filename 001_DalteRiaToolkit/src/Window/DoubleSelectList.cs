using System;
using System.Windows.Forms;
using DalteRia.Toolkit.Window;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// a class to manage a double list of values :<br/>
	/// - the left list is the source list<br/>
	/// - the right list is the target list where lines are copied according to the following rules :<br/>
	/// We provide 2 action buttons (Add & Remove), the actuel add will be call when the user click one or multiple lines in the source list :<br/>
	/// - all lines from the source list for which the field value is NOT present in the dest list and not currently deleted (with eventually a rule) will be copied <br/> 
	/// over the target list <br/>
	/// - all those lines will be de-selected from the source list to avoid copy those lines next time the user presses the button, meaning that <br/> 
	/// regardless the correct of an entry (because of mandatory fields per example), the user can't copy the entry next time the user press the button <br/> 
	/// without at first correct the entry. The class will select the target line after from the copy and focus the fist child control of <br/> 
	/// the target list parent container to continue the entry <br/>
	///  <br/>
	/// NOTE :<br/> 
	/// -  the target list is a parent of the master list, that mean the autonumber field (if any) will be automatically managed by the class in <br/>
	///  increment by 10 from the maximum autonumber field value of the target list<br/>
	/// - similarly, the autonumber field should not appear in either of the 3 associated grids<br/>
	/// </summary>
	public class DoubleSelectList : IDisposable
	{
		private ListViewGInst m_lvAvailable;
		private ListViewGInst m_lvSelected;
		private Button m_butAdd;
		private Button m_butRemove;
		private bool m_bAvPhysRemoved;
		private bool m_bSelPhysRemoved;

		public DoubleSelectList(ListViewGInst lvAvailable, bool bAvPhysRemoved, ListViewGInst lvSelected, bool bSelPhysRemoved, 
								Button butAdd, Button butRemove)
		{
			m_lvAvailable = lvAvailable;
			m_bAvPhysRemoved = bAvPhysRemoved;
			m_lvSelected = lvSelected;
			m_bSelPhysRemoved = bSelPhysRemoved;
			
			m_butAdd = butAdd;
			m_butRemove = butRemove;
			if(m_butAdd != null)
			{
				m_butAdd.Click += new EventHandler(this.OnAddClick);
				m_butAdd.Enabled = m_lvAvailable.SelectedItems.Count != 0;
			}
			if(m_butRemove != null)
			{
				m_butRemove.Click += new EventHandler(this.OnRemoveClick);
				m_butRemove.Enabled = m_lvSelected.SelectedItems.Count != 0;
			}
			
			// Capture Add & Remove button when the list has the focus and a double click is done
			if(m_lvAvailable != null)
			{
				m_lvAvailable.SelectedIndexChanged += new EventHandler(this.OnAvailableSelIndexChanged);
				m_lvAvailable.DoubleClick += new EventHandler(this.OnAddClick);
			}
			if(m_lvSelected != null)
			{
				m_lvSelected.SelectedIndexChanged += new EventHandler(this.OnSelectedSelIndexChanged);
				m_lvSelected.DoubleClick += new EventHandler(this.OnRemoveClick);
			}
		}

		public void Dispose()
		{
			if(m_butAdd != null)
			{
				m_butAdd.Click -= new EventHandler(this.OnAddClick);
			}
			if(m_butRemove != null)
			{
				m_butRemove.Click -= new EventHandler(this.OnRemoveClick);
			}
			
			if(m_lvAvailable != null)
			{
				m_lvAvailable.SelectedIndexChanged -= new EventHandler(this.OnAvailableSelIndexChanged);
				m_lvAvailable.DoubleClick -= new EventHandler(this.OnAddClick);
			}
			if(m_lvSelected != null)
			{
				m_lvSelected.SelectedIndexChanged -= new EventHandler(this.OnSelectedSelIndexChanged);
				m_lvSelected.DoubleClick -= new EventHandler(this.OnRemoveClick);
			}
		}

		public static int GetMaxFieldValuei(GroupInstance ginst, Field fld)
		{
			int iMax = 0;
			ginst.SaveLinePos();
			for(int i = 0; i < ginst.LineCount; i++)
			{
				ginst.SelectLine(i, false, false);
				int i2 = Convert.ToInt32(fld.Value);
				if(i2 > iMax) iMax = i2;
			}
			ginst.RestoreLinePos(false);
			return iMax;
		}

		/// <summary>copi values from the source list to the target list</summary>
		private void CopyItemsToListView(ListViewGInst lvSrc, ListViewGInst lvDest, System.Windows.Forms.ListViewItem[] items)
		{
			GroupInstance ginstSrc = lvSrc.GroupInstance;
			GroupInstance ginstDst = lvDest.GroupInstance;

			int iAutonumber = 0;
			if(lvDest.AutoRenumField != null)
			{
				Field fld = lvDest.AutoRenumField;
				iAutonumber = GetMaxFieldValuei(ginstDst, fld);
			}

			foreach(ListViewItem item in items)
			{
				// transfer and remove item in the srouce list to the destination list
				if(item is ListViewLineItem)
				{
					ListViewLineItem lineitem = (ListViewLineItem) item;
					
					int iSrcLine = ginstSrc.LineFromBookmark(lineitem.LineBookmark);
					if(iSrcLine != -1)
					{
						ginstSrc.SelectLine(iSrcLine, false, false);					
						ginstDst.AddBlankLine();
						ginstDst.CopyLineFrom(ginstSrc, CopyFieldOpt.CopyFieldNoPrimaryKey, false, false);
						
						if(lvDest.AutoRenumField != null)
						{
							iAutonumber += 10;
							lvDest.AutoRenumField.Value = Convert.ToString(iAutonumber);
						}

						lvDest.InsertItem(-1, true);
					}
				}
			}
		}

		private void RemoveItemsFromListView(ListViewGInst lv, bool bPhysRemoved, System.Windows.Forms.ListViewItem[] items)
		{
			GroupInstance ginst = lv.GroupInstance;

			foreach(ListViewItem item in items)
			{
				if(item is ListViewLineItem)
				{
					ListViewLineItem lineitem = (ListViewLineItem) item;
					
					int iSrcLine = ginst.LineFromBookmark(lineitem.LineBookmark);
					if(iSrcLine != -1)
					{
						ginst.SelectLine(iSrcLine, false, false);
						if(bPhysRemoved)
						{ 
							ginst.LineState = LineState.LineStateDeleted;	// At validation time, physically remove the line
						}

						ginst.DeleteLine();
					}
				}
				
				lv.Items.Remove(item);				// physically remove the item from the list view
			}
		}
		
		/// <summary>Event method called when the user click on the add button</summary>
		protected void OnAddClick(object sender, EventArgs e)
		{
			ListViewItem[] items = new ListViewItem[m_lvAvailable.SelectedItems.Count];
			m_lvAvailable.SelectedItems.CopyTo(items, 0);

			CopyItemsToListView(m_lvAvailable, m_lvSelected, items);

			RemoveItemsFromListView(m_lvAvailable, m_bAvPhysRemoved, items);
		}

		/// <summary>Event method called when the user click on the remove button</summary>
		protected void OnRemoveClick(object sender, EventArgs e)
		{
			ListViewItem[] items = new ListViewItem[m_lvSelected.SelectedItems.Count];
			m_lvSelected.SelectedItems.CopyTo(items, 0);

			CopyItemsToListView(m_lvSelected, m_lvAvailable, items);

			RemoveItemsFromListView(m_lvSelected, m_bSelPhysRemoved, items);
		}

		private void OnAvailableSelIndexChanged(object sender, EventArgs e)
		{
			if(m_butAdd != null)
				m_butAdd.Enabled = m_lvAvailable.SelectedItems.Count != 0;
		}

		private void OnSelectedSelIndexChanged(object sender, EventArgs e)
		{
			if(m_butRemove != null)
				m_butRemove.Enabled = m_lvSelected.SelectedItems.Count != 0;
		}
	}
}
