/*
 * Shows a fixed menu for a selection of several items: the workspace's shared Group, Copy, Cut,
 * Paste Here and Duplicate entries, in that order. No position is passed to the menu. Because
 * these entries are shared objects, their state, such as whether Paste Here can be clicked, is
 * whatever SharedContextMenuItems last set.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls.Menu;

namespace Brabedex.Scripts.UI.ContextMenu
{
	public class MultipleItemsContextMenu
	{
		private readonly Workspace _workspace;
		private readonly List<ContextMenuItemData> _contextMenuData = new List<ContextMenuItemData>();

		public MultipleItemsContextMenu(Workspace workspace)
		{
			_workspace = workspace;
			_contextMenuData.Add(_workspace.SharedContextMenu.Group);
			_contextMenuData.Add(_workspace.SharedContextMenu.Copy);
			_contextMenuData.Add(_workspace.SharedContextMenu.Cut);
			_contextMenuData.Add(_workspace.SharedContextMenu.PasteHere);
			_contextMenuData.Add(_workspace.SharedContextMenu.Duplicate);
		}

		public void Show()
		{
			_workspace.ContextMenu.Show( _contextMenuData);
		}

		private void Ungroup()
		{
			_workspace.Ungroup();
		}

		private void Group()
		{
			_workspace.Group();
		}
	}
}
