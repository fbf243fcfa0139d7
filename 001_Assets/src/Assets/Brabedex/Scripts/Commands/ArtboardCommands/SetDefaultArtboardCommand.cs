/*
 * Undoable switch of a symbol's home artboard. The previous home is captured at construction, so
 * undo restores whichever artboard was home when the command was built.
 */
using Assets.Brabedex.Scripts.UI;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class SetDefaultArtboardCommand : ArtboardCommand
	{
		private readonly Artboard _oldArtboard;

		public SetDefaultArtboardCommand(Workspace workspace, Artboard artboard) : base(workspace, artboard)
		{
			_oldArtboard = artboard.ParentSymbol.HomeArtboard;
		}

		protected override void DoExecute()
		{
			Artboard.ParentSymbol.HomeArtboard = Artboard;
		}

		protected override void DoUndo()
		{
			Artboard.ParentSymbol.HomeArtboard = _oldArtboard;
		}
	}
}
