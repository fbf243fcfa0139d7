/*
 * Abstract base for commands acting on one item, held in Item, which only the constructor sets.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;

namespace Assets.Brabedex.Scripts.UndoRedo.Items
{
    public abstract class ItemCommand : Command
    {
        protected ItemBase Item { get; private set; }
        protected ItemCommand(Workspace workspace, ItemBase item) : base(workspace)
        {
            Item = item;
        }
    }
}
