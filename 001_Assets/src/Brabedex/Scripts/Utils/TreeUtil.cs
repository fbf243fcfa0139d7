/*
 * When an expand key is active, copies the root node's expanded state to every enumerated node
 * that has children. This way, toggling one node expands or collapses its whole subtree.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Library;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;

namespace Brabedex.Scripts.Utils
{
    public static class TreeUtil
    {
        public static void TryToggleChildren<T>(TreeViewComponentBase<T> treeView)
        {
            if (ControlsConstants.ExpandTreeNodeKeys.IsAnyKey())
            {
                var expand = treeView.Node.IsExpanded;
                foreach (var node in treeView.Node.EnumerateAll())
                {
                    if (!node.Nodes.IsNullOrEmpty())
                        node.IsExpanded = expand;
                }
            }
        }
    }
}
