/*
 * Subclass of the generic custom list view that shows animation property rows and can replace
 * their whole data set.
 */
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using UIWidgets;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
	public class AnimationPropertiesListView : ListViewCustomBase<PropertyItem, AnimationPropertyListData>
	{
		public void SilentSetData(ObservableList<AnimationPropertyListData> data)
		{
			SetNewItems(data);
		}
	}
}
