/*
 * Opens a symbol for editing from the document level. The edit path is cleared to the document,
 * the symbol is appended, and the view centres on its first artboard. The constructor takes a
 * snapshot of the path and the scroll position, so undo can return to either the document or the
 * symbol that was being edited before.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Commands;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class EnterSymbolCommand : Command
    {
        private readonly List<PathItem> _pathBefore;
        private readonly SymbolData _targetSymbol;
        private readonly Vector2 _scrollContainerPosition;

        public override bool ShouldReloadMirror => false;

        public EnterSymbolCommand(Workspace workspace, SymbolData targetSymbol) : base(workspace)
        {
            _pathBefore = workspace.SymbolsContoller.Path.GetPath();
            _targetSymbol = targetSymbol;
            _scrollContainerPosition = Workspace.ScrollableContainer.ContentPosition;
        }

        protected override void DoExecute()
        {
            // Clearing first makes the target the only entry after the document, whatever depth
            // was being edited.
            Workspace.SymbolsContoller.Path.ClearToDocument();
            AddTargetToPath();
            Workspace.SymbolsContoller.EditSymbol(_targetSymbol);
            Workspace.ScrollableContainer.CenterFirstArtboard();
        }

        /// <summary>
        /// Virtual, so subclasses can change which entry is appended to the path.
        /// </summary>
        protected virtual void AddTargetToPath()
        {
            Workspace.SymbolsContoller.Path.AddToPath(_targetSymbol);
        }

        protected override void DoUndo()
        {
            // A snapshot with one entry or none means the document itself was being edited.
            if (_pathBefore.Count <= 1)
            {
                Workspace.SymbolsContoller.EditDocument();
            }
            else
            {
                Workspace.SymbolsContoller.EditSymbol(_pathBefore.Last().Symbol);
            }

            // The path is restored after the edit target is set, and the scroll position is
            // restored last.
            Workspace.SymbolsContoller.Path.SetPath(_pathBefore);
            Workspace.ScrollableContainer.ContentPosition = _scrollContainerPosition;
        }
    }
}
