/*
 * Moves dragged items into a target artboard as one undoable command, then removes the invalid
 * transitions of each moved item and its children, restoring them on undo. Each holder's item
 * position is converted into the target artboard's space at construction. The set of invalid
 * transitions is computed on the first execution and reused by every redo.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.DragAndDrop;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using UnityEngine;

namespace Brabedex.Scripts.DragAndDrop
{
    public class DragToOtherArtboardCommand : ChangeItemsPositionCommand
    {
        private RemovedActions _invalidActions;

        public DragToOtherArtboardCommand(Workspace workspace, List<ItemPositionHolder> items,
            Artboard targetArtboard) : base(workspace)
        {
            foreach (var holder in items)
            {
                var positionInTargetArtboard = holder.Item.GetPositionIn(targetArtboard);
                AddItem(CreateItemData(targetArtboard, holder, positionInTargetArtboard));
            }
        }

        /// <summary>
        /// Virtual so subclasses can build other per-item data; the default pairs the item's
        /// initial position with its position inside the target artboard.
        /// </summary>
        protected virtual ChangeItemPositionData CreateItemData(Artboard targetArtboard, ItemPositionHolder holder, Vector3 positionInTargetArtboard)
        {
            return new ChangeItemPositionData(holder.Item, holder.InitialPosition, targetArtboard, positionInTargetArtboard);
        }

        protected override void DoExecute()
        {
            base.DoExecute();

            // Computed once, after the base has moved the items, so redo removes exactly the
            // actions that undo restored.
            if (_invalidActions == null)
            {
                _invalidActions = new RemovedActions();

                foreach (var data in Data)
                {
                    RemovedActions invalidActions = data.Item.GetInvalidTransitionsWithChildren();
                    _invalidActions.AddRange(invalidActions.Actions);
                }
            }

            _invalidActions.Remove();
        }

        protected override void DoUndo()
        {
            base.DoUndo();
            // Restores after the base undo has put the items back; relies on DoExecute having
            // filled _invalidActions.
            _invalidActions.Restore();
        }
    }
}
