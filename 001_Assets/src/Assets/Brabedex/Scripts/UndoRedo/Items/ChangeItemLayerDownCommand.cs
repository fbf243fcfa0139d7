/*
 * Reuses the layer-up command's flow and only overrides where the group is reinserted and which
 * deselected items count as lying below.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
	public class ChangeItemLayerDownCommand : ChangeItemsLayerUpCommand
	{
		public ChangeItemLayerDownCommand(Workspace workspace, bool moveToEnd) : base(workspace, moveToEnd)
		{
		}

		protected override InsertPosition GetInsertPosition(List<ItemBase> group, ItemBase parent, bool moveToEnd)
		{
			// Moving to the end anchors the insertion on the parent's child at index 0.
			if (moveToEnd)
			{
				return new InsertPosition(parent, parent.GetChild(0));
			}

			var first = group.First();
			return new InsertPosition(parent, first.PreviousSibling);
		}

		protected override bool DeselectedItemMatches(ItemBase selectedItem, ItemBase deselectedItem)
		{
			// A lower index counts as below, so a deselected item at index 2 matches a selected
			// item at index 5.
			return deselectedItem.Index < selectedItem.Index;
		}
	}
}
