// Stands in for the New UI Widgets package (not to be had): ListNode<TItem>, one row of a
// TreeView's flattened list: a visible tree node and its depth below the root.
namespace UIWidgets
{
    public class ListNode<TItem>
    {
        public TreeNode<TItem> Node { get; }

        public int Depth { get; }

        public ListNode(TreeNode<TItem> node, int depth)
        {
            Node = node;
            Depth = depth;
        }
    }
}
