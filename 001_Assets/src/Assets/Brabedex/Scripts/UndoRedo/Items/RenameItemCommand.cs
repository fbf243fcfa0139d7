/*
 * Renames a workspace item using the names registry of its parent artboard; all behavior comes
 * from ChangeNameCommand.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
	public class RenameItemCommand : ChangeNameCommand
	{
		public RenameItemCommand(Workspace workspace, ItemBase item, string newName) : 
			base(workspace, item.ParentArtboard.Names, item, newName)
		{}
    }
}
