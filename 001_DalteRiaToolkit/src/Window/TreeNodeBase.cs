/*
 * Tree node that loads its children lazily and hands its work to the owning TreeViewCInst. Init
 * either adds a placeholder child or reads children at once. Reading clears the node's children,
 * marks them read, then raises before and after events on the tree. The sibling, group and state
 * members give neutral defaults for derived nodes to override, and FindNodeUsingKey matches nodes
 * by GetNodeKey.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml;

namespace DalteRia.Toolkit.Window
{
	public class TreeNodeBase : TreeNode, IUIConfiguration, IDisposable {
		private bool m_bChildrenRead;
		private string m_strToolTipInfo;
		TreeNodeGInst.IGInstChildNodeFactory m_childNodeFactory;
		/// <summary>
		/// Copied by Clone together with the other fields, and readable or settable through
		/// NodeType.
		/// </summary>
		private int m_iNodeType = 0 ; // 0 for generic type

		protected TreeNodeBase(string strText, int iNodeType, int iImageIndex, 
			int iSelectedImageIndex, TreeNodeGInst.IGInstChildNodeFactory childNodeFactory)
			: base(strText, iImageIndex, iSelectedImageIndex){
			m_strToolTipInfo = "";
			m_childNodeFactory = childNodeFactory;
			m_bChildrenRead = false;
			m_iNodeType = iNodeType;
		}
		protected TreeNodeBase() : this("", 0, 0, 0, null){
		}
		protected TreeNodeBase(TreeNodeGInst.IGInstChildNodeFactory childNodeFactory) : this("", 0, -1, -1, childNodeFactory){
		}

		protected virtual void Init(TreeViewCInst treeFather, bool bChild){
			// The flag is reset first so that BaseReadChildren below always reads, even when Init
			// runs again on a node already read.
			m_bChildrenRead = false;
			// A child node makes the tree draw an expand glyph, so the "Dummy" node stands in
			// until children are read; BaseReadChildren clears it.
			if (bChild)
				Nodes.Add(new TreeNode("Dummy", 0, 0));
			else
				BaseReadChildren(treeFather);
			SetNodeInfo(treeFather);
		}

		public virtual void Dispose(){
		}

		/// <summary>
		/// A null tree, as when the node is not in a TreeViewCInst, makes the read raise no events.
		/// </summary>
		private void OnBeforeChildRead(TreeViewCInst treeFather, TreeViewCInst.BeforeChildReadEventArgs e){
			if (treeFather != null)
				treeFather.OnBeforeChildRead(e);
		}

		protected virtual void OnBeforeChildRead(TreeViewCInst.BeforeChildReadEventArgs e){
			OnBeforeChildRead(TreeView as TreeViewCInst, e);
		}

		private void OnAfterChildRead(TreeViewCInst treeFather, TreeViewCInst.AfterChildReadEventArgs e){
			if (treeFather != null)
				treeFather.OnAfterChildRead(e);
		}

		protected virtual void OnAfterChildRead(TreeViewCInst.AfterChildReadEventArgs e){
			OnAfterChildRead(TreeView as TreeViewCInst, e);
		}

		public TreeNodeGInst.IGInstChildNodeFactory ChildNodeFactory
		{
			get {
				return m_childNodeFactory;
			}
		    set {
				m_childNodeFactory = value;
			}
        }

		public virtual string Tooltip
		{
			get {
				return m_strToolTipInfo; 
			}
			set {
				m_strToolTipInfo = value; 
				}
		}

		private void BaseReadChildren(TreeViewCInst treeFather){
			if (!m_bChildrenRead){
				Nodes.Clear();
				TreeViewCInst.BeforeChildReadEventArgs eBeforeChildRead = new  TreeViewCInst.BeforeChildReadEventArgs(this);
				TreeViewCInst.AfterChildReadEventArgs eAfterChildRead = new TreeViewCInst.AfterChildReadEventArgs(this);
				// Set before raising the events, so a call back into ReadChildren from a handler
				// returns at once instead of clearing the nodes again.
				m_bChildrenRead = true;
				OnBeforeChildRead(treeFather, eBeforeChildRead);
				OnAfterChildRead(treeFather, eAfterChildRead);
			}
		}
		public virtual void ReadChildren(){
			BaseReadChildren(TreeView as TreeViewCInst);
		}

		public bool IsChildrenRead
		{
			get {
				return m_bChildrenRead;
			}
			set {
				m_bChildrenRead = value;
			}
		}

		public virtual bool IsRecursive
		{
			get {
				return false;
			}
		}

		protected virtual void SetNodeInfo(TreeViewCInst treeFather){
			if (treeFather != null)
				treeFather.OnSetNodeInfo(new TreeViewCInst.SetNodeInfoEventArgs(this));
		}

		public void SetNodeInfo(){
			SetNodeInfo(TreeView as TreeViewCInst);
		}
		/// <summary>
		/// The walk starts at node.Parent, so a node is never its own ancestor. With A &gt; B &gt;
		/// C, A.IsNodeAncestorOf(C) climbs C to B to A and returns true; a null node returns false.
		/// </summary>
		public bool IsNodeAncestorOf(TreeNode node){
			if (node != null){
				node = node.Parent;
				while (node != null && node != this)
					node = node.Parent;
			}
			return (node == this);
		}
		public override object Clone(){
			// The extra fields are copied by hand, because the base clone copies only what
			// TreeNode knows.
			TreeNodeBase tc = (TreeNodeBase)base.Clone();
			tc.m_bChildrenRead = m_bChildrenRead;
			tc.m_strToolTipInfo = m_strToolTipInfo;
			tc.m_childNodeFactory = m_childNodeFactory;
			tc.m_iNodeType = m_iNodeType;
			return tc;
		}
		public virtual string GetNodeKey()
		{
			// Nodes with the same text give the same key, so FindNodeUsingKey returns the first of
			// them.
			return "BASE:" + Text; 
		}
		public virtual int NodeType
		{
			get { 
				return m_iNodeType;
			}
			set {
				m_iNodeType = value;
			}
		}

		public virtual void SelectAttachedObject()
		{
			if (Parent != null  && Parent is TreeNodeBase)
			{
				TreeNodeBase nodeBaseParent = (TreeNodeBase)Parent;
				nodeBaseParent.SelectAttachedObject();
			}
		}
		public virtual int GetSiblingCount(){
			return 1;
		}
		public virtual int GetSiblingPos(){
			return 0;
		}
		public virtual TreeNodeBase FindSiblingNode(int iPos)
		{
			if (iPos == 0)
				return this;
			else
				return null;
		}
		public virtual GroupInstance GroupInstance
		{
			get {
				return null;}
		}
		public virtual GroupInstance FindChildGroupInstance(Group grp)
		{
			return null;
		}
		/// <summary>
		/// Searches only the given collection, not its descendants, skips nodes that are not
		/// TreeNodeBase, such as the placeholder, and returns null when no key matches.
		/// </summary>
		static public TreeNodeBase FindNodeUsingKey(TreeNodeCollection nodes, string strKey)
		{
			TreeNodeBase retNode = null;
			foreach (TreeNode n in nodes){
				TreeNodeBase node = n as TreeNodeBase;
				if (node != null){
					if (node.GetNodeKey() == strKey){
						retNode = node;
						break;
					}
				}
			}
			return retNode;
		}
		
		public virtual void LoadState(UIConfigurationHelper helper, XmlNode node)
		{
		}
		
		public virtual void SaveState(UIConfigurationHelper helper, XmlNode node)
		{
		}

    }
}
