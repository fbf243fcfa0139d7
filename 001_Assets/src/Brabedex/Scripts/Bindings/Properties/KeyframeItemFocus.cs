/*
 * Focus tracking for keyframe list entries, with the keyframe list view as the view that is
 * refreshed.
 */
using Assets.Brabedex.Scripts.Bindings;

namespace Brabedex.Scripts.Bindings.Properties
{
    public class KeyframeItemFocus : FocusedItemBase<KeyframesListViewItem>
    {
    }
}
