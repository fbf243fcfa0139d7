/*
 * Base for commands that act on one artboard, which is fixed at construction.
 */
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.Commands.ArtboardCommands
{
	public abstract class ArtboardCommand : Command
	{
		public readonly Artboard Artboard;

		protected ArtboardCommand(Workspace workspace, Artboard artboard) : base(workspace)
		{
			Artboard = artboard;
		}
	}
}
