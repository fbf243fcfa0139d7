/*
 * Builds a move that raises selected items by one layer, or to the end of their parent when
 * moveToEnd is set, handling each parent separately. Selected items are grouped by parent and
 * ordered by index. A group is skipped when no unselected sibling lies above it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class ChangeItemsLayerUpCommand : ChangeItemsPositionCommand
    {
		private readonly bool _moveToEnd;
		public bool CanChangeLayers { get; private set; }

		public ChangeItemsLayerUpCommand(Workspace workspace, bool moveToEnd) : base(workspace)
		{
			_moveToEnd = moveToEnd;

			//Group by parent
			foreach (var group in workspace.Selection.SelectedItems.GroupBy(s => s.Item.Parent)
												 .Select(g => g.Select(s => s.Item).OrderBy(i=> i.Index).ToList()))
			{
				var parent = group.First().Parent;
				var canMove = CanChangeGroupLayers(@group, parent);

				// Becomes true when at least one parent group can move, and stays false when every
				// group is already on top.
				CanChangeLayers |= canMove;

				if (!canMove) continue;

				var insert = GetInsertPosition(@group, parent, _moveToEnd);

				AddItems(@group, insert);
			}
		}

		protected bool CanChangeGroupLayers(List<ItemBase> group, ItemBase parent)
		{
			// A group can move only when some unselected child of the parent has a higher index
			// than some item in the group. The comparison is made in DeselectedItemMatches, which
			// subclasses can override.
			return parent.Node.Children.Contains(n => !n.IsSelected && group.Contains(i => DeselectedItemMatches(i, n.Item)));
		}

		protected virtual bool DeselectedItemMatches(ItemBase selectedItem, ItemBase deselectedItem)
		{
			return deselectedItem.Index > selectedItem.Index;
		}

		protected virtual InsertPosition GetInsertPosition(List<ItemBase> group, ItemBase parent, bool moveToEnd)
		{
			if (moveToEnd)
			{
				return new InsertPosition(parent, null);
			}

			var selectedItem = group.Last();
			// Inserting before the sibling two places after the last selected item moves the group
			// past one sibling: with children A, B (selected), C, D, the target is before D,
			// giving A, C, B, D. Null inserts at the end, as moveToEnd does.
			return new InsertPosition(parent, selectedItem.NextSibling?.NextSibling);
		}
	}
}
