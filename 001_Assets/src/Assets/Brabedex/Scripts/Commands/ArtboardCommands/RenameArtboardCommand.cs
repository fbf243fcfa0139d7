/*
 * Renames an artboard through ChangeNameCommand, passing the root's ArtboardNames collection.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public class RenameArtboardCommand : ChangeNameCommand
	{
		public RenameArtboardCommand(Workspace workspace, Artboard artboard, string newName) : base(workspace, artboard.Root.ArtboardNames, artboard, newName)
		{
		}
	}
}
