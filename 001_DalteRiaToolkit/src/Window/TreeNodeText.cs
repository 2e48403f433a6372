using System.Collections;
using System.Windows.Forms;

using DalteRia.Sys.Basic;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Derived TreeNode that supports child GroupInstances
	/// </summary>

	public partial class TreeNodeText:TreeNodeBase
	{
		private	ArrayList		 		m_arrChildGroupInstances;
		private string m_strNodePK = null; // When not null, this is the key (non-null) value for this node
	
		public TreeNodeText(TreeViewCInst treeFather, string strText, int iNodeType, int iImageIndex, int iSelectedImageIndex, GroupInstance[] arrChildGroupInstances, TreeNodeGInst.IGInstChildNodeFactory childNodeFactory)
										  : base(strText, iNodeType, iImageIndex, iSelectedImageIndex, childNodeFactory)
		{
			Text = strText;

			m_arrChildGroupInstances = new ArrayList();
			if (arrChildGroupInstances != null) {
				foreach (GroupInstance gInst in arrChildGroupInstances) {
					m_arrChildGroupInstances.Add(gInst);
				}
			}

			Init(treeFather, (arrChildGroupInstances != null && arrChildGroupInstances.Length != 0));
		}

		public TreeNodeText(TreeViewCInst treeFather, string strText, GroupInstance[] arrChildGroupInstances, TreeNodeGInst.IGInstChildNodeFactory childNodeFactory)
										  : this(treeFather, strText, 0, -1, -1, arrChildGroupInstances, childNodeFactory)
		{
		}

		public override void Dispose()
		{
		}


		/// <summary>
		/// Duplicates this node (associates the same root GroupInstance)
		/// </summary>
		public override object Clone ()
		{
			TreeNodeText clone = base.Clone () as TreeNodeText;

			clone.m_strNodePK = m_strNodePK;

			clone.m_arrChildGroupInstances = new ArrayList(m_arrChildGroupInstances);

			return clone;
		}

		/// <summary>
		/// Specific node PK
		/// </summary>
		/// <value>The node PK.</value>
		public virtual string NodePK
		{
			get { return m_strNodePK; }
			set { m_strNodePK = value; }
		}

		/// <summary>
		/// Returns the key that identifies this node
		/// </summary>
		public override string GetNodeKey () 
		{
			return m_strNodePK == null ? "BASE:" + this.Text : m_strNodePK; // 20-12-2007: was NodePK
		}

		/// <summary>
		/// Returns a list of all attached Group Instances to the node (which are present on the Nodes collection)
		/// </summary>
		public ArrayList ChildGroupInstances {
			get { return m_arrChildGroupInstances; }
		}

		public override GroupInstance FindChildGroupInstance(Group grp)
		{
			GroupInstance ret = null;

			foreach (GroupInstance ginst in m_arrChildGroupInstances) {
				if (ginst.Group == grp) {
					ret = ginst;
				}
			}

			return ret;
		}

		/// <summary>
		/// Fills the Nodes collection of this Node with all its children (does nothing if already done)
		/// The sub nodes are expanded to one level
		/// </summary>
		public override void ReadChildren () 
		{
			if (!this.IsChildrenRead) {
				 base.IsChildrenRead = true;
				this.Nodes.Clear();
				TreeViewCInst.BeforeChildReadEventArgs be = new TreeViewCInst.BeforeChildReadEventArgs(this);
				OnBeforeChildRead(be);
				if (!be.Cancel) {
					foreach (GroupInstance ginst in m_arrChildGroupInstances) {
						TreeNodeGInst.FillNodes(this.TreeView as TreeViewCInst, this.Nodes, ginst, ChildNodeFactory);
					}
					TreeViewCInst.AfterChildReadEventArgs ae;
					ae = new TreeViewCInst.AfterChildReadEventArgs(this);
					OnAfterChildRead(ae);
				}
			}
		}
	}
}
