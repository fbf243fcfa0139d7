/*
 * Registers a copied symbol through ChangeSymbolCommand and, when an instance is given, points
 * that instance at the copy. Subclasses override ReplaceItemSymbol and UndoReplaceItemSymbol to
 * change which instance is pointed at the copy.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Brabedex.Scripts.Commands;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class DuplicateSymbolCommand : ChangeSymbolCommand
    {
        protected readonly SymbolItem Item;
        private readonly SymbolData _oldItemSymbol;
        
        public DuplicateSymbolCommand(Workspace workspace, SymbolData symbolCopy, SymbolData symbolToReplace, ReplaceSymbolAction action, SymbolItem item) : base(workspace, symbolCopy, symbolToReplace, action)
        {
            Item = item;
            // The instance's current symbol is saved so undo can restore it; the null-conditional
            // allows item to be absent.
            _oldItemSymbol = item?.SymbolData;
        }

        protected override void DoExecute()
        {
            base.DoExecute();
            // The copy is registered only after the base execute has run.
            Workspace.Symbols.AddSymbol(Symbol, out _);
            ReplaceItemSymbol();
        }

        protected virtual void ReplaceItemSymbol()
        {
            if (Item != null)
            {
                Item.SetSymbolData(Symbol);
            }
        }

        protected override void DoUndo()
        {
            // Undo unregisters the copy first, then runs the base undo, then points the instance
            // back, reversing the order of execute.
            Workspace.Symbols.RemoveSymbol(Symbol);
            base.DoUndo();
            UndoReplaceItemSymbol();
        }

        protected virtual void UndoReplaceItemSymbol()
        {
            if (Item != null)
            {
                Item.SetSymbolData(_oldItemSymbol);
            }
        }
    }
}
