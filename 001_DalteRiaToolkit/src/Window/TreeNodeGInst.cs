/*
 * Binds a tree node to one line of a GroupInstance and builds its label, key and child nodes from
 * that line's data. The line is kept as a bookmark and turned back into an index with
 * LineFromBookmark before each use, where -1 means the line is gone. ReadChildren selects the
 * node's line, then fills child nodes through FillOneChildNodes for each child card group. A node
 * made recursive by SetRecursive1Level or SetRecursive2Level also reads rows into its own card
 * instance, under a temporarily swapped select command, and shows them as children. Label fields
 * are cached per Group in a static table shared by all nodes.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using DalteRia.Sys.Basic;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Class that holds a tree node based on a GroupInstance
	/// </summary>

	public partial class TreeNodeGInst:TreeNodeBase
	{
		#region PRIVATE DATA STRUCTURE

		/// <summary>
		/// The recursive information (if non null, the current node is recursive inside its descendants)
		/// </summary>
		private class SCRecInfo {
			/// <summary>
			/// Either the node's own group (one-level recursion) or the group of a child card group
			/// (two-level recursion, checked in SetRecursive).
			/// </summary>
			public Group		m_grpRecursive;		// The recursive descendant
			/// <summary>
			/// Used only when the recursive group is the node's own group; ReadChildren passes it
			/// to SetSelectSqlWhere.
			/// </summary>
			public string		m_strRecWhereClause;// The where clause for the second level
			public string		m_strOrderBy;		// The sql order by clause for the second level
			/// <summary>
			/// Built by SpiceSelectCmd for two-level recursion and stays empty for one level;
			/// ReadChildren puts it in place of the card group's select command during the read.
			/// </summary>
			public string		m_strSelectFor2Level;// The complete sql command for the second level
			/// <summary>
			/// Matched by position against the primary key fields of the node's group, in field
			/// order.
			/// </summary>
			public string[]		m_arrChildFldName;	// The list of the names of the child fields
			/// <summary>
			/// Created on demand by RecCardInstance, deleted in Dispose; a clone gets its own copy.
			/// </summary>
			public CardInstance	m_cinstRec;			// The card instance of the result (NULL if not generated)
		}
		#endregion

		/// <summary>
		/// Shared by all nodes: maps a Group to the Field array used for the label; SetNodeInfo
		/// only adds entries.
		/// </summary>
		static Hashtable 		m_hashGroupInfo;
		GroupInstance		 	m_ginst;
		/// <summary>
		/// Null unless SetRecursive succeeded; IsRecursive tests exactly this.
		/// </summary>
		SCRecInfo				m_recInfo;
	

		/// <summary>
		/// Bookmark rather than index; each use converts it back and treats -1 as a missing line.
		/// </summary>
		private int				m_iLineBmk;
	
		public TreeNodeGInst(TreeViewCInst treeFather, GroupInstance ginst, int iLineIndex, TreeNodeGInst.IGInstChildNodeFactory childNodeFactory)
										  : base(childNodeFactory)
		{
			m_ginst					 = ginst;
			// The index is converted once here; later code only keeps the bookmark.
			m_iLineBmk				 = ginst.LineBookmark(iLineIndex);
			m_recInfo				 = null;
		
			// The second argument tells Init whether the node can have children: true when the
			// group instance has any child group instance.
			Init(treeFather, ginst.ChildGroupInstances.Count > 0);
		}

		/// <summary>
		/// With no group instance, SetNodeInfo sets no text and FindChildGroupInstance returns
		/// null.
		/// </summary>
		public TreeNodeGInst() {
			m_ginst					 = null;
			m_iLineBmk				 = 0;
			m_recInfo				 = null;
		}

		public override void Dispose()
		{
			// The extra card instance holds the rows of a recursive read; deleting it here frees
			// them with the node.
			if (m_recInfo != null) {
				if (m_recInfo.m_cinstRec != null) {
					m_recInfo.m_cinstRec.Delete();
					m_recInfo.m_cinstRec = null;
				}

				m_recInfo = null;
			}
		}


		/// <summary>
		/// Duplicates this node (associates the same GroupInstance)
		/// </summary>
		public override object Clone () 
		{
			TreeNodeGInst	clone;
			
			// Creation du clone
			clone			   = base.Clone () as TreeNodeGInst;
			// Group instance and bookmark are shared with the clone; only the recursion data is
			// copied.
			clone.m_ginst	   = m_ginst;
			clone.m_iLineBmk   = m_iLineBmk;

			if (m_recInfo == null) {
				clone.m_recInfo = null;
			}
			else {
				SCRecInfo localrecInfo;
												   
				// A separate SCRecInfo keeps the clone's card instance apart, while strings and
				// the child field array remain shared references.
				localrecInfo				= new SCRecInfo();
				localrecInfo.m_grpRecursive			= m_recInfo.m_grpRecursive;
				localrecInfo.m_strRecWhereClause	= m_recInfo.m_strRecWhereClause;
				localrecInfo.m_strOrderBy			= m_recInfo.m_strOrderBy;
				localrecInfo.m_strSelectFor2Level	= m_recInfo.m_strSelectFor2Level;									   
				localrecInfo.m_arrChildFldName 		= m_recInfo.m_arrChildFldName;

				if (m_recInfo.m_cinstRec == null) {									
					localrecInfo.m_cinstRec			= null;
				}
				else {
					CardInstance cardInst;
					
					// The clone gets a new card instance with the rows copied, so disposing one
					// node deletes only its own copy.
					cardInst = m_recInfo.m_cinstRec.Card.CardInstances.Add();
					cardInst.RootGroupInstance.CopyFrom(m_recInfo.m_cinstRec.RootGroupInstance, true);
					localrecInfo.m_cinstRec		 = cardInst;
				}
				clone.m_recInfo = localrecInfo;
			}			
			
			return clone;
		}

		/// <summary>
		/// Creates the corresponding SQL command using the current Back-end filter
		/// </summary>
		void SpiceSelectCmd() {
			// Builds the two-level command: the node's table is aliased A, the recursive group's
			// table B, A's key columns are joined to the child fields in B, and B is restricted by
			// ":Group.Field" parameters. Example: key ID in group G, child field PARENT_ID in
			// table T gives "A, T B  WHERE A.ID=B.PARENT_ID AND B.ID=:G.ID".
			Group		grpOrg;
			Fields		flds,	fldsRec;
			Field		fldRec;
			Tool		tool;

			String		strWhere;
			String		strPKWhere="";
			int			iFldCount = 0;

			String		strCommand;
			String		strWhereClauseSM;
			String		strOrderBy;

			int			iPos;
			
			tool		= m_ginst.Application.Tool;
			grpOrg		= m_ginst.Group;
			flds		= grpOrg.Fields;
			fldsRec		= m_recInfo.m_grpRecursive.Fields;


			strCommand = m_ginst.CardGroup.SelectSqlCommand;

			strWhereClauseSM = "";

			// The ORDER BY is taken out before editing so its key column references can get the A.
			// prefix too.
			strOrderBy		= tool.GetSqlOrderBy(strCommand);

			foreach (Field fld in flds) {
				if (fld.IsPrimaryKey) {
					iFldCount ++;
				
					strWhereClauseSM += " AND B." + fld.ColName + "=:" + grpOrg.Name + "." + fld.Name;

					// Inserts "A." before one occurrence of the key column, searching outside
					// string literals.
					if (StringUtility.StrFindKeyword(strCommand,0,out iPos,fld.ColName, StringUtility.SearchTypeE.OutsideString) !=-1) {
						strCommand = strCommand.Substring(0, iPos) + "A." + strCommand.Substring(iPos);
					}
					if (StringUtility.StrFindKeyword(strOrderBy,0,out iPos,fld.ColName, StringUtility.SearchTypeE.OutsideString) !=-1) {
						strOrderBy = strOrderBy.Substring(0, iPos) + "A." + strOrderBy.Substring(iPos);
					}
				}
			}
		
			// Checked before the second loop indexes m_arrChildFldName by key position.
			if (iFldCount != m_recInfo.m_arrChildFldName.Length) {
				throw new ApplicationException("Bad list of child fields. Array must match the primary key");
			}

			strWhere	= " WHERE ";
			iFldCount = 0;
			foreach (Field fld in flds) {
				if (fld.IsPrimaryKey) {

					fldRec = fldsRec[m_recInfo.m_arrChildFldName[iFldCount]];
					if (fldRec == null) {
						throw new System.ApplicationException("Field '"+m_recInfo.m_arrChildFldName[iFldCount]+"' not found!");
					}
					else {
						if (iFldCount != 0) {
							strWhere += " AND ";
						}
						strWhere	+= "A."+fld.ColName + "=B." + fldRec.ColName;
						// Taken from every matched child field, so the last one names table B.
						strPKWhere = fldRec.TableName;
					}

					iFldCount ++;
				}
			}
			
			m_recInfo.m_strSelectFor2Level = tool.SetSqlWhere(strCommand,"A, "+strPKWhere+" B " + strWhere + strWhereClauseSM);
			// An order by given to SetRecursive2Level takes precedence over the command's own,
			// prefixed one.
			m_recInfo.m_strSelectFor2Level = tool.SetSqlOrderBy(m_recInfo.m_strSelectFor2Level, m_recInfo.m_strOrderBy != null ? m_recInfo.m_strOrderBy : strOrderBy);
		}
		

		/// <summary>
		/// Allowed once per node and only on the root group instance of a card instance; on any
		/// failure the catch resets m_recInfo, so the node stays non-recursive and the call can be
		/// repeated.
		/// </summary>
		void SetRecursive (Group grpRecursive, string strRecWhereClause, string strOrderBy, string[] arrChildFldName) {							  
			if (m_recInfo != null) {
				throw new ApplicationException("The recursion is already set for this node!");
			}
			try {
				if (m_ginst.CardInstance == null) {
					throw new ApplicationException("The attached group instance of a node must be part of a card instance to be able to be recursive");
				}
				if (m_ginst.CardInstance.RootGroupInstance != m_ginst) {
					throw new ApplicationException("Only a node attached to the root group instance of a card instance can be set as recursive");
				}

				m_recInfo							= new SCRecInfo();
				m_recInfo.m_strSelectFor2Level		= "";
				m_recInfo.m_strRecWhereClause		= strRecWhereClause;
				m_recInfo.m_strOrderBy				= strOrderBy;
				m_recInfo.m_arrChildFldName			= arrChildFldName;
				m_recInfo.m_cinstRec				= null;
				
				// Null or the own group means one-level recursion: no SQL is built and
				// ReadChildren uses the where clause instead.
				if (grpRecursive == null || grpRecursive == m_ginst.Group) {
					m_recInfo.m_grpRecursive = m_ginst.Group;
				}
				else {
					// Only groups of the child card groups under the card's first child card group
					// are accepted.
					foreach (CardGroup childCard in m_ginst.CardInstance.Card.ChildCardGroups[0].ChildCardGroups) {
						if (childCard.Group == grpRecursive) {
							m_recInfo.m_grpRecursive = grpRecursive;
							break;
						}
					}
					if (m_recInfo.m_grpRecursive == null) {
						throw new System.ApplicationException("The group making the recursion must be the root group or a direct descendant");
					}
					if (arrChildFldName == null) {
						throw new System.ApplicationException("You must specify a list of fields which contains the link in the child group to the father primary key");
					}

					// Runs after m_recInfo is filled, because it reads m_grpRecursive and
					// m_arrChildFldName.
					SpiceSelectCmd();
				}
			}
			catch {
				m_recInfo = null;
				throw;
			}
		}
		
		public void SetRecursive1Level (string strRecWhereClause, string strOrderBy) {
			SetRecursive(null, strRecWhereClause, strOrderBy, null);
		}

		public void SetRecursive2Level (Group grpRecursive, string strOrderBy, string[] arrChildFldName)
		{
			// The where clause is empty because the join comes from SpiceSelectCmd.
			SetRecursive(grpRecursive, "", strOrderBy, arrChildFldName);
		}

		public override GroupInstance GroupInstance
		{
			get { return m_ginst; }
		}

		/// <summary>
		/// Assigns this node and its children recursively to the new group instance
		/// </summary>
		/// <param name="giNew">The group instance</param>
		/// <param name="iNewLine">The line in the group instance (or -1 to use the bookmark)</param>
		public virtual void ReassociateGInst (GroupInstance giNew, int iNewLine)
		{
			GroupInstance gInst = this.GroupInstance;
			// With -1 the line comes from this node's bookmark in the old instance; children are
			// always called with -1.
			int		iLn = iNewLine != -1 ? iNewLine : gInst.LineFromBookmark (m_iLineBmk);

			if (gInst.ChildGroupInstances.Count > 0) {
				// We have child nodes
				foreach (System.Windows.Forms.TreeNode node in this.Nodes) {
					TreeNodeGInst childNode = node as TreeNodeGInst;
					if (childNode != null) {
						GroupInstance cInst = childNode.GroupInstance;
						if (cInst != null) {
							// Only nodes whose group instance is a direct child of the old
							// instance are remapped, to the child of giNew for the same ChildId
							// and line.
							if (cInst.FatherGroupInstance == gInst) {
								GroupInstance cg = giNew.GetChild (cInst.CardGroup.ChildId, iLn, false, false);
								childNode.ReassociateGInst (cg, -1);
							}
						}
					}
				}
			}

			// Updated after the children, which still needed gInst and iLn from the old instance.
			m_iLineBmk = giNew.LineBookmark(iLn);
			m_ginst = giNew;
		}

		public override GroupInstance FindChildGroupInstance(Group grp)
		{
			GroupInstance ret = null;

			if (m_ginst != null) {
				ret = m_ginst.ChildGroupInstances.Find(grp.Name);
			}

			return ret;
		}

		public int LineBookmark
		{
			get { return m_iLineBmk; }
			set { m_iLineBmk = value; }
		}

		public override bool IsRecursive
		{
			get { return m_recInfo != null; }
		}

		public string SpiceSelectCommand
		{
			get {
				return m_recInfo == null ? null : m_recInfo.m_strSelectFor2Level;
			}
			set {
				if (m_recInfo == null) {
					throw new ApplicationException("You must first set the node recursive!");
				}
				m_recInfo.m_strSelectFor2Level = value;
			}
		}

		/// <summary>
		/// Returns the recursive card instance
		/// </summary>
		public CardInstance RecCardInstance
		{
			get {
				if (m_recInfo == null) {
					return null;
				}

				// Created on first access; stays null while m_ginst is null.
				if (m_recInfo.m_cinstRec == null && m_ginst != null) {
					m_recInfo.m_cinstRec = m_ginst.CardInstance.Card.CardInstances.Add();
				}

				return m_recInfo.m_cinstRec;
			}
		}


		/// <summary>
		/// Fills the Nodes collection of this Node with all its children (does nothing if already done)
		/// The sub nodes are expanded to one level
		/// </summary>
		public override void ReadChildren () 
		{
			// The flag is set before reading, so a cancelled or failing read is not repeated by a
			// later call.
			if (!IsChildrenRead) {
				this.IsChildrenRead = true;
				this.Nodes.Clear();
				TreeViewCInst.BeforeChildReadEventArgs be = new TreeViewCInst.BeforeChildReadEventArgs(this);
				OnBeforeChildRead(be);
				if (!be.Cancel) {
					// For a missing line no child nodes are filled, but the after event is still
					// raised.
					int	  iLine = m_ginst.LineFromBookmark(m_iLineBmk);

					if (iLine != -1) {
						// Active group instance and line position are restored in the finally
						// block, so reading children leaves the selection as it was.
						m_ginst.Group.SaveActiveGroupInstance();
						m_ginst.SaveLinePos();
						try {
							m_ginst.Select(false, false);
							m_ginst.SelectLine(iLine, false, false);
							
							if (m_recInfo != null) {
								// Restored in the finally block, so the card group's usual select
								// command is back even if the read throws.
								string strSaveCmd = m_ginst.CardGroup.SelectSqlCommand;						// Save the command
								
								try {
									if (m_recInfo.m_grpRecursive == m_ginst.Group) {
										m_ginst.CardGroup.SetSelectSqlWhere(m_recInfo.m_strRecWhereClause);
									}
									else {
										m_ginst.CardGroup.SelectSqlCommand = m_recInfo.m_strSelectFor2Level;
									}
									if (m_recInfo.m_strOrderBy != null) {
										m_ginst.CardGroup.SetSelectSqlOrderBy(m_recInfo.m_strOrderBy);
									}
 									// Reading RecCardInstance creates m_recInfo.m_cinstRec if
 									// needed, which ReadFromDb below relies on.
 									CardInstance cinstRec = this.RecCardInstance;
									m_ginst.Select(false, false);
									m_recInfo.m_cinstRec.ReadFromDb();
								}
								finally {
									m_ginst.CardGroup.SelectSqlCommand = strSaveCmd;
								}
								
								// Recursive rows come first, taken from the root group instance of
								// the separately read card instance.
								this.FillOneChildNodes(this.TreeView as TreeViewCInst, m_recInfo.m_cinstRec.RootGroupInstance, this.ChildNodeFactory);
							}	

							foreach (CardGroup childCardGroup in m_ginst.CardGroup.ChildCardGroups) {
								// For two-level recursion the recursive group's child card group
								// is skipped, as its rows were shown by the recursive read; for
								// one level every child card group is filled.
								if (m_recInfo == null || childCardGroup.Group != m_recInfo.m_grpRecursive) {
									GroupInstance childGroup = m_ginst.ChildGroupInstances[childCardGroup.ChildId];
									this.FillOneChildNodes(this.TreeView as TreeViewCInst, childGroup, this.ChildNodeFactory);
								}
							}
						}
						finally {
							m_ginst.RestoreLinePos(false);
							m_ginst.Group.RestoreActiveGroupInstance(false);
						}
					}

					TreeViewCInst.AfterChildReadEventArgs ae;
					ae = new TreeViewCInst.AfterChildReadEventArgs(this);
					OnAfterChildRead(ae);
				}
			}
		}

		/// <summary>
		/// Label fields per group: all fields with the user flag, in order; if none, the first
		/// primary key field; if no key, field 0. Example: ID (key), NAME (flag), CODE (flag) gives
		/// [NAME, CODE]; ID (key), NAME gives [ID].
		/// </summary>
		protected override void SetNodeInfo (TreeViewCInst treeFather) {
			if (m_hashGroupInfo == null) {
				m_hashGroupInfo = new Hashtable(10);
			}
 
			if (m_ginst != null) {
				Group grp = m_ginst.Group;
				Field[] arrFlds;
				if (m_hashGroupInfo.ContainsKey(grp)) {
					arrFlds = m_hashGroupInfo[grp] as Field[];
				} else {
					ArrayList	listFlds;
					Fields		flds;
					bool		bIsPK;

					listFlds = new ArrayList();
					flds = m_ginst.Group.Fields;
					bIsPK = false;
					foreach (Field fld in m_ginst.Group.Fields) {
						// Count == 0 limits this to the first key field, and only when no flagged
						// field came before it.
						if (fld.IsPrimaryKey && listFlds.Count == 0) {
							listFlds.Add(fld);
							bIsPK = true;
						}
						if (fld.IsUserFlagOn) {
							if (bIsPK) {
								listFlds.Clear();
								bIsPK = false;
							}
							listFlds.Add(fld);
						}
					}
					if (listFlds.Count == 0) {
						listFlds.Add(flds[0]);
					}

					arrFlds = new Field[listFlds.Count];
					listFlds.CopyTo(arrFlds);
					m_hashGroupInfo.Add(grp, arrFlds);
				}
					
				int iLine;
				string sVal;
				// Values are joined with single spaces and used as both text and tooltip.
				iLine = m_ginst.LineFromBookmark(m_iLineBmk);
				sVal = null;
				foreach (Field fld in arrFlds) {
					if (sVal == null) {
						sVal = m_ginst.GetFieldValue(fld, iLine, true);
					} else {
						sVal = sVal + " " + m_ginst.GetFieldValue(fld,iLine, true);
					}
				}
				this.Text = sVal;
				this.Tooltip = sVal;
				base.SetNodeInfo(treeFather);
			}
		}

		/// <summary>
		/// Returns the key that identifies this node
		/// </summary>
		public override string GetNodeKey () 
		{
			// Each key field adds ",Group.Field,value"; the prefix is never empty, so the comma is
			// always added, as in "GINST:,G.ID,42". A missing line leaves just "GINST:".
			string strKey = "GINST:";

			int		iLn = m_ginst.LineFromBookmark(m_iLineBmk);
			if (iLn != -1) {
				m_ginst.Group.SaveActiveGroupInstance();
				m_ginst.SaveLinePos();
				try {
					m_ginst.Select(false, false);
					// SelectLine is skipped when the line is already current.
					if (iLn != m_ginst.CurrentLine) {
						m_ginst.SelectLine(iLn, false, false);
					}

					foreach (Field fld in m_ginst.Group.Fields) {
						if (fld.IsPrimaryKey) {
							if (strKey.Length != 0) strKey += ",";
							strKey += fld.Group.Name + "." + fld.Name + "," + fld.Value;
						}
					}
				}
				finally {
					m_ginst.RestoreLinePos(false);
					m_ginst.Group.RestoreActiveGroupInstance(false);
				}
			}

			return strKey;
		}

		/// <summary>
		/// Select the group instance attached to the node
		/// </summary>
		public override void SelectAttachedObject()
		{
			base.SelectAttachedObject();
			// The group instance is selected only if it is not the active one, and the line only
			// when both bookmark and line are found.
			if (m_ginst != m_ginst.ActiveGroupInstance) {
				// correction bug #3235 22/02/2005
				m_ginst.Select(false, true);
			}
			if (m_iLineBmk != -1) {
				int	iLn = m_ginst.LineFromBookmark(m_iLineBmk);
				if (iLn != -1) {
					// correction bug #3235 22/02/2005
					m_ginst.SelectLine(iLn, false, true);
				}
			}
		}

		/// <summary>
		/// Returns the number of sibling nodes attached to the same GroupInstance as this node
		/// </summary>
		/// <returns>Number of sibling</returns>
		/// <history>
		/// 8/06/2004	Started
		/// </history>
		public override int GetSiblingCount() {
			int	iCnt = 0;
			GroupInstance giThis = this.GroupInstance;
			TreeNodeGInst node2;
			// Top-level nodes count among the tree's root nodes.
			System.Windows.Forms.TreeNodeCollection nodes = (this.Parent == null ? this.TreeView.Nodes : this.Parent.Nodes);
			iCnt = 0;
			// correction bug #3121  : il faut faire un foreach et non un for
			foreach (System.Windows.Forms.TreeNode node in nodes) {
				node2 = node as TreeNodeGInst;
				// Only nodes bound to the same group instance (reference equality) count; other
				// node types are ignored.
				if (node2 != null && node2.GroupInstance == giThis) {
					iCnt ++;
				}
			}
			return iCnt;
		}

		/// <summary>
		/// Returns the position of this node among its siblings with base 0
		/// </summary>
		/// <returns>Position of node</returns>
		/// <history>
		/// 8/06/2004	Started
		/// </history>
		public override int GetSiblingPos() {
			int	iPos;
			System.Windows.Forms.TreeNodeCollection nodes = (this.Parent == null ? this.TreeView.Nodes : this.Parent.Nodes);

			GroupInstance giThis = this.GroupInstance;
			iPos = 0;
			TreeNodeGInst node2;
			foreach (System.Windows.Forms.TreeNode node in nodes) {
				// Counts matching siblings before this node: with [A(g1), T, B(g2), C(g1)] and
				// this node C, the result is 1.
				if (node == this) {
					break;
				}
				node2 = node as TreeNodeGInst;
				if (node2 != null && node2.GroupInstance == giThis) {
					iPos ++;
				}
			}
			return iPos;
		}

		/// <summary>
		/// Returns the sibling node at the given position with base 0
		/// </summary>
		/// <param name="iPos">Position in node</param>
		/// <returns>node</returns>
		/// <history>
		/// 8/06/2004	Started
		/// </history>
		public override TreeNodeBase FindSiblingNode(int iPos)
		{
			TreeNodeBase		nodeFound = null;
			TreeNodeGInst test;	
			GroupInstance giThis = this.GroupInstance;
			System.Windows.Forms.TreeNodeCollection nodes = (this.Parent == null ? this.TreeView.Nodes : this.Parent.Nodes);

			foreach (System.Windows.Forms.TreeNode node in nodes) {
				test = node as TreeNodeGInst;
				if (test != null && test.GroupInstance == giThis) {
					// Reverse of GetSiblingPos: iPos drops by one per matching sibling; a negative
					// or too large position returns null.
					if (iPos == 0) {
						nodeFound = test;
						break;
					}
					iPos --;
				}
			}
			return nodeFound;
		}

	}
}
