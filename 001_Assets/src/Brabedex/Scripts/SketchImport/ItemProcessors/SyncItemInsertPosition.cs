/*
 * Records where an item sits under its parent so that spot can be reapplied later. An item with no
 * parent at construction is recorded as none, and Apply then detaches it instead of inserting it.
 */
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Brabedex.Scripts.SketchImport.ItemProcessors {

  public class SyncItemInsertPosition {

    readonly ItemBase _item;
    readonly InsertPosition _position;

    public SyncItemInsertPosition(ItemBase item) {
      _item = item;
      if (_item.Parent != null) {
        _position = InsertPosition.GetCurrent(item);
      }
    }

    public void Apply() {
      if (_position != null) {
        _position.AddToParent(_item);
      } else {
        _item.TryRemoveFromParent();
      }
    }

  }

}
