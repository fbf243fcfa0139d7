/*
 * Holds one instance of each menu entry that several item menus share, all bound to one workspace,
 * so every menu that adds an entry shows the same object. Copy, Cut and Duplicate forward to the
 * workspace copy-paste service. Paste Here pastes and then moves the result to where the menu was
 * opened. Insert has Rectangle and Text children that run add commands at that spot. Pick Item's
 * children are rebuilt from the items under the pointer. Callers run RefreshPickItem and
 * RefreshPaste before showing so those entries match the current state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Commands.RectangleCommands;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.CopyPaste.Commands;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using static Assets.Brabedex.Scripts.Texts.Messages;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Extensions;
using UnityEngine;
using ContextMenuTexts = Assets.Brabedex.Scripts.Texts.Messages.ContextMenu;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public class SharedContextMenuItems
	{
		private Workspace _workspace;
		public readonly ContextMenuItemData Group;
		public readonly ContextMenuItemData PasteHere;
		public readonly ContextMenuItemData Insert;
		public readonly ContextMenuItemData PickItem;
		public readonly ContextMenuItemData Copy;
		public readonly ContextMenuItemData Cut;
		public readonly ContextMenuItemData Duplicate;

		public SharedContextMenuItems(Workspace workspace)
		{
			_workspace = workspace;

			Group = new ContextMenuItemData(ContextMenuTexts.Group, _workspace.Group);
			Copy = new ContextMenuItemData(ContextMenuTexts.Copy, OnCopy);
			Cut = new ContextMenuItemData(ContextMenuTexts.Cut, OnCut);
			Duplicate = new ContextMenuItemData(ContextMenuTexts.Duplicate, OnDuplicate);
			PasteHere = new ContextMenuItemData(ContextMenuTexts.PasteHere, OnPaste);
			// Insert and PickItem get no action of their own; they only hold children.
			Insert = new ContextMenuItemData(ContextMenuTexts.Insert);
			Insert.Children.Add(new ContextMenuItemData(ContextMenuTexts.Rectangle, OnInsertRectangle));
			Insert.Children.Add(new ContextMenuItemData(ContextMenuTexts.Text, OnInsertText));
			PickItem = new ContextMenuItemData(ContextMenuTexts.PickItem);
		}

		private void OnDuplicate()
		{
			_workspace.CopyPaste.Duplicate();
		}

		private void OnCut()
		{
			_workspace.CopyPaste.Cut();
		}

		private void OnCopy()
		{
			_workspace.CopyPaste.Copy();
		}

		public void RefreshPickItem()
		{
			PickItem.Children.Clear();
			// One child for each item under the press point, labelled with the item name. Each
			// closure keeps its own item, so choosing it selects that item. With nothing under the
			// pointer the submenu stays empty.
			IEnumerable<ContextMenuItemData> items = GetItemsUnderPointer().Select(i =>
				new ContextMenuItemData(i.ItemName, () => SelectItem(i)));
			PickItem.Children.AddRange(items);
		}

		private List<ItemBase> GetItemsUnderPointer()
		{
			return _workspace.FocusManager.GetItemsUnderPointer(_workspace.ContextMenu.PointerPressPosition);
		}

		private void SelectItem(ItemBase itemBase)
		{
			_workspace.Selection.Select(itemBase.Selectable);
		}

		private async void OnPaste()
		{
			await Paste().LogExceptions();
		}

		private async Task Paste()
		{
			IPasteCommand command = await _workspace.CopyPaste.Paste().LogExceptions();
			// A null command means nothing was pasted, so no move is made.
			if (command == null)
				return;

			// Items of type None are left out of both the bounds and the move.
			List<ItemBase> pastedItems = command.GetPastedItems()
				.Where(i => i.ItemType != ItemType.None).ToList();

			Rect bounds = GroupingUtil.CalculateBounds(pastedItems);
			// Moves the pasted group so its left-top corner lands on the creation point in
			// container space. Example: left-top (10, 20) and point (110.4, 69.6) give delta
			// (100.4, 49.6), which rounds to (100, 50).
			Vector2 delta = (Vector2) _workspace.SelectedContainer.RectTransform
				.InverseTransformPoint(_workspace.ContextMenu.ObjectCreationPosition)
				- bounds.LeftTop();

			delta = delta.Round();

			foreach (ItemBase item in pastedItems)
			{
				item.PositionInArtboard += delta;
			}
		}

		private void GetInsertData(out ItemBase parent, out ItemBase after, out Vector2 position)
		{
			// A clicked item that is neither None nor an artboard makes the new item its sibling,
			// placed after it. Otherwise the new item goes into the selected artboard with no
			// predecessor.
			if (_workspace.ContextMenu.ClickedItem != null && _workspace.ContextMenu.ClickedItem.ItemType != ItemType.None
			    && _workspace.ContextMenu.ClickedItem.ItemType != ItemType.Artboard)
			{
				after = _workspace.ContextMenu.ClickedItem;
				parent = after.Parent;
			}
			else
			{
				after = null;
				parent = _workspace.SelectedArtboard;
			}

			// The creation point is converted into the parent's local space and rounded to whole
			// units.
			Vector2 pos = parent.RectTransform
				.InverseTransformPoint(_workspace.ContextMenu.ObjectCreationPosition);
			position = pos.Round();
		}

		private void OnInsertText()
		{
			GetInsertData(out ItemBase parent, out ItemBase after, out Vector2 position);
			AddTextItemCommand command = new AddTextItemCommand(_workspace, parent, after, position);
			_workspace.ExecuteCommand(command);
		}

		private void OnInsertRectangle()
		{
			GetInsertData(out ItemBase parent, out ItemBase after, out Vector2 position);
			AddRectangleCommand command = new AddRectangleCommand(_workspace, parent, after, position);
			_workspace.ExecuteCommand(command);
		}

		public void RefreshPaste()
		{
			PasteHere.IsInteractable = _workspace.CopyPaste.IsCopyAvailable;
		}
	}
}
