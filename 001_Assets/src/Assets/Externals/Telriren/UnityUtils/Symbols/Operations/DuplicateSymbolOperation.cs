/*
 * Duplicates a symbol under a name chosen in the shared dialog flow and builds a
 * DuplicateSymbolCommand for the copy; subclasses can swap in another command through
 * CreateCommand.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Operations
{
    public class DuplicateSymbolOperation : CreateSymbolOperationBase
    {
        private SymbolData _symbol;

        protected SymbolItem SymbolItem { get; private set; }

        public DuplicateSymbolOperation(Workspace workspace) : base(workspace)
        {
        }

        public async Task Duplicate(SymbolItem item)
        {
            await Duplicate(item.SymbolData, item);
        }

        public async Task Duplicate(SymbolData symbol, SymbolItem item)
        {
            // Stored before RunOperation because the overrides below read them once the dialogs
            // return.
            _symbol = symbol;
            SymbolItem = item;
            await RunOperation();
        }

        protected override bool CanCreateSymbol(SymbolData existingSymbol)
        {
            // An existing symbol with the chosen name is refused when the source symbol contains
            // it.
            return !Workspace.Symbols.Relations.IsParentOf(_symbol, existingSymbol);
        }
        
        protected override Command GetCreateCommand(string symbolName, ReplaceSymbolData replaceData)
        {
            // The copy is made only once the replace dialog has returned something other than
            // Cancel.
            var copy = _symbol.Copy(symbolName);
            
            return CreateCommand(replaceData, copy);
        }

        protected virtual Command CreateCommand(ReplaceSymbolData replaceData, SymbolData copy)
        {
            return new Commands.DuplicateSymbolCommand(Workspace, copy, replaceData.Symbol, replaceData.Action, SymbolItem);
        }
    }
}
