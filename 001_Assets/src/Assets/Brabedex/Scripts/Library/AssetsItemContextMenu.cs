/*
 * Context menu for an entry in the assets view with Update and Delete actions, both acting on the
 * currently selected assets.
 */
using System.Linq;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.UI.ContextMenu;
using UIWidgets;
using UnityEngine.EventSystems;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Library
{
	public class AssetsItemContextMenu : ContextMenuEnabledItemBase
	{
		private ContextMenuItemData _updateItem;
		private AssetsViewComponent _assetsItem;

		protected override Workspace Workspace => Assets.Workspace;

		private AssetsView Assets => _assetsItem.Assets;

		protected override void Awake()
		{
			base.Awake();
			Initialize();
		}

		protected override void DoInitialize()
		{
			base.DoInitialize();
			_assetsItem = GetComponent<AssetsViewComponent>();

			_updateItem = Add(Texts.Messages.ContextMenu.Update, OnUpdate);
			Add(Texts.Messages.ContextMenu.Delete, OnDelete);
		}

		public override void ShowContextMenu(PointerEventData eventData)
		{
			// Right-clicking an unselected entry selects it first, so the menu's actions include
			// it.
			if(!Assets.IsSelected(_assetsItem.Node))
				Assets.SelectNode(_assetsItem.Node);
			// Update is enabled only when at least one selected asset's original file has changed.
			_updateItem.IsInteractable = Assets.SelectedNodes.Any(n => n.Resource().IsOriginalFileChanged);
			base.ShowContextMenu(eventData);
		}

		private void OnUpdate() =>
			Assets.UpdateSelectedAssets();

		private void OnDelete() =>
			Assets.DeleteSelectedAssets();
	}
}
