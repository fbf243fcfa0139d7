/*
 * Abstract base for commands bound to an ItemEditContainer, passing its workspace and artboard on
 * to ArtboardCommand.
 */
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.UI.ArtboardParts;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
	public abstract class ItemContainerCommand : ArtboardCommand
	{
		public readonly ItemEditContainer ItemContainer;
		protected ItemContainerCommand(ItemEditContainer itemContainer) : base(itemContainer.Workspace,
			itemContainer.Artboard)
		{
			ItemContainer = itemContainer;
		}
	}
}
