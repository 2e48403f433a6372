using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;

namespace DalteRia.Toolkit
{

	///<summary>System.Data.DataTable implementation specific to DalteRia Group Instance</summary>
	public class DataTableGInst : DataTable
	{
		protected GroupInstance	m_ginst;
		protected Group m_grp;
		protected bool m_bInitializing;

		/* Trace */
		internal static int m_iTraceLevel = 0;
		internal enum TraceCatE
		{
			TC_DATACTOR = 0x0001,
			TC_GRIDCTOR = 0x0002,
			TC_DATAEVENT = 0x0004,
			TC_GRIDEVENT = 0x0008,
			TC_DATAMETHOD = 0x0010,
			TC_GRIDMETHOD = 0x0020,
			TC_DATASINK = 0x0040,
			TC_GRIDSINK = 0x0080,
			TC_COMBOEDIT = 0x0100,
			TC_COMBOKEY = 0x0200
		}
		internal enum TraceTypeE
		{
			TT_ENTER = 1,
			TT_EXIT = 2,
			TT_NONE = 0
		};
		internal static void Trace(TraceTypeE eType, TraceCatE eCat, Group grp, GroupInstance ginst, string str)
		{
			if ((eCat & (TraceCatE)0x8000) != 0)
			{
				string strPad;
				
				switch (eType)
				{
					case TraceTypeE.TT_ENTER:
						strPad = new string('+', m_iTraceLevel) + "<Enter>";
						m_iTraceLevel++;
						break;
					case TraceTypeE.TT_EXIT:
						m_iTraceLevel--;
						strPad = new string('+', m_iTraceLevel) + "<Exit>";
						break;
					default:
						strPad = new string('+', m_iTraceLevel);
						break;
				}
				
				string strTrace = strPad.PadRight(24, ' ');

				if (ginst == null)
				{
					strPad = "ginst:<null> grp:" + grp.Name;
				}
				else if (ginst.IsDetached)
				{
					strPad = "ginst:<Detached> grp:" + grp.Name;
				}
				else
				{
					strPad = "ginst:" + ginst.ToString();
				}

				strTrace += strPad.PadRight(64, ' ') + str;
				System.Diagnostics.Trace.WriteLine(strTrace);
			}
		}
		internal void Trace(TraceTypeE eType, TraceCatE eCat, string str)
		{
			Trace(eType, eCat, m_grp, m_ginst, str);
		}
		

		///<summary>Creates a new instance of SCDataTable and binds it to
		///the DalteRia group grp provided in parameter</summary>
		public DataTableGInst(Group grp)
		{
			Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATACTOR, grp, null, "SCDataTable::SCDataTable");
			m_ginst = null;
			m_grp = grp;
			this.TableName = grp.Name;
			m_bInitializing = true;
			BuildTableStructv();
			m_bInitializing = false;
				
