/*
 * Undoable removal of several item actions, with selection snapshotting turned off.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;

namespace Brabedex.Scripts.Commands.Transitions
{
	public class DeleteActionsCommand : Command
	{
        private readonly List<ItemActionBase> _actions;
        protected override bool KeepSelection => false;

        public DeleteActionsCommand(global::Assets.Brabedex.Scripts.UI.Workspace workspace, List<ItemActionBase> actions) : base(workspace)
		{
			_actions = actions;
		}

		protected override void DoExecute()
		{
			foreach (var itemAction in _actions)
			{
				// Before each removal the source node loses focus, and the action's view, if it
				// has one, is deselected.
				itemAction.Source.Node.IsFocused = false;
				itemAction.Remove();
				if(itemAction.View != null)
				{
					itemAction.View.IsSelected = false;
				}
			}
			// After removal the animations panel is cleared, popups are closed and the preview is
			// refreshed. Undo re-adds the actions and closes popups but does not refill the panel.
			Workspace.AnimationsPanel.Clear();
			Workspace.Popups.CloseAll();
			Workspace.RefreshPreview();
		}
		protected override void DoUndo()
		{
			foreach (var itemAction in _actions)
			{
				itemAction.Add();
			}
			Workspace.Popups.CloseAll();
			Workspace.RefreshPreview();
		}
	}
}
