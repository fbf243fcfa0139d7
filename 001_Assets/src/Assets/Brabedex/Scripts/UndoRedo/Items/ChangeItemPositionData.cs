/*
 * Records one item's move to a target parent and sibling slot, and can apply or reverse it. The
 * target is fixed at construction. The original position is either built from a given point or
 * captured lazily on the first Apply, so with the first constructor Undo needs Apply to have run
 * first.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using System;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
	public class ChangeItemPositionData
    {
		public readonly ItemBase Item;
        private InsertPosition _oldPosition;
		private readonly InsertPosition _newPosition;
		private float _rotation;

		public event Action<ItemBase, ItemBase> BeforeAddToParent;

		public ChangeItemPositionData(ItemBase item, InsertPosition newPosition)
		{
			Item = item;
			_newPosition = newPosition;
			// Global rotation is captured once here and set again after each reparenting, so the
			// item keeps the same global rotation under a differently rotated parent.
			_rotation = item.GlobalRotation();
		}

		public ChangeItemPositionData(ItemBase item, Vector2 oldPosition, Artboard newParent,
			Vector2 newPosition)
		{
			Item = item;
			_oldPosition = InsertPosition.GetCurrent(item, oldPosition);
			_newPosition = new InsertPosition(newParent, null, newPosition);
			_rotation = item.GlobalRotation();
		}

		public void Apply()
		{
			if (_oldPosition == null)
				_oldPosition = InsertPosition.GetCurrent(Item);
			Apply(_newPosition);
		}

		public void Undo()
        {
			Apply(_oldPosition);
        }

        private void Apply(InsertPosition position)
		{
			// When the item already has the target parent and index nothing changes, so a repeated
			// Apply or Undo does nothing.
			if (Item.Parent != position.Parent || Item.Index != position.InsertIndex)
			{

				// The artboard position is read before removal; when the target has no local
				// position, the item keeps this artboard position under its new parent.
				var parentPosition = Item.PositionInArtboard;
				Item.RemoveFromParent();
				// Listeners get the item and its new parent after the item has left the old parent
				// but before it is added.
				BeforeAddToParent.Dispatch(Item, position.Parent);
				position.AddToParent(Item);
				if (position.LocalPosition != null)
					Item.LocalPosition = position.LocalPosition.Value;
				else
					Item.PositionInArtboard = parentPosition;
				(Item as Item)?.SetGlobalRotation(_rotation);
			}
		}
	}
}
