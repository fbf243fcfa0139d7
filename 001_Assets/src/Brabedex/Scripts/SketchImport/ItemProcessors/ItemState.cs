/*
 * Snapshots every property value of a workspace item when built, and Restore writes each one back
 * by key, so a sync update can be rolled back to the item's earlier values.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {

  public class ItemState {

    readonly ItemBase _item;
    private readonly Dictionary<string, object> _oldValues = new Dictionary<string, object>();

    public ItemState(ItemBase item) {
      _item = item;
      foreach (var pair in _item.Properties) {
        _oldValues.Add(pair.Key, pair.Value.GetValue(_item));
      }
    }

    public void Restore() {
      foreach (var pair in _oldValues) {
        _item.SetPropertyValue(pair.Key, pair.Value);
      }
    }

  }

}
