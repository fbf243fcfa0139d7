/*
 * Undoable rename through a UniqueNames registry. When the new name clashes, the registry returns
 * a record of the conflicting item, which is reported once and reapplied on undo.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.Names;
using static Assets.Brabedex.Scripts.Texts.Messages;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;
using Assets.Telriren.UnityTools.UnityExtensions;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class ChangeNameCommand : Command
	{
		private readonly UniqueNames _names;
		private readonly INamedItem _item;
		private readonly string _newName;
		private readonly ItemAndName _oldName;
        private ItemAndName _replaceItem;

        public ChangeNameCommand(Workspace workspace, UniqueNames names, INamedItem item, string newName) : base(workspace)
		{
			_names = names;
			_item = item;
			_newName = newName;
			// The old name is snapshotted at construction, so the command must be created before
			// the rename takes place.
			_oldName = new ItemAndName(names, _item);
		}

		protected virtual string ConflictMessage => Notifications.ConflictingObjectRenamedToX;

		protected override void DoExecute()
		{
			_replaceItem = _names.RenameItem(_item, _newName);

			// The notification is shown only on the first execution, not again on a redo after an
			// undo.
			if (_replaceItem != null && !WasUndone)
			{
                Workspace.NotificationView.Show(ConflictMessage.FormatThis(_replaceItem.Item.ItemName), true);
            }
        }

        protected override void DoUndo()
        {
            _oldName.Apply();
            _replaceItem ?.Apply();
        }
    }
}
