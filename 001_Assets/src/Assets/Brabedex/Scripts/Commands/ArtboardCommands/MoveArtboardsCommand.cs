/*
 * Undoable move of a group of dragged artboards. Execute applies each recorded target position,
 * and undo restores each initial one. The caller's list is stored rather than copied, so its
 * entries define both ends of the move.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.UI.ArtboardParts;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class MoveArtboardsCommand : Command
	{
		private readonly List<ArtboardDragger.ArtboardPosition> _draggingArtboards;

		public MoveArtboardsCommand(Workspace workspace, List<ArtboardDragger.ArtboardPosition> draggingArtboards) : base(workspace)
		{
			_draggingArtboards = draggingArtboards;
		}

		protected override void DoExecute()
		{
			foreach (var artboardPosition in _draggingArtboards)
			{
				artboardPosition.ApplyTargetPosition();
			}
		}

		protected override void DoUndo()
		{
			foreach (var artboardPosition in _draggingArtboards)
			{
				artboardPosition.ApplyInitialPosition();
			}
		}
	}
}
