/*
 * List of transition rows for AnimationPropertyListData items; SilentSetData replaces the items
 * through the base SetNewItems.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using UIWidgets;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView
{
    public class PropertyTransitionsListView : ListViewCustomBase<PropertyTransitionView, AnimationPropertyListData>
    {
        public void SilentSetData(ObservableList<AnimationPropertyListData> data)
        {
            SetNewItems(data);
        }
    }
}
