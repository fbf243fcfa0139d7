/*
 * Steps into a placed symbol instance for editing in place, and back out. Execute appends the
 * instance to the edit path, opens its symbol and selects its loaded artboard. It also scales the
 * zoom by the instance's scale while keeping the instance visually in place. Undo removes the last
 * path entry and reopens whatever the new last entry refers to.
 */
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.WorkspaceParts;
using Brabedex.Scripts.Commands;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class EnterSymbolItemCommand : Command
    {
        private readonly SymbolItem _item;
        private PathItem _pathItem;

        public override bool ShouldReloadMirror => false;

        public EnterSymbolItemCommand(Workspace workspace, SymbolItem item) : base(workspace)
        {
            _item = item;
        }

        private SymbolData SymbolData => _item.SymbolData;

        protected override void DoExecute()
        {
            _pathItem = Workspace.SymbolsContoller.Path.AddToPath(_item);
            // The instance's position on screen is captured before editing switches the view, then
            // restored against the selected container.
            var keepPosition = new KeepWorkspacePosition(_item.RectTransform);
            Workspace.SymbolsContoller.EditSymbol(_item);
            Workspace.SelectArtboard(_item.LoadedArtboard, true);
            // Zoom is multiplied by the mean of the x and y scale. Example: zoom 1 with scale (2,
            // 1) becomes 1.5.
            Workspace.ScrollableContainer.Zoom *= (_item.Scale.x + _item.Scale.y) / 2f;
            keepPosition.RestorePosition(Workspace, Workspace.SelectedContainer.transform);
        }

        protected override void DoUndo()
        {
            Workspace.SymbolsContoller.Path.RemoveLast();
            var pathItem = Workspace.SymbolsContoller.Path.GetLast();
            var symbol = pathItem.Symbol;
            // A path entry with no symbol stands for the document root.
            if(symbol == null)
            {
                Workspace.EditRoot();
            }
            else
            {
                Workspace.EditSymbol(symbol.GetSymbol());
            }
            pathItem.RestorePosition(Workspace);
        }
    }
}
