/*
 * Undoable command that flips an item's hidden flag. The old value is read at construction, so a
 * redo sets the same result instead of toggling again.
 */
using Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class ChangeItemHiddenCommand : ItemCommand
    {
        private readonly bool _oldValue;
        public ChangeItemHiddenCommand(Workspace workspace, ItemBase item) : base(workspace, item)
        {
            _oldValue = item.IsHidden;
        }

        protected override void DoExecute()
        {
            Item.IsHidden = !_oldValue;
        }

        protected override void DoUndo()
        {
            Item.IsHidden = _oldValue;
        }
    }
}
