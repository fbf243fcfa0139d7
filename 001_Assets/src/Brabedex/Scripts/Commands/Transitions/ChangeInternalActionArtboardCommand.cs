/*
 * Undoable change of the artboard an internal action points to. The old artboard is read at
 * construction, so the command must be built before the action changes. Execute sets the new
 * artboard and undo puts the old one back.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;

namespace Brabedex.Scripts.Commands.Transitions
{
	public class ChangeInternalActionArtboardCommand : Command
	{
        private readonly InternalAction _action;
		private readonly Artboard _newArtboard;
		private Artboard _oldArtboard;

		public ChangeInternalActionArtboardCommand(global::Assets.Brabedex.Scripts.UI.Workspace workspace, InternalAction action, Artboard newArtboard) : base(workspace)
		{
			_oldArtboard = action.Artboard;
			_newArtboard = newArtboard;
			_action = action;
		}

		protected override void DoExecute()
		{
			_action.SetArtboard(_newArtboard);
		}
		protected override void DoUndo()
		{
			_action.SetArtboard(_oldArtboard);
		}
	}
}
