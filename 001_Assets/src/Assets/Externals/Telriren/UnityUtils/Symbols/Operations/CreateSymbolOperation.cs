/*
 * Starts symbol creation from the current selection through the shared dialog flow of
 * CreateSymbolOperationBase, producing a CreateSymbolCommand.
 */
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Operations
{
    public class CreateSymbolOperation : CreateSymbolOperationBase
    {
        public CreateSymbolOperation(Workspace workspace) : base(workspace)
        {
        }

        public async Task CreateSymbol()
        {
            await RunOperation();
        }

        protected override bool CanCreateSymbol(SymbolData existingSymbol)
        {
            // When the chosen name belongs to an existing symbol, creation is refused if any
            // selected item holds an instance of a symbol that contains that existing symbol,
            // because the replacement would then end up inside itself.
            return !Workspace.Selection.SelectedItems.Contains(i => ContainsSymbol(i.Item, existingSymbol));
        }

        protected override Command GetCreateCommand(string symbolName, ReplaceSymbolData replaceData)
        {
            return new Commands.CreateSymbolCommand(Workspace, symbolName, replaceData);
        }

        private bool ContainsSymbol(ItemBase item, SymbolData symbol)
        {
            // The item is searched along with everything its enumeration yields.
            foreach (var child in item)
            {
                var symbolItem = child as SymbolItem;
                if (symbolItem != null && Workspace.Symbols.Relations.IsParentOf(symbolItem.SymbolData, symbol))
                    return true;
            }
            return false;
        }
    }
}
