/*
 * Chooses which menu to show when an item is right-clicked or opened from the hierarchy. It first
 * refreshes the shared Pick Item and Paste entries, then records the item and a canvas position in
 * the workspace menu. If the item was not selected, it is selected and its own menu is shown; if
 * it is already part of a selection of several items, the multi-item menu is shown.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public abstract class WorkspaceItemContextMenuBase : ContextMenuEnabledItemBase
	{
		protected abstract ItemBase Item { get; }

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == ControlsConstants.ContextMenuButton)
			{
				ShowContextMenu(eventData, false);
			}
		}

		public virtual void ShowContextMenu(PointerEventData eventData, bool isHierarchyClick)
		{
			Workspace.SharedContextMenu.RefreshPickItem();
			Workspace.SharedContextMenu.RefreshPaste();
			UnityEngine.Vector2 mousePosition;
			// A hierarchy click has no pointer over the item, so the item's world center is used
			// as the position.
			if (isHierarchyClick)
			{
				mousePosition = Item.RectTransform.GetWorldCenter();
			}
			else
			{
				mousePosition = Assets.Externals.Telriren.UnityUtils.Utils.CanvasUtil.ScreenToCanvas(eventData.position);
			}

			Workspace.ContextMenu.SetData(Item, mousePosition);
			// An unselected item is selected before its own menu opens.
			if (!Item.Selectable.IsSelected)
			{
				Workspace.Selection.Select(Item.Selectable);
				base.ShowContextMenu(eventData);
			}
			else
			{
				if (Workspace.Selection.SelectedItems.Count == 1)
					base.ShowContextMenu(eventData);
				else
					Workspace.ItemsContextMenu.Show();
			}
		}
	}
}
