/*
 * A hierarchy node for the artboards root whose tree index is the child index itself, with no
 * offset.
 */
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UIWidgets;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ArtboardsNode : ItemNode
    {
        protected override int GetTreeIndex(int index)
        {
            return index;
        }
    }
}
