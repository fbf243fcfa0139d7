/*
 * Points every instance that ConflictingSymbolsCommandBase collects for the given symbols at one
 * new symbol. The base builds one UpdateItemData per instance via CreateInstanceAction, and this
 * constructor then passes the new symbol to each. Initialize therefore runs before any Execute.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class ReplaceSymbolsCommand : ConflictingSymbolsCommandBase<ReplaceSymbolsCommand.UpdateItemData>
    {
        private readonly SymbolData _newSymbol;

        public ReplaceSymbolsCommand(Workspace workspace, List<SymbolData> symbols, SymbolData newSymbol) : base(
            workspace,
            symbols)
        {
            _newSymbol = newSymbol;
            // The base constructor has already run, so the actions it built exist here and each
            // one receives the new symbol.
            foreach (var action in SymbolInstancesActions)
            {
                action.Initialize(_newSymbol);
            }
        }

        protected override UpdateItemData CreateInstanceAction(SymbolItemData itemData, ItemBaseData parent, ItemBaseData previous)
        {
            return new UpdateItemData(itemData);
        }

        public class UpdateItemData : ISymbolInstanceAction
        {
            private readonly SymbolItemData _instanceData;
            /// <summary>
            /// Not readonly because the value arrives through Initialize after construction.
            /// </summary>
            private SymbolData _newSymbol;
            private readonly SymbolData _originalSymbol;

            public UpdateItemData(SymbolItemData instanceData)
            {
                _instanceData = instanceData;
                // The instance's current symbol is captured at construction, and Undo restores it.
                _originalSymbol = _instanceData.Data;
            }

            public void Initialize(SymbolData newSymbol)
            {
                _newSymbol = newSymbol;
            }

            public void Execute(Workspace workspace)
            {
                _instanceData.ReplaceData(_newSymbol);
            }

            public void Undo(Workspace workspace)
            {
                _instanceData.ReplaceData(_originalSymbol);
            }

            public void Dispose()
            {
            }
        }
    }
}
