/*
 * Item menu for rectangles that adds an Ungroup entry after the inherited grouping entries and
 * enables it only when the rectangle has children.
 */
using static Assets.Brabedex.Scripts.Texts.Messages;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using ContextMenuTexts = Assets.Brabedex.Scripts.Texts.Messages.ContextMenu;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public class RectangleContextMenu : WorkspaceItemContextMenu
	{
		private ContextMenuItemData _ungroup;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void AddGroupingItems()
		{
			base.AddGroupingItems();
			// This runs during the base Awake, so _ungroup is set before any ShowContextMenu call.
			_ungroup = Add(ContextMenuTexts.Ungroup, Ungroup);
		}

		public override void ShowContextMenu(UnityEngine.EventSystems.PointerEventData eventData, bool isHierarchyClick)
		{
			// Checked on every show because children can change between openings.
			_ungroup.IsInteractable = Item.HasChildren;
			base.ShowContextMenu(eventData, isHierarchyClick);
		}

		private void Ungroup()
		{
			Workspace.Ungroup();
		}
	}
}
