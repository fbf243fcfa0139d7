/*
 * Undoable removal of a single item action. Execute removes it and undo adds it back, with the
 * base class restoring the selection.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;

namespace Brabedex.Scripts.Commands.Transitions
{
	public class DeleteActionCommand : Command
	{
		public readonly ItemActionBase ItemAction;

		public DeleteActionCommand(global::Assets.Brabedex.Scripts.UI.Workspace workspace, ItemActionBase itemAction) : base(workspace)
		{
			ItemAction = itemAction;
		}

		protected override void DoExecute()
		{
			ItemAction.Remove();
		}
		protected override void DoUndo()
		{
			ItemAction.Add();
		}
	}
}
