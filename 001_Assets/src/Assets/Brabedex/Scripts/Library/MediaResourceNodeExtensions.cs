/*
 * The media resource that a node of the assets panel stands for.
 */
using Assets.Brabedex.Scripts.Media;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Library
{
    public static class MediaResourceNodeExtensions
    {
        public static MediaResource Resource(this TreeNode<TreeViewItem> node)
        {
            return (MediaResource) node.Item.Tag;
        }
    }
}
