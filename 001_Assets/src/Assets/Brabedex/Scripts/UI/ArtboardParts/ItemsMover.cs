/*
 * Drives a drag-move of the current selection through three calls. Start collects the items to
 * move, Update shifts them by a global offset, and End commits the move and returns the moved
 * holders. Between Start and End the mover holds a list of ItemPositionHolder objects. End clears
 * that list, so the same instance can run another drag. A committed move becomes a property
 * change, or a command that moves the items to another artboard when one is given.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.Focus;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.DragAndDrop;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ItemsMover
    {
        private readonly Workspace _workspace;
        private readonly List<ItemPositionHolder> _items = new List<ItemPositionHolder>();

        public ItemsMover(Workspace workspace)
        {
            _workspace = workspace;
        }

        public void Start()
        {
            foreach (var selectable in _workspace.Selection.SelectedItems)
            {
                var item = selectable as ItemEditContainer;
                if (item != null)
                {
                    // Each selected item is replaced by its topmost selected, unlocked ancestor,
                    // and duplicates are skipped. Selecting a child and its parent therefore moves
                    // the parent only once.
                    var targetItem = GetTopSelected(item);
                    if (targetItem != null && !_items.Contains(i => i.Item == targetItem.Item))
                    {
                        _items.Add(new ItemPositionHolder(targetItem.Item));
                    }
                    // The transform view is hidden on every selected container, including children
                    // whose movement comes from an ancestor.
                    item.FocusView.IsTransformVisible = false;
                }
            }

            foreach (var holder in _items)
            {
                // Snap points of the moved items are removed for the duration of the drag and
                // restored in End.
                holder.Item.GetComponent<ItemEditContainer>().RemoveSnapPoints();
            }
        }

        public void Update(Vector2 globalOffset)
        {
            foreach (var item in _items)
            {
                item.ApplyGlobalOffset(globalOffset);
            }
        }

        public List<ItemPositionHolder> End(bool changed, Artboard targetArtboard)
        {
            foreach (var holder in _items)
            {
                var item = (ItemEditContainer)holder.Item.Container;
                // Snap points and the transform view are restored, and the new values are captured
                // for every holder, even when the move is not committed.
                item.AddSnapPoints();
                holder.SaveNewValues();
                item.FocusView.IsTransformVisible = true;
            }

            if (changed)
            {
                if (targetArtboard == null)
                {
                    foreach (var i in _items)
                    {
                        // Unchanged properties are cleared before the holders are submitted, so
                        // only the values that moved are changed.
                        i.ClearUnchangedProperties();
                    }
                    _workspace.PropertiesChanger.ChangeProperties(_items.ToArray(), true);
                }
                else
                {
                    var command = new DragToOtherArtboardCommand(_workspace, _items, targetArtboard);
                    _workspace.ExecuteCommand(command, false);
                }
            }

            foreach (var i in _items)
            {
                // Bounds change is dispatched on each item's artboard as it stands after any
                // command has run, which may be the target artboard.
                i.Item.ParentArtboard.DispatchBoundsChanged();
            }

            // A copy is returned before the list is cleared, so callers keep the holders while the
            // mover resets.
            var result = _items.ToList();
            _items.Clear();
            return result;
        }

        private ItemEditContainer GetTopSelected(ItemEditContainer item)
        {
            // Walks up every ancestor that is an ItemEditContainer, keeping the last selected and
            // unlocked one, which is the topmost. For example, child C under selected B under
            // selected A gives A. The method returns null only when no such ancestor exists and
            // the item itself is locked.
            var result = item;
            var parent = item.Item.Parent.Selectable as ItemEditContainer;
            while (parent != null)
            {
                if (parent.IsSelected && !parent.Item.IsLocked)
                {
                    result = parent;
                }
                parent = parent.Item.Parent.Selectable as ItemEditContainer;
            }
            return result.Item.IsLocked ? null : result;
        }
    }
}
