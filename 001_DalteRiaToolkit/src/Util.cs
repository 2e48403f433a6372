/*
 * Static helpers for group and card-group records: resolving a card group's ancestry, collecting
 * key, visible or named field values, building parameterised key filters, reloading one record by
 * key, copying values by name and parsing date strings. GetCardGroupHierarchy turns the
 * comma-separated names from GetHierarchy into card groups, and the key builders walk that list
 * level by level. ReadItemUsingPK puts BuildPKWhereClause's filter on the card's select for one
 * read and then restores the previous filter. FldSelectableState saves each field's IsSelectable
 * when built and writes the saved values back on Dispose, so it suits a using block around
 * temporary selection changes.
 */
using System;
using System.Collections;
using DalteRia.Toolkit.Web;

namespace DalteRia.Toolkit
{
	public class Util
	{
		/// <summary>
		/// Saved states are matched to fields by position, so grp.Fields must keep the same count
		/// and order from construction until Dispose.
		/// </summary>
		public class FldSelectableState : IDisposable
		{
			bool[]		m_arrFieldStates;
			Group		m_grp;
			SelStateE	m_eState;


			/// <summary>
			/// SS_None makes no field selectable, SS_NoPK keeps the saved states but turns off
			/// primary keys, and SS_All restores the saved states.
			/// </summary>
			public enum SelStateE {SS_None, SS_NoPK, SS_All };


			public FldSelectableState(Group grp)
			{
				m_grp = grp;
				m_arrFieldStates = new bool[grp.Fields.Count];
				int iIdx = 0;
				foreach(Field fld in m_grp.Fields)
				{
					m_arrFieldStates[iIdx++] = fld.IsSelectable;
				}
				// Starts as SS_All because the fields still hold the saved values, so assigning
				// SS_All first changes nothing.
				m_eState = SelStateE.SS_All;
			}

			public void Dispose()
			{
				int iIdx = 0;
				foreach(Field fld in m_grp.Fields)
				{
					fld.IsSelectable = m_arrFieldStates[iIdx++];
				}
				// Dispose must be the last call: a State change or a second Dispose after it
				// dereferences the null m_grp.
				m_grp = null;
			}


			public SelStateE State
			{
				get
				{
					return m_eState;
				}
				set
				{
					// Assigning the current state again skips the loop, so fields changed by other
					// code since keep their values.
					if(m_eState != value)
					{
						m_eState = value;
						int iIdx = 0;
						foreach(Field fld in m_grp.Fields)
						{
							switch(m_eState)
							{
								case SelStateE.SS_All:
									fld.IsSelectable = m_arrFieldStates[iIdx];
									break;
								case SelStateE.SS_NoPK:
									// A saved true on a key field gives false; a saved true on a
									// non-key field stays true.
									fld.IsSelectable = !fld.IsPrimaryKey && m_arrFieldStates[iIdx];
									break;
								default:
									fld.IsSelectable = false;
									break;
							}
							++iIdx;
						}
					}
				}
			}
		}


		public static CardGroup[] GetCardGroupHierarchy(CardGroup cgrp)
		{
			CardGroup[] arrCGrp;
			// Array order follows the order of names that GetHierarchy returns, and each name is
			// looked up on the owning card.
			string strNames = cgrp.GetHierarchy();
			string[] arrNames = strNames.Split(',');
			int iLen = arrNames.Length;
			arrCGrp = new CardGroup[iLen];
			for(int iIdx=0; iIdx < iLen; ++iIdx)
			{
				arrCGrp[iIdx] = cgrp.Card.FindCardGroup(arrNames[iIdx]);
			}
			return arrCGrp;
		}

		/// <summary>
		/// Key values come in field order, from ExtValue when bExtValue is set and otherwise from
		/// Value; a group with no key fields gives an empty array.
		/// </summary>
		public static string[] BuildPrimaryKey(Group grp, bool bExtValue)
		{
			string[] arrKeys;
			ArrayList arrValues = new ArrayList();

			foreach(Field fld in grp.Fields)
			{
				if(fld.IsPrimaryKey)
				{
					arrValues.Add(bExtValue ? fld.ExtValue : fld.Value);
				}
			}
			arrKeys = new string[arrValues.Count];
			arrValues.CopyTo(arrKeys);
			return arrKeys;
		}


