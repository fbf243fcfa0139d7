/*
 * Base for undoable actions that target a single media resource; the workspace is held by the base
 * class.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands.BasicCommands;

namespace Brabedex.Scripts.Commands.Assets
{
	public abstract class ResourceAction : BasicAction
	{
		public readonly MediaResource Resource;

		protected ResourceAction(global::Assets.Brabedex.Scripts.UI.Workspace workspace, MediaResource resource) : base(workspace)
		{
			Resource = resource;
		}
	}
}
