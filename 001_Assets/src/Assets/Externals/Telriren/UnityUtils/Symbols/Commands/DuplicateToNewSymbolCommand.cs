/*
 * Duplicates a symbol instance next to the original and binds the duplicate, not the original, to
 * a newly copied symbol. The duplicate is pasted before the base execute so that ReplaceItemSymbol
 * can point it at the copy. It then becomes the only selected item. Undo reverses the base steps
 * before removing the duplicate.
 */
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.CopyPaste.Commands;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class DuplicateToNewSymbolCommand : DuplicateSymbolCommand
    {
        private readonly DuplicateItemData _copy;

        
        public DuplicateToNewSymbolCommand(Workspace workspace, SymbolData symbolCopy, SymbolData symbolToReplace, ReplaceSymbolAction action, SymbolItem item) : base(workspace, symbolCopy, symbolToReplace, action, item)
        {
            // The insert position comes from the original's parent and next sibling, and the
            // duplicate is named after the copied symbol.
            _copy = new DuplicateItemData(Item, new InsertPosition(item.Parent, item.NextSibling), null);
            ((ItemBaseData) _copy.Item).Name = symbolCopy.Name;
        }

        protected override void DoExecute()
        {
            _copy.Execute(Workspace);
            base.DoExecute();
            Workspace.Selection.ClearSelection();
            Workspace.Selection.Select(_copy.PastedItem.Selectable);
        }

        /// <summary>
        /// Only the pasted duplicate is pointed at the copy. The inherited undo still sets the
        /// original instance back to its saved symbol, which execute never changed.
        /// </summary>
        protected override void ReplaceItemSymbol()
        {
            ((SymbolItem)_copy.PastedItem).SetSymbolData(Symbol);
        }


        protected override void DoUndo()
        {
            base.DoUndo();
            
            _copy.Undo(Workspace);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            
            _copy?.Dispose();
        }
    }
}