		/// <summary>
		/// With bIncludeSelf false the walk starts at the parent. Keys [A] on one level and [B, C]
		/// on the next give the flat array [A, B, C].
		/// </summary>
		public static string[] BuildFlatHierarchyPrimaryKey(CardGroup cgrp, bool bIncludeSelf, bool bExtValue)
		{
			if(bIncludeSelf == false)
			{
				cgrp = cgrp.Parent as CardGroup;
			}


			string[] arrRetPK;
			CardGroup[] arrCGrp = GetCardGroupHierarchy(cgrp);
			ArrayList arrPK = new ArrayList();

			foreach(CardGroup cg in arrCGrp)
			{
				arrPK.AddRange(BuildPrimaryKey(cg.Group, bExtValue));
			}
			arrRetPK = new string[arrPK.Count];
			arrPK.CopyTo(arrRetPK);
			return arrRetPK;
		}

		/// <summary>
		/// Same walk, but each level keeps its own array: [A] and [B, C] give [[A], [B, C]].
		/// </summary>
		public static string[][] BuildHierarchyPrimaryKey(CardGroup cgrp, bool bIncludeSelf, bool bExtValue)
		{
			if(bIncludeSelf == false)
			{
				cgrp = cgrp.Parent as CardGroup;
			}

			string[][] arrRetPK;
			CardGroup[] arrCGrp = GetCardGroupHierarchy(cgrp);
			arrRetPK = new string[arrCGrp.Length][];
			int iCnt = 0;
			ArrayList arrPK = new ArrayList();

			foreach(CardGroup cg in arrCGrp)
			{
				arrPK.AddRange(BuildPrimaryKey(cg.Group, bExtValue));

				arrRetPK[iCnt] = new string[arrPK.Count];
				arrPK.CopyTo(arrRetPK[iCnt]);
				// arrPK is reused for every level, so without the Clear each level would also
				// carry the keys of the levels before it.
				arrPK.Clear();
				iCnt++;
			}
			return arrRetPK;
		}


		/// <summary>
		/// Recursion runs first, so ancestor keys start the clause and this group's keys follow.
		/// Example: parent key column CUST_ID with field Id in group Cust, own key column LINE_NO
		/// with field Line in group Row, gives "WHERE CUST_ID=:Cust.Id AND LINE_NO=:Row.Line". No
		/// key fields at any level gives an empty string.
		/// </summary>
		public static string BuildPKWhereClause(CardGroup cgrp, bool bBuildAncestralKey)
		{
			string strWhere;
			if(bBuildAncestralKey && (cgrp.Parent != null))
			{
				strWhere = BuildPKWhereClause(cgrp.Parent as CardGroup, true);
			}
			else
			{
				strWhere = string.Empty;
			}

			foreach(Field fld in cgrp.Group.Fields)
			{
				if(fld.IsPrimaryKey)
				{
					// Only the first key of the whole chain writes WHERE, so keys added after an
					// ancestor's clause join with AND.
					if(strWhere.Length == 0)
					{
						strWhere = "WHERE ";
					}
					else
					{
						strWhere += " AND ";
					}
					strWhere += fld.ColName + "=:" + fld.Group.Name + "." + fld.Name;
				}
			}
			return strWhere;
		}

		/// <summary>
		/// Same clause built along the FatherGroupInstance chain of live instances, not the
		/// CardGroup parents.
		/// </summary>
		public static string BuildPKWhereClause(GroupInstance ginst, bool bBuildAncestralKey)
		{
			string strWhere;
			if(bBuildAncestralKey && (ginst.FatherGroupInstance != null))
			{
				strWhere = BuildPKWhereClause(ginst.FatherGroupInstance, true);
			}
			else
			{
				strWhere = string.Empty;
			}

			foreach(Field fld in ginst.Group.Fields)
			{
				if(fld.IsPrimaryKey)
				{
					if(strWhere.Length == 0)
					{
						strWhere = "WHERE ";
					}
					else
					{
						strWhere += " AND ";
					}
					strWhere += fld.ColName + "=:" + fld.Group.Name + "." + fld.Name;
				}
			}
			return strWhere;
		}

		/// <summary>
		/// Collects visible fields in field order, whether or not they are keys.
		/// </summary>
		public static string[] BuildArrayOfValues(Group grp, bool bExtValue)
		{
			string[] arrVal;

			ArrayList arrValues = new ArrayList(grp.Fields.Count);
			foreach(Field fld in grp.Fields)
			{
				if(fld.IsVisible)
				{
					arrValues.Add(bExtValue?fld.ExtValue:fld.Value);
				}
			}
			arrVal = (string[])arrValues.ToArray(typeof(string));
			return arrVal;
		}

