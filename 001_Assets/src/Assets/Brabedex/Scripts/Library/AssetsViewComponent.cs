/*
 * A row of the assets panel: one media resource.
 */
using UIWidgets;

namespace Assets.Brabedex.Scripts.Library
{
    public class AssetsViewComponent : TreeViewComponent
    {
        public AssetsView Assets => GetComponentInParent<AssetsView>();
    }
}
