/*
 * Rebuilds the binding property list from the owner's bindings and replaces the list's items. A
 * dummy row is appended when ShouldAddDummyItem supplies an item.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UIWidgets;

namespace Assets.Brabedex.Scripts.Bindings.Properties {
  public class BindingPropertiesListView : BindingsListViewBase<BindingPropertyItem, PropertyKeyframesBase> {
    protected override void RefreshData() {
      List<PropertyKeyframesBase> properties = ItemBindings.GetPropertiesKeyframesForView();
      ItemBase dummyItem;
      if (ShouldAddDummyItem(properties, out dummyItem)) {
        properties.Add(new DummyBindingKeyframes(ItemBindings, dummyItem));
      }
      SetNewItems(new ObservableList<PropertyKeyframesBase>(properties, true));
    }
  }
}
