/*
 * Places a symbol instance on an artboard at a local position, makes sure its children are loaded
 * and selects it; undo removes it again.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class DropSymbolCommand : Command
    {
        private readonly Artboard _artboard;
        private readonly Vector2 _position;
        private readonly SymbolItem _item;

        public DropSymbolCommand(Artboard artboard, Vector2 position, SymbolItem item) : base((Workspace) artboard.Workspace)
        {
            _artboard = artboard;
            _position = position;
            _item = item;
        }

        protected override void DoExecute()
        {
            _artboard.AddChild(_item, false);
            _item.LocalPosition = _position;
            // The instance's children are loaded after it is parented and positioned, and before
            // it is selected.
            _item.EnsureChildrenLoaded();
            Workspace.Selection.Select(_item.Selectable);
        }

        protected override void DoUndo()
        {
            _artboard.RemoveChild(_item, true);
        }
    }
}
