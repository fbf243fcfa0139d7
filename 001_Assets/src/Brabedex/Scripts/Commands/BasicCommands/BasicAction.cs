/*
 * Base for one undoable step inside a command. It keeps the workspace and leaves Execute and Undo
 * to subclasses.
 */
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Commands.BasicCommands
{
	public abstract class BasicAction : IBasicAction
	{
		protected readonly global::Assets.Brabedex.Scripts.UI.Workspace Workspace;

		protected BasicAction(global::Assets.Brabedex.Scripts.UI.Workspace workspace)
		{
			Workspace = workspace;
		}

		public abstract void Execute();
		public abstract void Undo();
	}
}
