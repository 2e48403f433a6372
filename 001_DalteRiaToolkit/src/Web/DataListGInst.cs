/*
 * DataList bound to a DataSourceGInst that builds its data keys from the group's primary-key
 * fields instead of from a DataKeyField. After the base class creates the items, FillKeyList reads
 * each item's row and maps its bookmark to a group instance line. It then joins that line's key
 * values into one string per item. A ControlUtil helper created in the constructor supplies
 * Application and receives change notifications.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DalteRia.Toolkit.Web
{
	public class DataListGInst : System.Web.UI.WebControls.DataList
	{
		//Fields
		protected ControlUtil m_controlUtil;

		//Constructors
		public DataListGInst() : base() {
			m_controlUtil = new ControlUtil(this, true);
		}

		//Methods
		public override void Dispose()
		{
			if(m_controlUtil != null)
			{
				m_controlUtil.Dispose();
				m_controlUtil = null;
			}
			base.Dispose();
		}
		public virtual void TriggerComponentChange()
		{
			if(m_controlUtil != null)
			{
				m_controlUtil.TriggerComponentChange();
			}
		}

		//Non-Serialized Properties
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
			Browsable(false)
		]
		public Application Application  
		{
			get { return m_controlUtil.Application; }
		}
		[
			Browsable(false)
		]
		public override string DataKeyField 
		{ 
			// Always empty, and assignments are ignored, so no key column is named and FillKeyList
			// supplies the keys instead.
			get { return ""; }
			set {}
		}

		//Methods
		protected virtual void FillKeyList(DataSourceGInst dataSource) 
		{
			//Find the key list
			ArrayList arrayList = DataKeysArray;
			arrayList.Clear();
			//Get the primary keys from the group
			Field[] keyFlds;
			String[] keyValues;
			GroupInstance gInst = dataSource.GroupInstance;
			if(gInst != null) {
				int nKeyCount = 0;
				// Two passes: the first counts the key fields to size the arrays, and the second
				// collects them in field order.
				foreach(Field fld in dataSource.Group.Fields) {
					if(fld.IsPrimaryKey) {
						nKeyCount++;
					}
				}
				if(nKeyCount > 0) {
					keyFlds = new Field[nKeyCount];
					keyValues = new String[nKeyCount];
					nKeyCount = 0;
					foreach(Field fld in dataSource.Group.Fields) {
						if(fld.IsPrimaryKey) {
							keyFlds[nKeyCount++] = fld;
						}
					}
					//Read the primary key values and store them
					foreach(DataListItem item in Items) {
						DataRowGInst row = dataSource[item.ItemIndex] as DataRowGInst;
						if(row != null) {
							int j = gInst.LineFromBookmark(row.Bookmark);
							nKeyCount = 0;
							foreach(Field fld in keyFlds) {
								keyValues[nKeyCount++] = gInst.GetFieldValue(fld, j, true);
							}
							// Example: key fields Id and Code with the values 12 and A give
							// "12,A". Items whose row is not a DataRowGInst add nothing, and with
							// no group instance or no key field the list stays empty.
							arrayList.Add(String.Join(",", keyValues));
						}
					}
				}
			}
		}
		protected override void CreateControlHierarchy(bool bUseDataSource) 
		{
			// The base call runs first so that Items exist; keys are rebuilt only when binding to
			// the data source.
			base.CreateControlHierarchy(bUseDataSource);
			//Get the data to bind with
			if(bUseDataSource) {
				DataSourceGInst dataSource = DataSource as DataSourceGInst;
				if(dataSource != null) {
					FillKeyList(dataSource);
				}
			}
		}
	}
}
