/*
 * Undoable command that creates its artboard up front, inserts it into the current root on
 * execute, and removes it on undo. Dispose destroys the artboard.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class AddArtboardCommand : Command
	{
		private readonly int _index;
		public readonly Artboard Artboard;

		public AddArtboardCommand(Workspace workspace) : base(workspace)
		{
			Artboard = Workspace.Current.CreateArtboard();
			Artboard.ChildrenOffset = Workspace.Current.ChildrenOffset;
			if (workspace.SelectedContainer != null)
			{
				// The new artboard goes right after the selected container's artboard. With no
				// selection, _index stays 0.
				_index = workspace.SelectedContainer.Artboard.Index + 1;
			}

			ArtboardUtil.SetNewArtboardPosition(Artboard, workspace);
		}

		protected override void DoExecute()
		{
			Workspace.Current.Root.AddChildAt(Artboard, _index, false);
		}

		protected override void DoUndo()
		{
			Artboard.Remove(Workspace);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Artboard?.Destroy();
		}
	}
}