		/// <summary>
		/// arrKeys must follow the root group's key field order and hold at least one value per key
		/// field, or the loop throws IndexOutOfRangeException. The filter swapped is that of the
		/// first child card group, and it is put back after ReadFromDb, whose code is returned.
		/// </summary>
		public static int ReadItemUsingPK(CardInstance cinst, string[] arrKeys, bool bAppend)
		{
			int iRetCode;

			CardGroup cgrp = cinst.Card.ChildCardGroups[0];
			GroupInstance ginst;
			string strWhere;

			ginst = cinst.RootGroupInstance;

			strWhere = cgrp.GetSelectSqlWhere();
			// The filter covers this group's own keys only, with no ancestors.
			cgrp.SetSelectSqlWhere(BuildPKWhereClause(ginst, false));
			// The root instance is emptied down to one blank line, which then receives the key
			// values for the read.
			ginst.Empty();
			ginst.AddBlankLine();
			int iIdx = 0;
			foreach(Field fld in ginst.Group.Fields)
			{
				if(fld.IsPrimaryKey)
				{
					fld.ExtValue = arrKeys[iIdx++];
				}
			}
			iRetCode = cinst.ReadFromDb(bAppend);
			cgrp.SetSelectSqlWhere(strWhere);
			return iRetCode;
		}

		/// <summary>
		/// Example: items a and b with prefix and suffix "'" give "'a','b'"; an empty list gives an
		/// empty string.
		/// </summary>
		public static string FormatStringList(ArrayList arrStr, string strPrefix, string strSuffix)
		{
			string strRet = string.Empty;
			foreach(string str in arrStr)
			{
				if(strRet != string.Empty)
				{
					strRet += ",";
				}
				strRet += strPrefix + str + strSuffix;
			}
			return strRet;
		}

		/// <summary>
		/// Parsing uses NumberStyles.Any with the invariant culture, so "1,234.5" and "(5)" count
		/// as numeric. A null argument throws on ToString.
		/// </summary>
		public static bool IsNumeric(object num)
		{
			double dOutVal = 0;
			return double.TryParse(
				num.ToString(),
				System.Globalization.NumberStyles.Any,
				System.Globalization.NumberFormatInfo.InvariantInfo,
				out dOutVal);
		}

		public static string[] BuildPrimaryKeyFieldNames(Group grp)
		{
			string[] arrKeys;
			ArrayList arrValues = new ArrayList();

			foreach(Field fld in grp.Fields)
			{
				if(fld.IsPrimaryKey)
				{
					arrValues.Add(fld.Name);
				}
			}
			arrKeys = new string[arrValues.Count];
			arrValues.CopyTo(arrKeys);
			return arrKeys;
		}

		/// <summary>
		/// Values are copied by field name, and names missing from the destination are skipped.
		/// </summary>
		public static void CopyFieldValues(Fields fldsSrc, Fields fldsDest)
		{
			foreach(Field fldSrc in fldsSrc)
			{
				if(fldsDest[fldSrc.Name] != null)
				{
					fldsDest[fldSrc.Name].Value = fldSrc.Value;
				}
			}
		}


		/// <summary>
		/// Expects a 10-character date token of year, month and day, split by whatever character
		/// sits at index 4, then an optional time token of hour, minute and second split by the
		/// character at index 2. A string shorter than 10 characters, a date token of any other
		/// length or a date that does not split into three parts returns DateTime.MinValue.
		/// Non-numeric parts throw FormatException, and out-of-range values throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static DateTime ConvertStringToDateTime(string strVal)
		{
			DateTime dtRet = DateTime.MinValue;
			if(strVal.Length > 9)
			{
				string[] arrSpaceSep = strVal.Split(' ');
				if(arrSpaceSep[0].Length == 10)
				{
					string[] arrDatadSep = arrSpaceSep[0].Split(arrSpaceSep[0][4]);
					if(arrDatadSep.Length == 3)
					{
						int iYear = int.Parse(arrDatadSep[0]);
						int iMonth = int.Parse(arrDatadSep[1]);
						int iDay = int.Parse(arrDatadSep[2]);
						int iHour = 0;
						int iMin = 0;
						int iSec = 0;
						if(arrSpaceSep.Length > 1)
						{
							// The time token needs at least three characters; if it does not split
							// into three parts, the time stays at midnight.
							string[] arrTimeSep = arrSpaceSep[1].Split(arrSpaceSep[1][2]);
							if(arrTimeSep.Length == 3)
							{
								iHour = int.Parse(arrTimeSep[0]);
								iMin = int.Parse(arrTimeSep[1]);
								iSec = int.Parse(arrTimeSep[2]);
							}
						}
						dtRet = new DateTime(iYear, iMonth, iDay, iHour, iMin, iSec);
					}
				}
			}
			return dtRet;
		}
		/// <summary>
		/// True whenever there is no current HttpContext, as when a designer hosts the control
		/// instead of a request.
		/// </summary>
		public static bool IsWebDesignMode()
		{
			return (null == System.Web.HttpContext.Current);
		}
	}
}
