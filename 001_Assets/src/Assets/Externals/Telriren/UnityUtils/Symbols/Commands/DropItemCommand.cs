/*
 * Places an item on an artboard at a local position, runs its drop hook and selects it; undo
 * removes it from the artboard.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class DropItemCommand : Command
    {
        private readonly Artboard _artboard;
        private readonly Vector2 _position;
        private readonly Item _item;

        public DropItemCommand(Artboard artboard, Vector2 position, Item item) : base((Workspace) artboard.Workspace)
        {
            _artboard = artboard;
            _position = position;
            _item = item;
        }

        protected override void DoExecute()
        {
            _artboard.AddChild(_item, false);
            // The position is set after AddChild, so it is taken relative to the artboard.
            _item.LocalPosition = _position;
            // The drop hook runs once the item is parented and positioned.
            _item.OnDrop();

            Workspace.Selection.Select(_item.Selectable);
        }

        protected override void DoUndo()
        {
            _artboard.RemoveChild(_item, true);
        }
    }
}
