/*
 * Maps a tree view node back to its workspace item through the node's Tag, then from that item to
 * its ItemNode.
 */
using UIWidgets;

namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public static class ItemNodeExtensions
    {
        public static ItemBase Item(this TreeNode<TreeViewItem> treeNode)
        {
            return (ItemBase)treeNode.Item.Tag;
        }

        public static ItemNode ItemNode(this TreeNode<TreeViewItem> treeNode)
        {
            return Item(treeNode).Node;
        }
    }
}
