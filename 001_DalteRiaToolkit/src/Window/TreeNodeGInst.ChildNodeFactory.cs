using System.Windows.Forms;

using DalteRia.Sys.Basic;

namespace DalteRia.Toolkit.Window
{
	/// <summary>
	/// Class that holds a tree node based on a GroupInstance
	/// </summary>
	public partial class TreeNodeGInst : TreeNodeBase
	{

		#region IGInstChildNodeFactory Code

		/// <summary>
		/// 	Interface of node factory element
		/// </summary>
		public interface IGInstChildNodeFactory	{
			/// <summary>
			/// 	Creates a gInstNode
			/// </summary>
			TreeNodeGInst CreateGInstNode(TreeViewCInst treeFather, GroupInstance ginst, int iLineIndex, IGInstChildNodeFactory childNodeFactory);
		}

		/// <summary>
		/// 	Creates a node for line INDEX iLineIndex (or calls the childNodeFactory if present).
		/// </summary>
		public static TreeNodeGInst CreateNode(TreeViewCInst treeFather, GroupInstance ginst, int iLineIndex, IGInstChildNodeFactory childNodeFactory) {
			if (childNodeFactory == null)
				return new TreeNodeGInst(treeFather, ginst, iLineIndex, null);
			else 
				return childNodeFactory.CreateGInstNode(treeFather, ginst, iLineIndex, childNodeFactory);
		}

		/// <summary>
		/// 	Fills a tree collection for a GroupInstance on all its lines
		/// (called from TreeNodeText and TreeNodeGInst)
		/// </summary>
		public static void FillNodes(TreeViewCInst treeFather, TreeNodeCollection nodes, GroupInstance ginst, IGInstChildNodeFactory childNodeFactory) 
		{
			// -- Do operation in batch
			treeFather.BeginUpdate();
			try {
				int iLineCountTotal = ginst.LineCount;
				TreeNodeBase[] tnodes = new TreeNodeBase[ginst.UndelLineCount];
				for (int i = 0, j = 0 ; i < iLineCountTotal ; i++) {
					if (ginst.ThisLineState(i) == LineState.Deleted)
						continue;
					tnodes[j++] = TreeNodeGInst.CreateNode(treeFather, ginst, i, childNodeFactory);
				}
				nodes.AddRange(tnodes);
			}
			finally {
				// 24-01-2008 (#5466) Always execute the EndUpdate()
				treeFather.EndUpdate();
			}
		}


		/// <summary>
		///  Same as FillNodes(...) with 'nodes' := Nodes (of TreeNodeGInst), but is overridable
		/// </summary>
		public virtual void FillOneChildNodes(TreeViewCInst treeFather, GroupInstance ginst, IGInstChildNodeFactory childNodeFactory) {
			FillNodes(treeFather, this.Nodes, ginst, childNodeFactory);
		}
		#endregion


	}
}
