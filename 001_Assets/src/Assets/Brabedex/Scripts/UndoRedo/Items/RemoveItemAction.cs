/*
 * Basic action that wraps one RemoveItemData so a single removal can be executed and undone. The
 * previous sibling is recorded during Execute, so Undo must follow an Execute.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands.BasicCommands;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public class RemoveItemAction : BasicAction
    {
        private readonly ItemBase _item;
        private readonly RemoveItemData _data;

        public RemoveItemAction(Workspace workspace, ItemBase item) : base(workspace)
        {
            _item = item;
            _data = new RemoveItemData(item);
        }

        public override void Execute()
        {
            _data.Execute(Workspace);
        }

        public override void Undo()
        {
            _data.RestoreItem(Workspace);
        }
    }
}
