/*
 * Undoable deletion of media resources. For each resource, every item that uses it is removed
 * first and then the resource itself, all as nested actions run by the base command. Executing and
 * undoing both mark the workspace preview dirty.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UndoRedo.Items;

namespace Brabedex.Scripts.Commands.Assets
{
	public class DeleteAssetsCommand : Command
	{
		public DeleteAssetsCommand(global::Assets.Brabedex.Scripts.UI.Workspace workspace, List<MediaResource> resources) : base(workspace)
		{
			foreach (var resource in resources)
			{
				// Usages come before the resource. Undo reverses the order, so the resource
				// returns before the items that use it.
				foreach (var usage in resource.Usages)
				{
					AddAction(new RemoveItemAction(Workspace, usage));
				}
				AddAction(new RemoveResourceAction(Workspace, resource));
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
