/*
 * Undoable refresh of a list of media resources, with one update action per resource run by the
 * base command. The workspace preview is marked dirty after execute and after undo.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;

namespace Brabedex.Scripts.Commands.Assets
{
	public class UpdateAssetsCommand : Command
	{
		private readonly List<MediaResource> _resources;

		public UpdateAssetsCommand(global::Assets.Brabedex.Scripts.UI.Workspace workspace, List<MediaResource> resources) : base(workspace)
		{
			_resources = resources;
			foreach (var resource in resources)
			{
				// Actions run in list order on execute and in reverse order on undo.
				AddAction(new UpdateResourceAction(Workspace, resource));
			}
		}
		protected override void DoExecute()
		{
			Workspace.Preview.SetDirty();
		}
		protected override void DoUndo()
		{
			Workspace.Preview.SetDirty();
		}
	}
}
