/*
 * A list row shows one bound property and the item it belongs to, coloured by its selection state.
 * The item name is hidden when the row above belongs to the same item, so consecutive rows group
 * under one name. A row with no property name lists the item's free properties instead. Selection
 * is forwarded to the parent list by row index.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI.Utils;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Bindings.Properties;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Bindings.Properties {
  public class BindingPropertyItem : ListViewItem<PropertyKeyframesBase>, IStateRefreshable, ISelectableListItem {
    private const int FreePropertyMaxSymbols = 15;
    private const string Separator = ",";
    private const string ThreeDots = "…";

    private Text _propertyNameText;
    private Text _itemNameText;
    private BindingPropertiesListView _listView;
    private BindingPropertySelection _selection;
    private BindingPropertiesListView _list;
    private Image _background;

    public bool IsSelected {
      set {
        if (value) {
          _list.Select(Index);
        } else {
          _list.Deselect(Index);
        }
      }
    }

    protected override void Awake() {
      base.Awake();
      // Child components are looked up by the names PropertyName, ItemName and Background.
      _propertyNameText = this.GetComponentInChildren<Text>("PropertyName");
      _itemNameText = this.GetComponentInChildren<Text>("ItemName");
      _background = this.GetComponentInChildren<Image>("Background");
      _listView = GetComponentInParent<BindingPropertiesListView>();
      _list = GetComponentInParent<BindingPropertiesListView>();
      _selection = gameObject.ForceComponent<BindingPropertySelection>();
    }

    protected override void OnDataSet(PropertyKeyframesBase data) {
      bool showName = true;
      if (Index > 0) {
        var priviousItem = _listView.DataSource[Index - 1];
        if (data.Item == priviousItem.Item) {
          showName = false;
        }
      }

      _selection.Item = data.Item;
      _itemNameText.gameObject.SetActive(showName);
      // GetPropertyName returns null only for a null property name, and that switches the row to
      // the free-property text.
      var name = GetPropertyName(data.PropertyName) ?? GetFreePropertyText();
      _propertyNameText.text = name;
      _itemNameText.text = data.Item.ItemName;
    }

    private string GetPropertyName(string propertyName) {
      return propertyName == null ? null : ItemUtil.GetPropertyLabel(propertyName);
    }

    private string GetFreePropertyText() {
      string text = Data.Bindings.GetFreeProperties(Data.Item).Select(ItemUtil.GetPropertyLabel).ToList().Join(Separator);
      // Example: a 20-character list keeps its first 15 characters and gains the ellipsis, 16
      // characters in all.
      if (text.Length > FreePropertyMaxSymbols) {
        text = text.Substring(0, FreePropertyMaxSymbols) + ThreeDots;
      }
      return text;
    }

    public void RefreshState() {
      // Item1 colours both texts and Item2 colours the background.
      var colors = ListViewUtil.GetItemColors(_list, _selection.IsSelected, _selection.IsFocused);
      _propertyNameText.color = colors.Item1;
      _itemNameText.color = colors.Item1;
      _background.color = colors.Item2;
    }
  }
}