			this.DefaultView.ListChanged += new ListChangedEventHandler(this.ListChangedSink);

			Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATACTOR, grp, null, "SCDataTable::SCDataTable");
		}

		///<summary>Creates a new instance of SCDataTable and binds it to
		///the DalteRia group instance ginst provided in parameter</summary>
		public DataTableGInst(GroupInstance ginst)
		{
			Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATACTOR, ginst.Group, ginst, "SCDataTable::SCDataTable");
			m_ginst = ginst;
			m_grp = ginst.Group;
			this.TableName = m_grp.Name;
			m_bInitializing = true;
			BuildTableStructv();
			Fillv();
			m_bInitializing = false;
				
			this.DefaultView.ListChanged += new ListChangedEventHandler(this.ListChangedSink);

			Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATACTOR, ginst.Group, ginst, "SCDataTable::SCDataTable");
		}

		///<summary>Prepare columns structure definition according to the DalteRia group object</summary>
		private void BuildTableStructv()
		{
			Columns.Clear();
			
			DataColumn dc;
			Type tp;
			Field fld;
				
			foreach (Field fld_ in m_grp.Fields)
			{
				fld = (Field)fld_;
				
				switch(fld.Type)
				{
					case FieldType.FT_INTEGER:
					case FieldType.FT_LONG:
					case FieldType.FT_FLOAT:
					case FieldType.FT_DECIMAL:
					case FieldType.FT_MONEY:
					case FieldType.FT_DATE:
					case FieldType.FT_TIME:
					case FieldType.FT_TIMESTAMP:
					case FieldType.FT_COMBODATE:
					case FieldType.FT_SUMMABLE:
					case FieldType.FT_SUBGROUP:
					case FieldType.FT_DBVALUE:
					case FieldType.FT_HIDDENDEP:
					case FieldType.FT_NINSTRINGOPAQUE:
					case FieldType.FT_NINSTAMTOPAQUE:
					case FieldType.FT_ACK:
					case FieldType.FT_UNICODEDBVALUE:
					case FieldType.FT_ORACLECLOB:
						tp = Type.GetType("System.String");
						break;
					default:
						tp = Type.GetType("System.String");
						break;
				}

				dc = new DataColumn(fld.Name, tp, null, System.Data.MappingType.Attribute);
				dc.AllowDBNull = true;
				dc.Caption = fld.Prompt;
				dc.MaxLength = fld.MaxSize;
				dc.ReadOnly = fld.IsSelectable ? false : true;
				
				Columns.Add(dc);
			}
		}

		///<summary>Fills dataset up with the DalteRia group instance content</summary>
		///<remarks>Warning, the dataset content will be overwritten)</remarks>
		private void Fillv()
		{
			Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATAMETHOD, "SCDataTable::Fillv");

			BeginLoadData();
			Rows.Clear();
				
			if (m_ginst != null)
			{
				int i, iLineCount = m_ginst.LineCount;
				int j;
				int iCurLine = m_ginst.CurrentLine;
				Fields flds = m_ginst.Group.Fields;
				DataRow row;
				Field fld;

				for (i = 0; i < iLineCount; i++)
				{
					m_ginst.SelectLine(i, false, false);
					j = 0;
					row = NewRow();
					
					foreach(Object obj in flds)
					{
						fld = (Field)obj;	
						row[j] = fld.ExtValue;
						j++;
					}

					Rows.Add(row);
					
					switch(m_ginst.LineState)
					{
						case LineState.LS_NORMAL:
						case LineState.LS_INSERTED:
							row.AcceptChanges();
							break;
						case LineState.LS_DELETED:
							row.AcceptChanges();
							row.Delete();
							break;
						case LineState.LS_NOTUSED:
							break;
					}
				}

				// reposition cursor
				if (iCurLine != m_ginst.CurrentLine && iCurLine != -1)
				{
					m_ginst.SelectLine(iCurLine, false, false);
				}
			}

			EndLoadData();
			Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATAMETHOD, "SCDataTable::Fillv");
		}

		///<summary>Arbitrarily returns primary keys concatenation 
		///This method is used to obtain something like unique identifier in a way acceptable
		///for both the dataset and the DalteRia group instance
		///(since you cannot do it with the DalteRia ADT Unique !)</summary>
		protected string BuildPrimKeyValStr()
		{
			string bldStr;
			
			bldStr = "";
			
			foreach (Field fld_ in m_grp.Fields)
			{
				Field fld;
				
				fld = (Field)fld_;

				if (fld.IsPrimaryKey)
				{
					bldStr += fld.ExtValue + " ";
				}
			}
			
			return bldStr;
		}

		/// <summary>Will return dataset row position according to its unique id</summary>
		/// <returns>Non deleted lines count which come before to the given row</returns>
		protected int GetRowNeutralPosI(DataRow row)
		{
			int iUniquePos, i, iCount;

			i = 0;
			iUniquePos = -1;
			iCount = 0;
			
			foreach (DataRow row2 in Rows)
			{
				if (row.Equals(row2))
				{
					iUniquePos = i;
					break;
				}
				else if (row2.RowState != DataRowState.Deleted)
				{
                    iCount++;
				}
                
				i++;
			}

			return iCount;
		}

		/// <summary> Convert dataset row position to neutral position.
		/// Warning : Method no more efficient if you have delete operation into the DalteRia group </summary>
		/// It will translate dataset row position into unique numbering
		protected int CnvRowPosToNeutralPosI(int iRowPos)
		{
			int iPos = iRowPos;

			for (int i = 0; i < iRowPos; i++)
			{
				if (Rows[i].RowState == DataRowState.Deleted)
				{
					iPos--;
				}
			}

			return iPos;
		}

		/// <summary>Convert dataset neutral position to row position.</summary>
		/// Stop at the first non deleted row position from row start
		/// if the neutral position is lower than the iLine variable. Otherwise, it stop at the first non
		/// deleted row position from the end.
		protected int CnvNeutralPosToRowPosI(int iPos)
		{
			int iLine = -1;
			int i;
			int iRowCnt = Rows.Count;

			i = 0;

			while (i < iRowCnt && iLine == -1)
			{
				if (Rows[i].RowState == DataRowState.Deleted)
				{
					i++;
				}
				else
				{
					if (iPos == 0)
					{
						iLine = i;
					}
					else
					{
						i++;
						iPos--;
					}
				}
			}

			return iLine;
		}

		/// <summary> Convert DalteRia line position to Neutral position. </summary>
		/// Warning : Method no more efficient if you have delete operation into the DalteRia group  
		/// It will translate DalteRia line position into unique numbering
		protected int CnvLineToNeutralPosI(int iLinePos)
		{
			int iLine = -1;

			if (m_ginst != null)
			{
				iLine = iLinePos;
				
				for (int i = 0; i < iLinePos; i++)
				{
					if (m_ginst.ThisLineState(i) == LineState.LS_DELETED)
					{
						iLine--;
					}
				}
			}

			return iLine;
		}

		/// <summary>Convert neutral position to DalteRia GroupInstance line position.</summary>
		/// Stop at the first non deleted DalteRia group instance line position from line start
		/// if the neutral position is lower than the iLine variable. Otherwise, it stop at the first non
		/// deleted row position from the end.
		protected int CnvNeutralPosToLineI(int iPos)
		{
			int iLine = -1;

			if (m_ginst != null && !m_ginst.IsDetached)
			{
				int iLineCount = m_ginst.LineCount;

				while (iPos >= 0 && iLine + 1 < iLineCount)
				{
					iLine++;

					if (m_ginst.ThisLineState(iLine) != LineState.LS_DELETED)
					{
						iPos--;
					}
				}
				
				if (iPos >= 0)
				{
					iLine = -1;
				}
			}

			return iLine;
		}


		/// <summary>Convert neutral position to dataset  view position.</summary>
		protected int CnvNeutralPosToViewPosI(int iNeutralPos)
		{
			int iViewPos = -1;
			int iRowPos = CnvNeutralPosToRowPosI(iNeutralPos);

			if (iRowPos != -1)
			{
				int i, iCount;
				DataRow row = Rows[iRowPos];
				DataView  dataView = DefaultView;

				iRowPos = 0;
				i = 0;
				iCount = dataView.Count;

				while (i < iCount && iViewPos == -1)
				{
					DataRow row2 = dataView[i].Row;

					if (row.Equals(row2))
					{
						iViewPos = iRowPos;
					}
					else
					{
						i++;
	
						if (row2.RowState != DataRowState.Deleted)
						{
							iRowPos++;
						}
						else
						{
							MessageBox.Show("Must never happens!");
						}
					}
				}
			}

			return iViewPos;
		}

		///<summary>Convert dataset  view position to neutral position.</summary>
		///<remarks>Doesn't work very well, shouldn't be used ...</remarks>
		protected int CnvViewPosToNeutralPosI(int iViewPos)
		{
			int iNeutralPos = -1;
			int iCnt = DefaultView.Count;

			if (iViewPos < iCnt)
			{
				DataRow row = DefaultView[iViewPos].Row;
				iNeutralPos = GetRowNeutralPosI(row);
			}
			else
			{
				iNeutralPos = iCnt;
			}

			return iNeutralPos;
		}

		///<summary>Called by ADO.NET when something hapens</summary>
		protected override void OnColumnChanging(DataColumnChangeEventArgs e)
		{
			Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATASINK, "SCDataTable::OnColumnChanging");

			try
			{
				if (!m_bInitializing && m_ginst != null)
				{
					int iLine = GetRowNeutralPosI(e.Row);

					if (iLine == -1)
					{
						MessageBox.Show("Unknown row???");
					}
					else
					{
						int iDalteRiaLine = CnvNeutralPosToLineI(iLine);

						Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATASINK, "SCDataTable::OnColumnChanging Grid Line = " + iLine +
									" New cur line = " + iDalteRiaLine + "Old cur line = " + m_ginst.CurrentLine.ToString());

						if (m_ginst.CurrentLine != iDalteRiaLine)
						{
							m_ginst.SelectLine(iDalteRiaLine, true, true);
						}

						Field fld;
						String strVal;

						fld = m_ginst.Group.Fields[e.Column.ColumnName];

						if (fld == null)
						{
							MessageBox.Show("Unknown field '" + e.Column.ColumnName + "'");
						}
						else
						{
							strVal = e.ProposedValue.ToString();

							if (fld.ExtValue != strVal)
							{
								fld.ExtValue = strVal;
								fld.FormatValue();
								
								if (fld.ExtValue != e.ProposedValue.ToString())
								{
									e.ProposedValue = fld.ExtValue;
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				throw;
			}
			
			base.OnColumnChanging(e);

			Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATASINK, "SCDataTable::OnColumnChanging");
		}

		///<summary>Called by ADO.NET when something hapens</summary>
		protected virtual void ListChangedSink(Object sender, ListChangedEventArgs e)
		{
			Trace(TraceTypeE.TT_ENTER, TraceCatE.TC_DATASINK,
				  "SCDataTable::ListChangedSink. Event = " + e.ListChangedType);

			try
			{
				if (!m_bInitializing && m_ginst != null && !m_ginst.IsDetached)
				{
					switch (e.ListChangedType)
					{
						case ListChangedType.ItemAdded:

							if (e.NewIndex >= (m_ginst.LineCount - m_ginst.DeletedLineCount))
							{
								// Means : add to the end ...
								int iDalteRiaCrtLine = m_ginst.CurrentLine;
								
								m_ginst.AddBlankLine(true);
								Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATASINK, "SCDataTable::ListChangedSink Line added");

								if (iDalteRiaCrtLine != -1)
								{
									m_ginst.SelectLine(iDalteRiaCrtLine, true, false);
								}
							}
							break;

						case ListChangedType.ItemChanged:
						{
							break;
						}

						case ListChangedType.ItemDeleted:
						{
							int i = e.NewIndex;
							int k = CnvNeutralPosToLineI(CnvViewPosToNeutralPosI(i));
							int l = m_ginst.CurrentLine;
							
							if (k != l)
							{
								m_ginst.SelectLine(k, false, false);
							}
							
							if (m_ginst.LineState == LineState.LS_DELETED)
							{
								MessageBox.Show("Deleting a deleted line!");
							}
							else
							{
								Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATASINK, "SCDataTable::ListChangedSink Line deleted");
								m_ginst.DeleteLine();
								
								if (k != l)
								{
									m_ginst.SelectLine(l, true, false);
								}
							}
							
							break;
						}

						case ListChangedType.ItemMoved:
							break;

						case ListChangedType.Reset:
							break;

					} // switch
				} // if bInitializing
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}

			Trace(TraceTypeE.TT_EXIT, TraceCatE.TC_DATASINK, "SCDataTable::ListChangedSink");
		}

		///<summary>Refresh dataset from the DalteRia group instance</summary>
		public virtual void Refresh()
		{
			m_bInitializing = true;
			Fillv();
			m_bInitializing = false;
		}

		///<summary>Assign a DalteRia group instance to the dataset and refresh it</summary>
		public virtual GroupInstance GroupInstance
		{
			get
			{
				return m_ginst;
			}
			set
			{
                m_ginst = value;
				Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATAMETHOD, "SCDataTable::GroupInstance");
				Refresh();
			}
		}

		public int LineCount
		{
			get
			{
				int i;

				if (m_ginst == null)
				{
					i = 0;
				}
				else
				{
					i = m_ginst.LineCount - m_ginst.DeletedLineCount;

					if (i != DefaultView.Count)
					{
						MessageBox.Show("Group instance and dataset desynchronized!");
					}
				}

				return i;
			}
		}

		///<summary>Insert a line at the cursor position</summary>
		public virtual void InsertLine()
		{
			Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATAMETHOD, "SCDataTable::InsertLine");

			if (m_ginst != null)
			{
				m_ginst.AddBlankLine(false);
				Refresh();
			}
		}

		///<summary>Duplicate the line at the cursor position</summary>
		public virtual void DuplicateCurrentLine()
		{
			Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATAMETHOD, "SCDataTable::DuplicateCurrentLine");

			if (m_ginst != null)
			{
				m_ginst.DuplicateLine();
				Refresh();
			}
		}

		///<summary>Delete the line at the cursor position</summary>
		public virtual bool DeleteCurrentLine()
		{
			bool bRetval = false;
			
			Trace(TraceTypeE.TT_NONE, TraceCatE.TC_DATAMETHOD, "SCDataTable::DeleteCurrentLine");

			if (m_ginst != null)
			{
				int i = m_ginst.CurrentLine;

				if (i != -1 && m_ginst.LineState != LineState.LS_DELETED)
				{
					m_ginst.DeleteLine();
					Refresh();
					bRetval = true;
				}
			}

			return bRetval;
		}
	} // DataTableGInst
}
