/*
 * Moves duplicated items to another artboard through the base drag-to-artboard command. It hooks
 * each item position record it creates, so that just before an item is added under a parent in the
 * target artboard, that item's names are reset from its matching source. The match is found by
 * PastedItem in the duplicates list, so that list must contain every moved item.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class DuplicateToOtherArtboardCommand : global::Brabedex.Scripts.DragAndDrop.DragToOtherArtboardCommand
    {
        private readonly Artboard _targetArtboard;
        private readonly List<DuplicateItemData> _duplicates;

        public DuplicateToOtherArtboardCommand(Workspace workspace, List<ItemPositionHolder> items, Artboard targetArtboard, List<DuplicateItemData> duplicates) : base(workspace, items, targetArtboard)
        {
            _targetArtboard = targetArtboard;
            _duplicates = duplicates;
        }

        protected override ChangeItemPositionData CreateItemData(Artboard targetArtboard, ItemPositionHolder holder, Vector3 positionInTargetArtboard)
        {
            ChangeItemPositionData itemPositionData = base.CreateItemData(targetArtboard, holder, positionInTargetArtboard);
            // The handler fires for every parent the item is added to, but it renames only when
            // that parent lies in the target artboard.
            itemPositionData.BeforeAddToParent += OnItemAddToParent;
            return itemPositionData;
        }

        private void OnItemAddToParent(ItemBase item, ItemBase parent)
        {
            if (parent.ParentArtboard == _targetArtboard)
            {
                // Rename new item to have the same name as old item.
                DuplicateItemData duplicate = _duplicates.First(d => d.PastedItem == item);
                RenameToOriginal(item, duplicate.Source);
            }
        }

        private void RenameToOriginal(ItemBase item, ItemBase original)
        {
            // The copy and the original are walked in step, and the result of MoveNext is not
            // checked. Both must therefore enumerate the same number of items in the same order.
            using (var heirarchyEnumerator = original.GetEnumerator())
            {
                foreach (ItemBase child in item)
                {
                    heirarchyEnumerator.MoveNext();
                    ItemBase originalChild = heirarchyEnumerator.Current;
                    child.ItemName = originalChild.ItemName;
                }
            }
        }

    }
}
