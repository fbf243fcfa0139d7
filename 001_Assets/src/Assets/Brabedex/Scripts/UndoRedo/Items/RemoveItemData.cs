/*
 * Removes one item and puts it back into the same parent, slot and local position. Parent and
 * position are fixed at construction, while the previous sibling is recorded at each removal. The
 * parent symbol's data is marked dirty on both removal and restore.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class RemoveItemData
    {
        public readonly ItemBase Item;
        public readonly ItemBase Parent;
        private ItemBase _addAfter;

        public readonly Vector2 LocalPosition;

        public RemoveItemData(ItemBase item)
        {
            Item = item;
            Parent = item.Node.Parent.Item;
            LocalPosition = item.LocalPosition;
        }

        public void Execute(Workspace workspace)
        {
            // At index 0 no anchor is stored; otherwise the child just before the item becomes the
            // anchor that restore inserts after.
            _addAfter = Item.Index == 0 ? null : Parent.GetChild(Item.Index - 1);
            Item.ParentSymbol.Data.SetDirty();
            Item.Remove(workspace);
        }

        public void RestoreItem(Workspace workspace)
        {
            Parent.AddChildAfter(Item, _addAfter);
            Item.LocalPosition = LocalPosition;
            Item.ParentSymbol.Data.SetDirty();
        }
    }
}
