/*
 * A hierarchy tree node for symbol items that starts collapsed and ignores added or removed child
 * nodes, so the symbol's contents never appear as children.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

using UIWidgets;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem
{
	public class SymbolNode : ItemNode
	{
		protected override TreeNode<TreeViewItem> CreateTreeNode()
		{
			var node = base.CreateTreeNode();
			node.IsExpanded = false;
			return node;
		}

		protected override void AddToTree(ItemNode item, int index)
		{
		}

		protected override void RemoveFromTree(ItemNode item)
		{
		}
	}
}
