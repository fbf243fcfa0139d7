/*
 * Undoable command that moves items to new parents or slots, keeping each change in a
 * ChangeItemPositionData. Execute applies the changes in list order and undo reverses them in the
 * opposite order. Both clear the selection first, then reselect through SelectItems and refresh
 * the preview. Subclasses fill Data with AddItems from their constructors and may override
 * SelectItems.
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
	public class ChangeItemsPositionCommand : global::Brabedex.Scripts.Commands.Command
	{
		protected readonly List<ChangeItemPositionData> Data = new List<ChangeItemPositionData>();

		protected ChangeItemsPositionCommand(Workspace workspace) : base(workspace)
		{}

		public ChangeItemsPositionCommand(Workspace workspace, List<ItemBase> items, InsertPosition insertPosition) : base(workspace)
		{
			AddItems(items, insertPosition);
		}

		public override bool KeepArtboardPosition => false;

		protected void AddItems(List<ItemBase> items, InsertPosition insertPosition)
		{
			foreach (var item in items)
			{
				// Every item shares one insert position, so items keep list order: with A then B,
				// both inserted before X, the result is A, B, X.
				var itemChange = new ChangeItemPositionData(item, insertPosition);
				AddItem(itemChange);
			}
		}

		protected void AddItem(ChangeItemPositionData changeItemPositionData)
		{
			Data.Add(changeItemPositionData);
		}

		protected override void DoExecute()
		{
			// The selection is emptied before items change parents and rebuilt from the moved
			// items afterwards.
			Workspace.Selection.ClearSelection();
			foreach (var itemPositionData in Data)
			{
				itemPositionData.Apply();
			}
			SelectItems();
			Workspace.RefreshPreview();
		}

		protected virtual void SelectItems()
		{
			var items = Data.Select(i => i.Item.Selectable).ToList();
			Workspace.Selection.SelectItems(items);
		}

		protected override void DoUndo()
		{
			Workspace.Selection.ClearSelection();
			// Reverse order undoes later moves first, so each item goes back to an old position
			// captured against the sibling layout that existed when it moved.
			foreach (var itemPositionData in Data.ReverseForEach())
			{
				itemPositionData.Undo();
			}

			SelectItems();
			Workspace.RefreshPreview();
		}
    }
}
