/*
 * Moves editing back to an earlier entry in the symbol edit path and reopens that entry for
 * editing. The path after that entry is dropped. The constructor takes a snapshot of the full path
 * and of the scroll position. Execute and undo both work from that snapshot, not from the live
 * path.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.WorkspaceParts;
using Brabedex.Scripts.Commands;
using Assets.Telriren.UnityUtils.Extensions;
using System.Linq;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class ChangePathPositionCommand : Command
    {
        private readonly PathItem _targetItem;
        private readonly List<PathItem> _pathBefore;
        private readonly ScrollPosition _scrollPosition;
        private List<Symbol> _symbolsToRender;

        public override bool ShouldReloadMirror => false;

        public ChangePathPositionCommand(Workspace workspace, PathItem targetItem) : base(workspace)
        {
            _targetItem = targetItem;
            _pathBefore = workspace.SymbolsContoller.Path.GetPath();
            _scrollPosition = new ScrollPosition(workspace);
        }

        private int TargetIndex => _pathBefore.IndexOf(_targetItem);

        protected override void DoExecute()
        {
            // Example: a snapshot of 4 entries with the target at index 1 gives moveCount 2. The
            // symbols at indexes 2 and 3 are rendered, and the path keeps entries 0 and 1.
            var moveCount = _pathBefore.Count - TargetIndex - 1;
            _symbolsToRender = _pathBefore.GetRange(TargetIndex+1, moveCount)
                .Select(i => i.Symbol.GetSymbol()).ToList();
            // The symbols of the entries being left are rendered before the path is shortened and
            // the target is opened.
            Workspace.RootLayer.SymbolRenderer.RenderSymbols(_symbolsToRender);
            Workspace.SymbolsContoller.Path.SetPath(_pathBefore.GetRange(0, TargetIndex + 1));
            // A target entry with no symbol stands for the document root.
            if (_targetItem.Symbol == null)
            {
                Workspace.EditRoot();
            }
            else
            {
                Workspace.EditSymbol(_targetItem.Symbol.GetSymbol());
            }

            // Returns the view to the position stored in the target entry.
            _targetItem.RestorePosition(Workspace);
        }

        protected override void DoUndo()
        {
            Workspace.RootLayer.SymbolRenderer.RenderSymbols(_symbolsToRender);
            Workspace.EditSymbol(_pathBefore.Last().Symbol.GetSymbol());
            Workspace.SymbolsContoller.Path.SetPath(_pathBefore);
            // Undo reopens the symbol at the end of the snapshot, puts the whole snapshot back as
            // the path and reapplies the scroll position captured at construction.
            _scrollPosition.Apply();
        }
    }
}
