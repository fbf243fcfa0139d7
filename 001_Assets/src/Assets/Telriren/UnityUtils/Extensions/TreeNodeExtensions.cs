/*
 * Flattens the subtree of a TreeNode into one lazy sequence in pre-order. Each child is yielded
 * before its own descendants, and the starting node is not included.
 */
using System.Collections.Generic;
using UIWidgets;

namespace Assets.Telriren.UnityUtils.Extensions
{
    public static class TreeNodeExtensions
    {
        // All the nodes below the node, depth first.
        public static IEnumerable<TreeNode<T>> EnumerateAll<T>(this TreeNode<T> node)
        {
            // A node whose Nodes is null counts as a leaf and yields nothing.
            if (node.Nodes == null)
            {
                yield break;
            }
            foreach (var child in node.Nodes)
            {
                yield return child;
                // Each level adds a nested iterator, so an item at depth d passes through d
                // iterators before it is yielded.
                foreach (var descendant in child.EnumerateAll())
                {
                    yield return descendant;
                }
            }
        }
    }
}
