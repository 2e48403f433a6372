/*
 * A Windows Forms tree view that shows the lines of a GroupInstance as nodes. It reads child nodes
 * lazily when a node is expanded. It acts as a selection-buffer view through the selected node and
 * its siblings, and it keeps per-node UI state in an XML node. It can also move or copy nodes by
 * drag and drop. FillNodes builds the root nodes through TreeNodeGInst.FillNodes and keeps the
 * instance and factory, so Refresh can rebuild the tree later and reselect by full key. m_bFilling
 * is set while nodes are built or removed, so the expand and select handlers stay idle.
 * CanDropThere decides the kind of drop, and DropNode copies the data line into the target
 * instance before it reattaches or clones the tree node, raising cancellable before events and
 * after events around it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// ISelectionBufferUI is served through the selected node and its siblings, and
	/// IUIConfiguration through LoadState and SaveState on every TreeNodeBase in the tree.
	/// </summary>
	[ToolboxBitmap(typeof(TreeViewCInst), "TreeViewCInst.bmp")]
	public class TreeViewCInst : System.Windows.Forms.TreeView, ISelectionBufferUI, IUIConfiguration
	{
		//declaration of the events
		#region Event definitions

		#region Event AfterChildRead
		public class BeforeChildReadEventArgs : System.ComponentModel.CancelEventArgs
		{
			/// <summary>
			/// Node whose children are about to be read; FillNodes passes null here because it
			/// reads the root level.
			/// </summary>
			private TreeNodeBase m_node;

			public BeforeChildReadEventArgs(TreeNodeBase node)
			{
				m_node = node;
			}

			public TreeNodeBase Node
			{
				get { return m_node;}
			}
		}

		public class AfterChildReadEventArgs : System.EventArgs
		{
			/// <summary>
			/// Null when FillNodes raises the event for the root level.
			/// </summary>
			private TreeNodeBase m_node;

			public AfterChildReadEventArgs(TreeNodeBase node)
			{
				m_node = node;
			}

			public TreeNodeBase Node
			{
				get { return m_node;}
			}
		}

		
		public delegate void BeforeChildReadEventHandler(object sender, BeforeChildReadEventArgs e);
		public delegate void AfterChildReadEventHandler(object sender, AfterChildReadEventArgs e);
		/// <summary>
		/// FillNodes raises BeforeChildRead after it has emptied the tree; setting Cancel skips
		/// both the fill and AfterChildRead, so the tree stays empty while the new instance and
		/// factory are still stored.
		/// </summary>
		public event BeforeChildReadEventHandler BeforeChildRead;
		public event AfterChildReadEventHandler AfterChildRead;

		#endregion Event AfterChildRead

		#region Event NodeFokusChanged
		public class SetNodeInfoEventArgs : System.EventArgs
		{
			private TreeNodeBase m_node;

			public SetNodeInfoEventArgs(TreeNodeBase node)
			{
				m_node = node;
			}

			public TreeNodeBase Node
			{
				get { return m_node;}
			}
		}

		public delegate void SetNodeInfoHandler(object sender, SetNodeInfoEventArgs e);
		public event SetNodeInfoHandler SetNodeInfo;
		#endregion Event NodeFokusChanged
		#region Event...New Drag and Drop
		public class AfterNodeMovedEventArgs : System.EventArgs
		{
			public AfterNodeMovedEventArgs(TreeNode nodeMoved, TreeNode nodeOldFather)
			{
				OldFatherNode = nodeOldFather;
				MovedNode = nodeMoved;
			}

			/// <summary>
			/// Parent the node had before the move; null when it was a root node.
			/// </summary>
			public TreeNode OldFatherNode;
			public TreeNode MovedNode;
		}

		public class BeforeNodeMovedEventArgs
		{
			public BeforeNodeMovedEventArgs(TreeNode nodeMoved, TreeNode nodeNewFather)
			{
				MovedNode = nodeMoved;
				NewFatherNode = nodeNewFather;
				Cancel = false;
			}

			public TreeNode NewFatherNode;
			public TreeNode MovedNode;
			/// <summary>
			/// A BeforeNodeMoved handler sets this to true to make DropNode return NoDrop before
			/// any data or node is changed.
			/// </summary>
			public bool Cancel;
		}

		public class AfterNodeCopiedEventArgs : System.EventArgs
		{
			public AfterNodeCopiedEventArgs(TreeNode nodeOri, TreeNode nodeNew)
			{
				OriginalNode = nodeOri;
				NewNode = nodeNew;
			}

			public TreeNode OriginalNode;
			public TreeNode NewNode;
		}

		public class BeforeNodeCopiedEventArgs : System.EventArgs
		{
			public BeforeNodeCopiedEventArgs(TreeNode nodeOri, TreeNode nodeNewFather)
			{
				OriginalNode = nodeOri;
				NewFatherNode = nodeNewFather;
				Cancel = false;
			}

			public TreeNode OriginalNode;
			public TreeNode NewFatherNode;
			/// <summary>
			/// A BeforeNodeCopied handler sets this to true to make DropNode return NoDrop before
			/// any data or node is changed.
			/// </summary>
			public bool Cancel;
		}

		public delegate void AfterNodeMovedEventHandler(object sender, AfterNodeMovedEventArgs e);
		public delegate void BeforeNodeMovedEventHandler(object sender, BeforeNodeMovedEventArgs e);
		public delegate void AfterNodeCopiedEventHandler(object sender, AfterNodeCopiedEventArgs e);
		public delegate void BeforeNodeCopiedEventHandler(object sender, BeforeNodeCopiedEventArgs e);
		public event AfterNodeMovedEventHandler AfterNodeMoved;
		public event BeforeNodeMovedEventHandler BeforeNodeMoved;
		public event AfterNodeCopiedEventHandler AfterNodeCopied;
		public event BeforeNodeCopiedEventHandler BeforeNodeCopied;
		#endregion Event New
		#endregion Event definitions


		//declaration
		#region Fields
		protected GroupInstance m_ginstChildNode;
		/// <summary>
		/// True while nodes are built or removed. OnBeforeExpand, OnBeforeSelect and OnAfterSelect
		/// skip their work and the base events while it is set, so lazy reads and attached-object
		/// selection do not run on intermediate tree states.
		/// </summary>
		protected bool m_bFilling;
		private System.Windows.Forms.ToolTip m_toolTip;
		/// <summary>
		/// Factory last passed to FillNodes, kept so Refresh can rebuild with it and
		/// AddItemToSelectionBuffer can create root-level nodes.
		/// </summary>
		private TreeNodeGInst.IGInstChildNodeFactory m_childNodeFactory;
		/// <summary>
		/// Set only for the duration of OnEnabledChanged, so a Refresh called from there redraws
		/// without rebuilding.
		/// </summary>
		private bool m_bEnabledChanging;
		#endregion Fields

		#region Constructors
		public TreeViewCInst()
			{
			m_ginstChildNode = null;
			m_bFilling = false;
			m_toolTip = null;
			m_childNodeFactory = null;
			m_nodeSerialization = null;
			m_bAutoDragDrop = false;
		}
		#endregion Constructors
		
		#region Dispose
		/// <summary>
		/// Empty disposes each TreeNodeBase; the filling flag stops the node removal from running
		/// the selection handlers.
		/// </summary>
		protected override void Dispose( bool bDisposing )
		{
			if(bDisposing)
			{
				m_bFilling = true;
				Empty();
				m_bFilling = false;
			}

			base.Dispose(bDisposing);
		}
		#endregion Dispose
	
		#region Event OnChildRead
		public virtual void OnBeforeChildRead(BeforeChildReadEventArgs e)
		{
			if(BeforeChildRead != null)
			{
				BeforeChildRead(this, e);
			}
		}

		public virtual void OnAfterChildRead(AfterChildReadEventArgs e)
		{
			if(AfterChildRead != null)
			{
				AfterChildRead(this, e);
			}
		}

		#endregion Event OnChildRead
		#region Event NodeFokusChanged
		public virtual void OnSetNodeInfo(SetNodeInfoEventArgs e)
		{
			if(SetNodeInfo != null)
			{
				SetNodeInfo(this, e);
			}
		}
		#endregion Event NodeFokusChanged
		#region Event...New Drag and Drop
		/// <summary>
		/// These raisers are called by DropNode, the before pair before the drop and the after pair
		/// once data and tree are updated.
		/// </summary>
		protected virtual void OnAfterNodeMoved(AfterNodeMovedEventArgs e)
		{
			if(AfterNodeMoved != null)
			{
				AfterNodeMoved(this, e);
			}
		}

		protected virtual void OnBeforeNodeMoved(BeforeNodeMovedEventArgs e)
		{
			if(BeforeNodeMoved != null)
			{
				BeforeNodeMoved(this, e);
			}
		}

		protected virtual void OnAfterNodeCopied(AfterNodeCopiedEventArgs e)
		{
			if(AfterNodeCopied != null)
			{
				AfterNodeCopied(this, e);
			}
		}

		protected virtual void OnBeforeNodeCopied(BeforeNodeCopiedEventArgs e)
		{
			if(BeforeNodeCopied != null)
			{
				BeforeNodeCopied(this, e);
			}
		}

		#endregion Event
		#region Manage GroupInstance (root nodes)

		/// <summary>
		/// Group instance used to store root nodes
		/// </summary>
		[Browsable(false)]
		[Description("Group instance use to fill the root nodes")]
		public GroupInstance ChildNodeGroupInstance
		{
			get { return m_ginstChildNode; }
		}

		#endregion Manage GroupInstance

		#region Module: Init and Read nodes
		
		/// <summary>
		/// Find child group instance associated with this group
		/// Note. Cannot display a group at several levels...
		/// </summary>
		public virtual GroupInstance FindChildGroupInstance(Group grp)
		{
			// Only the one root group instance can match, so the result is null when no root
			// instance is set or when its Group is not grp.
			GroupInstance ginstChild = null;

			if(m_ginstChildNode != null)
			{
				ginstChild = (m_ginstChildNode.Group == grp) ? m_ginstChildNode : null;
			}

			return ginstChild;
		}

		/// <summary>
		/// Fill the root nodes from ChildNodeGroupInstance (GroupInstance associated with the treeview)
		/// </summary>
		public virtual void FillNodes(GroupInstance ginstChildNode, TreeNodeGInst.IGInstChildNodeFactory childNodeFactory)
		{
			// The filling flag and BeginUpdate cover the whole rebuild; the finally clears both
			// even if a handler or the factory throws.
			m_bFilling = true;
			BeginUpdate();

			try
			{
				// Old nodes are disposed before the new instance and factory are stored.
				Empty();
				m_childNodeFactory = childNodeFactory;
				m_ginstChildNode = ginstChildNode;
				// Both argument objects carry a null node, which marks the root level.
				BeforeChildReadEventArgs eBefore = new BeforeChildReadEventArgs(null);
				AfterChildReadEventArgs eAfter = new AfterChildReadEventArgs(null);
				
				OnBeforeChildRead(eBefore);
				if(eBefore.Cancel == false)
				{
					// A null instance still raises AfterChildRead, leaving an empty tree.
					if(ginstChildNode != null)
					{
						TreeNodeGInst.FillNodes(this, Nodes, ginstChildNode, childNodeFactory);
					}

					OnAfterChildRead(eAfter);
				}
			}
			finally
			{
				m_bFilling = false;
				EndUpdate();
			}
		}
		#endregion Module

		#region Tooltip management		
		[Browsable(false)]
		[Description("Tooltip control attached to the treeview")]
		public System.Windows.Forms.ToolTip ToolTip
		{
			get { return m_toolTip; }
			set { m_toolTip = value; }
		}
		#endregion Tooltip management

		#region Empty treeview
		/// <summary>
		/// Depth first, so children are disposed before their parent; nodes are only disposed here,
		/// and Empty detaches them afterwards with Nodes.Clear.
		/// </summary>
		private void EmptyNodes(TreeNodeCollection nodes)
		{
			//first empty children
			foreach(TreeNode node in nodes)
			{ 
				EmptyNodes(node.Nodes);
				TreeNodeBase nodeb = node as TreeNodeBase;
				if(nodeb != null) nodeb.Dispose();
			}
		}

		public void Empty()
		{
			BeginUpdate();
			EmptyNodes(Nodes);
			Nodes.Clear();
			EndUpdate();
		}
		#endregion Empty

		#region Find nodes/treenode

		/// <summary>
		/// Joins node keys with '\0' from root down to node. For example, key "C" under "B" under
		/// root "A" gives "A\0B\0C". The walk stops at the first parent that is not a TreeNodeBase,
		/// and a null node gives an empty string.
		/// </summary>
		public virtual string GetNodeFullKey(TreeNodeBase node)
		{
			string strFullKey = "";

			if(node != null)
			{
				strFullKey = node.GetNodeKey();
				node = node.Parent as TreeNodeBase;
				while(node != null) 
				{
					strFullKey = node.GetNodeKey() + "\0" + strFullKey;
					node = node.Parent as TreeNodeBase;
				}
			}

			return strFullKey;
		}

		/// <summary>
		/// A plain TreeNode can be selected, so the walk climbs to the nearest TreeNodeBase
		/// ancestor; with none, the result is empty.
		/// </summary>
		public string GetCurrentlySelectedNodeFullKey()
		{
			string strFullKey = "";

			TreeNode node = SelectedNode;
			while(node != null && (node is TreeNodeBase) == false)
			{
				node = node.Parent;
			}

			if(node != null)
			{
				TreeNodeBase nodeb = node as TreeNodeBase;
				strFullKey = GetNodeFullKey(nodeb);
			}

			return strFullKey;
		}

		/// <summary>
		/// Find the node used to display the line
		/// </summary>
		private TreeNodeGInst FindNodeUsingGroupInstance(TreeNodeCollection nodes, GroupInstance ginst, int iBmk, bool bRec)
		{ 
			// A match needs the same GroupInstance object and the same line bookmark. With bRec,
			// each node is checked before its subtree, and the first match ends the search;
			// without it, only the given collection is searched.
			TreeNodeGInst nodeFound = null;

			foreach(TreeNode node in nodes)
			{
				TreeNodeGInst nodeGInst = node as TreeNodeGInst;

				if(nodeGInst != null)
				{
					if(nodeGInst.GroupInstance == ginst && nodeGInst.LineBookmark == iBmk)
					{
						nodeFound = nodeGInst;
						break;
					}
				}

				if(bRec)
				{
					nodeFound = FindNodeUsingGroupInstance(node.Nodes, ginst, iBmk, true);

					if(nodeFound != null)
					{
						break;
					}
				}
			}

			return nodeFound;
		}



		/// <summary>
		/// Find the node used to display the line
		/// </summary>
		public TreeNodeGInst FindNodeUsingGroupInstance(GroupInstance ginst)
		{
			TreeNodeGInst nodeFound = null;

			// A current line of -1 means there is no current line, and the result is null.
			int iPos = ginst.CurrentLine;
			if(iPos != -1)
			{
				int iBmk = ginst.LineBookmark(ginst.CurrentLine);
				nodeFound = FindNodeUsingGroupInstance(Nodes, ginst, iBmk, true);
			}

			return nodeFound;
		}

		public virtual bool FindNodeUsingFullKey(string strFullKey, out TreeNodeBase nodeFound)
		{
			bool bFound = true;

			nodeFound = null;

			// Descends one level per key, and each matched node is expanded so that OnBeforeExpand
			// reads its children before the next key is searched. On a missing key the result is
			// false, with nodeFound left at the deepest match so far; for example, "A\0X" with no
			// X under A gives false and node A.
			string[] strKeys = strFullKey.Split(new char[]{'\0'});
			TreeNodeCollection nodes = Nodes;

			foreach(string strKeyInod in strKeys)
			{
				TreeNodeBase nodeOld = TreeNodeBase.FindNodeUsingKey(nodes, strKeyInod);

				if(nodeOld != null)
				{				
					nodeFound = nodeOld;
					nodes = nodeOld.Nodes;
					nodeFound.Expand();
				}
				else
				{
					bFound = false;
					break;
				}
			}

			return bFound;
		}

		public virtual bool ShowCurrentLine(string strFullKey)
		{
			bool bFound;
			TreeNodeBase nodeFound;

			bFound = FindNodeUsingFullKey(strFullKey, out nodeFound);
			// The deepest matched node is selected even when the whole path was not found; if the
			// first key fails, nodeFound is null and the selection is cleared.
			SelectedNode = nodeFound;

			return bFound;
		}
		#endregion

		#region Refresh: from treeview
		public virtual void Refresh(string strFullKey)
		{
			// Rebuilds from the stored instance and factory, then reselects by key, which
			// re-expands the path and rereads the children along it.
			Empty();
			FillNodes(m_ginstChildNode, m_childNodeFactory);
			base.Refresh();
			ShowCurrentLine(strFullKey);
		}

		public override void Refresh()
		{
			if(m_bEnabledChanging)
			{
				base.Refresh();
				return;
			}
			// The key is taken before the rebuild disposes the current nodes.
			string strFullKey = GetCurrentlySelectedNodeFullKey();
			Refresh(strFullKey);
		}

		/// <summary>Mono's control calls Refresh as its enabled state changes (around a modal dialog): there the tree is only redrawn.</summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			m_bEnabledChanging = true;
			try
			{
				base.OnEnabledChanged(e);
			}
			finally
			{
				m_bEnabledChanging = false;
			}
		}
		#endregion

		#region TreeView specific events
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if(m_toolTip != null)
			{
				TreeNodeBase node = GetNodeAt(e.X, e.Y) as TreeNodeBase;

				if(node != null)
				{
					// The tooltip belongs to the whole control, so its text is swapped as the
					// mouse moves across nodes; setting it only when the text differs avoids
					// resetting it on every move.
					if(m_toolTip.GetToolTip(this) != node.Tooltip)
					{
						m_toolTip.SetToolTip(this, node.Tooltip);
					}
				}
				else
				{
					// Over empty space or a node that is not a TreeNodeBase, the text is cleared.
					m_toolTip.SetToolTip(this, "");
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			// Children are read the first time a node expands. While filling, the base call is
			// skipped as well, so BeforeExpand handlers neither run nor cancel.
			if(m_bFilling == false)
			{
				TreeNodeBase node = e.Node as TreeNodeBase;
				
				if(node != null)
				{
					if(node.IsChildrenRead == false)
					{
						node.ReadChildren();
					}
				}

				base.OnBeforeExpand(e);
			}
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			if(m_bFilling == false)
			{
				TreeNodeBase nodeb;
				TreeNode node = e.Node;

				// Selecting a plain child node maps to its nearest TreeNodeBase ancestor, whose
				// attached object is then selected.
				while(node != null && !(node is TreeNodeBase))
				{
					node = node.Parent;
				}

				if(node is TreeNodeBase)
				{
					nodeb = (TreeNodeBase) node;
					nodeb.SelectAttachedObject();
				}

				base.OnAfterSelect(e);
			}
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			// While filling, the BeforeSelect event is not raised at all.
			if(m_bFilling == false)
			{
				base.OnBeforeSelect(e);
			}
		}
		#endregion
		#region Selection buffer interface
		/// <summary>
		/// The three sibling helpers pass straight to the node, so node must not be null.
		/// </summary>
		public int GetSiblingCount(TreeNodeBase node)
		{
			return node.GetSiblingCount();
		}

		public int GetSiblingPos(TreeNodeBase node)
		{
			return node.GetSiblingPos();
		}

		public TreeNodeBase FindSiblingNode(TreeNodeBase node, int iPos)
		{
			return node.FindSiblingNode(iPos);
		}

		public virtual void AddItemToSelectionBuffer(GroupInstance ginstSB, bool bDuplicate)
		{ 
			// Adds a node for the current line of ginstSB near the selected node and selects it;
			// it acts only when nothing is selected or a TreeNodeBase is selected.
			TreeNodeBase nodeNew = null;
			TreeNode node = SelectedNode;
			TreeNodeBase nodeb = node as TreeNodeBase;

			if(node == null || node is TreeNodeBase)
			{
				// With no selection, the father is the tree's root instance.
				GroupInstance ginstFather = (nodeb == null) ? ChildNodeGroupInstance : nodeb.GroupInstance;
				// With bDuplicate, every child group instance of the father is emptied before the
				// node is made.
				if(bDuplicate)
				{
					foreach(GroupInstance ginst in ginstFather.ChildGroupInstances)
					{
						ginst.Empty();
					}
				}

				// Same-instance case: the new node becomes a sibling of the selection, made with
				// the parent's factory, or with the tree's factory at root level.
				if(ginstFather == ginstSB)
				{
					TreeNode nodeParent = (nodeb == null) ? null : nodeb.Parent;
					TreeNodeBase nodebb = nodeParent as TreeNodeBase;
					TreeNodeGInst.IGInstChildNodeFactory fact = (nodebb == null) ? m_childNodeFactory : nodebb.ChildNodeFactory;
					nodeNew = TreeNodeGInst.CreateNode(this, ginstFather, ginstFather.CurrentLine, fact);

					if(nodeParent == null)
					{
						Nodes.Add(nodeNew);
					}
					else
					{
						nodeParent.Nodes.Add(nodeNew);
					}
				}
				else
				{
					//need to find child instance
					bool bOld = true;
	
					if(nodeb != null)
					{
						if(nodeb.IsChildrenRead == false)
						{
							// Expanding reads the children from the data, which already holds the
							// new line, so the node is looked up by bookmark among the direct
							// children instead of being created a second time.
							nodeb.Expand();
							bOld = false;
							int iBmk = ginstSB.LineBookmark(ginstSB.CurrentLine);
							nodeNew = FindNodeUsingGroupInstance(nodeb.Nodes, ginstSB, iBmk, false);
						}
						else
						{
							// Children already read: the child instance for ginstSB's group is
							// located, and a node is added under the selection only if that
							// instance is ginstSB.
							ginstFather = nodeb.FindChildGroupInstance(ginstSB.Group);
						}
					}
					else
					{
						ginstFather = FindChildGroupInstance(ginstSB.Group);
					}
						
					if(bOld == true)
					{
						if(ginstFather == ginstSB)
						{
							TreeNodeGInst.IGInstChildNodeFactory fact = (nodeb == null) ? m_childNodeFactory : nodeb.ChildNodeFactory;

							nodeNew = TreeNodeGInst.CreateNode(this, ginstFather, ginstFather.CurrentLine, fact);

							if(nodeb == null)
							{
								Nodes.Add(nodeNew);
							}
							else
							{
								nodeb.Nodes.Add(nodeNew);
							}
						}
						else
						{
							// When no child instance matches, nodeNew stays null.
							MessageBox.Show("Don't know where to insert the item in the treeview... Group = '" + ginstSB.Group.Name + "'");
						}
					}
				}

				// nodeNew may be null here, after a failed lookup or a refused insert, and then
				// the selection is cleared.
				SelectedNode = nodeNew;
			}
		}

		/// <summary>
		/// Refresh the selected node (but its sub-fields)
		/// </summary>
		public virtual void RefreshItemInSelectionBuffer(GroupInstance ginstData)
		{
			TreeNodeBase node = SelectedNode as TreeNodeBase;

			if(node != null)
			{
				GroupInstance ginst = node.GroupInstance;
				
				// Field info is copied between groups only when they are different objects; then
				// the node text is redrawn, and its children are left untouched.
				if(ginst.Group != ginstData.Group)
				{
					ginst.Group.CopyFieldsFrom(ginstData.Group, CopyFieldOpt.CopyFieldInfo);
				}

				//if title is changed refresh treenode 
				node.SetNodeInfo();
			}
		}

		public virtual void DeleteItemFromSelectionBuffer(bool bReselect)
		{			
			TreeNode node = SelectedNode; 

			if(node is TreeNodeBase)
			{
				// Sibling collection is taken before removal, because the node's Parent is no
				// longer usable afterwards.
				TreeNodeCollection nodes = (node.Parent == null) ? Nodes : node.Parent.Nodes;

				if(node is TreeNodeGInst)
				{			
					//delete corresponding record bookmark = hidden field = not yet saved in file
					GroupInstance ginst = ((TreeNodeGInst) node).GroupInstance;

					if(ginst != null) 
					{
						// For a TreeNodeGInst, the line is marked deleted and removed from its
						// instance before the node goes.
						ginst.LineState = LineState.Delete;
						ginst.DeleteLine();
					}
				}
				
				int iIndex = node.Index;
				// Removal runs under the filling flag, so the tree's automatic reselection does
				// not call SelectAttachedObject.
				m_bFilling = true;
				node.Remove();
				m_bFilling = false;
				if(bReselect)
				{
					// Reselects at the same index or the last sibling. For example, removing index
					// 2 of three siblings leaves two, so the index clamps to 1; when no sibling is
					// left, the index is -1 and nothing is selected.
					if(iIndex >= nodes.Count) iIndex = nodes.Count - 1;
					if(iIndex != -1)
					{
						// Clearing first makes the select events fire even if the tree had already
						// moved the selection to that node.
						SelectedNode = null;
						SelectedNode = nodes[iIndex];
					}
				}
			}
		}

		public virtual int GetItemCount()
		{
			int iCount;
			TreeNode node = SelectedNode;
			TreeNodeBase nodeb = node as TreeNodeBase;
			// Count is 0 and position -1 when no TreeNodeBase is selected.
			iCount = (nodeb == null) ? 0 : GetSiblingCount(nodeb);

			return iCount;
		}

		public virtual int GetCurrentItem()
		{
			int iPos;
			TreeNode node = SelectedNode;
			TreeNodeBase nodeb = node as TreeNodeBase;
			iPos = (nodeb == null) ? -1 : GetSiblingPos(nodeb);

			return iPos;
		}

		public virtual bool SelectItem(int iPos)
		{
			bool bRet;

			// False for a negative position, no selected TreeNodeBase, no sibling at iPos, or when
			// iPos is the selected node itself.
			if(iPos < 0)
			{
				bRet = false;
			}
			else
			{
				TreeNode node = SelectedNode;
				TreeNodeBase nodeb = node as TreeNodeBase;

				if(nodeb != null)
				{
					TreeNodeBase nodebFound = FindSiblingNode(nodeb, iPos);

					if(nodebFound == null || (nodebFound == nodeb))
					{
						bRet = false;
					}
					else
					{
						SelectedNode = nodebFound;
						bRet = true;
					}
				}
				else
				{
					bRet = false;
				}
			}

			return bRet;
		}
		#endregion //ISelectionBuffer Interface
		
		#region UI Interface
		private UIConfigurationHelper m_configHelper;
		public UIConfigurationHelper ConfigurationHelper
		{
			get { return m_configHelper; }
			set { m_configHelper = value; }
		}

		private XmlNode m_nodeSerialization;
		public XmlNode UIConfigurationNode
		{ 
			get { return m_nodeSerialization; }
		}

		//Loading UI...
		private void LoadState(UIConfigurationHelper helper, XmlNode node, TreeNodeCollection nodes)
		{
			foreach(TreeNode n in nodes)
			{
				TreeNodeBase nb = n as TreeNodeBase;

				if(nb != null)
				{
					nb.LoadState(helper, node);
				}

				LoadState(helper, node, n.Nodes);
			}
		}

		public void LoadState(UIConfigurationHelper helper, System.Xml.XmlNode node)
		{
			m_configHelper = helper;
			// A clone of the XML is kept so SaveState can write its content back; every
			// TreeNodeBase at any depth reads from the same node, and only nodes present at this
			// moment are restored.
			m_nodeSerialization = (XmlNode) node.Clone();			
			LoadState(helper, node, Nodes);
		}

		//Saving UI
		private void SaveState(UIConfigurationHelper helper, XmlNode node, TreeNodeCollection nodes)
		{
			foreach(TreeNode n in nodes)
			{
				TreeNodeBase nb = n as TreeNodeBase;

				if(nb != null)
				{
					nb.SaveState(helper, node);
				}

				SaveState(helper, node, n.Nodes);
			}
		}

		public void SaveState(UIConfigurationHelper helper, XmlNode node)
		{
			// The content loaded earlier is carried over first, then each TreeNodeBase in the tree
			// writes its state into the node.
			if(m_nodeSerialization != null)
			{
				node.InnerXml = m_nodeSerialization.InnerXml;
			}
			SaveState(helper, node, Nodes);
		}

		/// <summary>
		/// RootDrop puts the line into the root group instance of a card instance, and ChildDrop
		/// makes it a child line of the target's line.
		/// </summary>
		public enum AllowedDropMode
		{
			NoDrop,
			RootDrop,
			ChildDrop,
		}

		public virtual AllowedDropMode CanDropThere(TreeNode nodeToDrop, TreeNode nodeNewFather)
		{
			AllowedDropMode ret;
			// Only a TreeNodeGInst whose instance has a card instance can be dropped, and never
			// onto its current parent, onto itself or onto its own descendant; dragging a root
			// node to empty space is refused by the parent test.
			TreeNodeGInst nodeTDrop = nodeToDrop as TreeNodeGInst;

			if(nodeTDrop == null) //no drag for such node
			{
				ret = AllowedDropMode.NoDrop;
			}
			else if(nodeTDrop.Parent == nodeNewFather   //no move inside the same parent
				|| (nodeTDrop == nodeNewFather)			//no move to oneself (added)
				|| (nodeTDrop.IsNodeAncestorOf(nodeNewFather)))		//no move to children (added)						   //not allowed
			{
				ret = AllowedDropMode.NoDrop;
			}
			else
			{
				TreeNodeGInst nodeTNewFather;
				GroupInstance ginstRC1 = nodeTDrop.GroupInstance;
				GroupInstance ginstRC2;
				CardInstance cin1 = (ginstRC1 == null) ? null : ginstRC1.CardInstance;

				if(cin1 == null)
				{
					ret = AllowedDropMode.NoDrop;
				}
				else
				{
					if(nodeNewFather == null) //drop on root node
					{
						// Drop on empty space: the dragged node must be recursive, and the tree's
						// root instance must be the root of its own card instance with the same
						// CardGroup.
						ginstRC2 = ChildNodeGroupInstance;
						CardInstance cin2 = (ginstRC2 == null) ? null : ginstRC2.CardInstance;

						if(nodeTDrop.IsRecursive										//not card root node (recursive node)
							&& cin2 != null											//not drop inside the same card instance						
							&& cin2.RootGroupInstance == ginstRC2						//make sure we drop on root node for this card instance
							&& (ginstRC2.CardGroup == ginstRC1.CardGroup))				//the same CardGroup
						{
							ret = AllowedDropMode.RootDrop;
						}
						else
						{
							ret = AllowedDropMode.NoDrop;
						}
					}
					else
					{
						nodeTNewFather = nodeNewFather as TreeNodeGInst;
						ginstRC2 = (nodeTNewFather == null) ? null : nodeTNewFather.GroupInstance;
						CardInstance cin2 = (ginstRC2 == null) ? null : ginstRC2.CardInstance;

						if(cin2 == null)
						{
							ret = AllowedDropMode.NoDrop;
						}
						else
						{
							// A child drop is allowed when the dragged card group's Parent is the
							// target's card group.
							if(ginstRC1.CardGroup.Parent == ginstRC2.CardGroup)
							{
								ret = AllowedDropMode.ChildDrop;
							}
							else
							{
								// Otherwise a root drop onto a recursive target needs the dragged
								// line to sit in its card's root instance and both sides to share
								// the CardGroup.
								if(nodeTNewFather.IsRecursive								//not card root node (recursive node)
									&& cin1.RootGroupInstance == ginstRC1					//nodeTDrop is not already a root node, otherwise will duplicate
									&& (ginstRC1.CardGroup == ginstRC2.CardGroup))			//the same CardGroup
								{
									ret = AllowedDropMode.RootDrop;
								}
								else
								{
									ret = AllowedDropMode.NoDrop;
								}
							}
						}
					}
				}
			}

			return ret;
		}

		//returns AllowedDropMode
		public virtual AllowedDropMode DropNode(TreeNodeGInst nodeToDrop, TreeNodeGInst nodeNewFather, bool bCopy)
		{
			//Begin update tree view
			BeginUpdate();

			// Before events can cancel the drop, which then returns NoDrop; after that
			// CanDropThere is checked again, and a NoDrop result throws ApplicationException.
			// EndUpdate runs in the outer finally either way.
			bool bCancel;
			AllowedDropMode admOk;

			try
			{
				GroupInstance ginstCurrentChild; /*to insert into*/
				GroupInstance ginstChildDenied; /*from*/
				TreeNodeGInst nodeTemp;
				TreeNode nodeOldFather;

				if(bCopy)
				{
					BeforeNodeCopiedEventArgs e = new BeforeNodeCopiedEventArgs(nodeToDrop, nodeNewFather);
					OnBeforeNodeCopied(e);
					bCancel = e.Cancel;
				}
				else
				{
					BeforeNodeMovedEventArgs e = new BeforeNodeMovedEventArgs(nodeToDrop, nodeNewFather);
					OnBeforeNodeMoved(e);
					bCancel = e.Cancel;
				}

				if(bCancel)
				{
					return AllowedDropMode.NoDrop;
				}
				
				ginstChildDenied = nodeToDrop.GroupInstance;

				//do the move
				admOk = CanDropThere(nodeToDrop, nodeNewFather);

				switch(admOk)
				{
					case AllowedDropMode.ChildDrop:
						//the new father is used to find back the child
						//using param ginstChildDenied.CardGroup.ChildId
						GroupInstance ginstFather = nodeNewFather.GroupInstance;
						// The target instance is the father's child instance for the dragged
						// group's ChildId, at the father node's line, which is found from its
						// bookmark.
						ginstCurrentChild = ginstFather.GetChild( ginstChildDenied.CardGroup.ChildId, 
							ginstFather.LineFromBookmark(nodeNewFather.LineBookmark), true, false);
						break;
					case AllowedDropMode.RootDrop:
						if(nodeNewFather == null)
						{
							ginstCurrentChild = ChildNodeGroupInstance;
						}
						else
						{
							// The target is expanded first, so its children are read before the
							// new line is added to the data.
							nodeNewFather.Expand();
							ginstCurrentChild = nodeNewFather.RecCardInstance.RootGroupInstance;
						}
						break;
					default:
						throw new System.ApplicationException("Drop is not allowed on this node");
				}

				// The active group instance and line position are saved here and restored in the
				// inner finally, so the copy leaves the current positions as they were.
				ginstCurrentChild.Group.SaveActiveGroupInstance();
				ginstCurrentChild.SaveLinePos();

				try
				{
					nodeTemp = nodeToDrop;
					nodeOldFather = nodeTemp.Parent;
					// The source line is selected from its bookmark so that CopyLineFrom reads
					// from it.
					int i = ginstChildDenied.LineFromBookmark(nodeToDrop.LineBookmark);
					ginstChildDenied.SelectLine(i, false, false); //likely that updatePos for parent (master) will be done...


					// A blank line is added to the target, filled with the source's field info,
					// and marked New.
					ginstCurrentChild.AddBlankLine(true);
					ginstCurrentChild.CopyLineFrom(ginstChildDenied, CopyFieldOpt.CopyFieldInfo, true, false);
					ginstCurrentChild.LineState = LineState.New;

					if(bCopy)
					{
						// Copy attaches a clone to the new line, and the original keeps its line
						// and place; a move reattaches the node itself, removes the source line
						// and detaches the node before it is re-added.
						nodeToDrop = nodeToDrop.Clone() as TreeNodeGInst;
						nodeToDrop.ReassociateGInst(ginstCurrentChild, ginstCurrentChild.CurrentLine);
					}
					else // remove from multi
					{
						nodeToDrop.ReassociateGInst(ginstCurrentChild, ginstCurrentChild.CurrentLine);
						ginstChildDenied.RemoveLine();
						nodeToDrop.Remove();
					}
					if(nodeNewFather == null) //no fatherNode... // drag to treeview header
					{
						Nodes.Add(nodeToDrop);							//found from OnDrop
					}
					else //add to treeview
					{
						nodeNewFather.Nodes.Add(nodeToDrop);
					}
				}
				finally//release updates
				{
					ginstCurrentChild.RestoreLinePos(false);
					ginstCurrentChild.Group.RestoreActiveGroupInstance(true);
				}
	
				if(bCopy)
				{
					// nodeTemp still holds the original node, because nodeToDrop now refers to the
					// clone.
					AfterNodeCopiedEventArgs ee = new AfterNodeCopiedEventArgs(nodeTemp, nodeToDrop);
					OnAfterNodeCopied(ee);
				}
				else
				{
					AfterNodeMovedEventArgs e = new AfterNodeMovedEventArgs(nodeToDrop, nodeOldFather);
					OnAfterNodeMoved(e);
				}

			}
			finally
			{
				EndUpdate();
			}		

			return admOk;
		}

		/// <summary>
		/// Written by OnDragOver and read by OnGiveFeedback to pick the cursor.
		/// </summary>
		protected virtual bool DragOnTarget
		{
			get { return m_bDragOnTarget; }
			set { m_bDragOnTarget = value; }
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether or not the drag & Drop is managed automatically")]
		public bool AutoDragDrop
		{
			get { return m_bAutoDragDrop; }
			set { m_bAutoDragDrop = value; }
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag (e);
			if(AutoDragDrop)
			{
				DragOnTarget = false;
				// A left-button drag moves and a right-button drag copies; other buttons start no
				// drag.
				if(e.Button == MouseButtons.Left) DoDragDrop( e.Item, DragDropEffects.Move); 
				else if(e.Button == MouseButtons.Right) DoDragDrop( e.Item, DragDropEffects.Copy); 
			}
		}
		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter (e);
			if(AutoDragDrop)
			{
				// Accepts whatever effect the source allows; whether the spot is valid is decided
				// in OnDragOver.
				e.Effect = e.AllowedEffect;
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver (e);
			if(AutoDragDrop)
			{
				Point point = PointToClient(new Point(e.X,e.Y));
				TreeNode nodeTarget = GetNodeAt(point);

				// Data of any other type gives null, so DragOnTarget becomes false.
				TreeNode nodeSource = (TreeNode)e.Data.GetData(typeof(TreeNodeGInst));
				
				TreeNodeGInst nodeToDrop = nodeSource as TreeNodeGInst;
				TreeNodeGInst nodeNewFather = nodeTarget as TreeNodeGInst;

				if(nodeToDrop != null && CanDropThere(nodeToDrop, nodeNewFather) != AllowedDropMode.NoDrop) //target can only be a node inside the treeview
				{
					DragOnTarget = true;
				}
				else
				{
					DragOnTarget = false;
				}
			}
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback (e);
			if(AutoDragDrop)
			{
				if(DragOnTarget)
				{
					e.UseDefaultCursors = true;
				}
				else
				{
					// Over a spot CanDropThere refuses, the no-drop cursor replaces the default
					// ones.
					e.UseDefaultCursors = false;
					Cursor.Current =  Cursors.No;
				}
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop (e);
			if(AutoDragDrop)
			{
				Point point = this.PointToClient(new Point(e.X,e.Y));
				// A drop on empty space gives a null target, which means a root drop.
				TreeNode nodeTarget = GetNodeAt(point);

				TreeNodeGInst nodeSource = (TreeNodeGInst)e.Data.GetData(typeof(TreeNodeGInst));
		
				if(nodeSource != null) //source is a nodeTreeple (could be card root node)
				{
					TreeNodeGInst nodeToDrop = nodeSource as TreeNodeGInst;
					TreeNodeGInst nodeNewFather = nodeTarget as TreeNodeGInst;
					// The check is repeated because the drop spot can differ from the last
					// drag-over; the drop copies when the effect is Copy, and the target is
					// expanded after a successful drop.
					if(CanDropThere(nodeToDrop, nodeNewFather) != AllowedDropMode.NoDrop)
					{
						//now do the job
						AllowedDropMode admOk = DropNode(nodeToDrop, nodeNewFather, (e.Effect == DragDropEffects.Copy));
						if(admOk != AllowedDropMode.NoDrop && nodeTarget != null) nodeTarget.Expand();
					}
				}
			}
		}


		/// <summary>
		/// Off by default, so none of the drag and drop overrides act unless AutoDragDrop is set.
		/// </summary>
		private bool m_bDragOnTarget;
		private bool m_bAutoDragDrop;
		#endregion
	}
}
