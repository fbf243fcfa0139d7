/*
 * Moves one item under a new parent and back again. The constructor captures the item's position
 * within its artboard and its insert position in the original parent. For that reason it must run
 * while the item is still in its original place, before Execute.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class CreateSymbolItemData
    {
        private readonly InsertPosition _oldPosition;
        private readonly ItemBase _item;
        private readonly Vector2 _positionInArtboard;
        private readonly List<ToArtboardItemAction> _transitions;

        public CreateSymbolItemData(ItemBase item)
        {
            _item = item;
            _positionInArtboard = item.PositionInArtboard;
            _oldPosition = InsertPosition.GetCurrent(item);
        }

        public void Execute(ItemBase newParent, Vector2 offset)
        {
            _item.RemoveFromParent();
            newParent.AddChild(_item, false);
            // The stored artboard position is shifted by the offset. Example: position (120, 80)
            // with offset (100, 50) gives (20, 30) in the new parent.
            _item.PositionInArtboard = _positionInArtboard - offset;
        }

        public void Undo(Vector2 offset)
        {
            _item.RemoveFromParent();
            _oldPosition.AddToParent(_item);
            // Undo returns the item to its recorded slot and restores the unshifted position.
            _item.PositionInArtboard = _positionInArtboard;
        }

        public void RebindTransitions(Dictionary<Artboard, Artboard> artboardsMapping)
        {
            _item.RebindTransitions(artboardsMapping);
        }
    }
}
