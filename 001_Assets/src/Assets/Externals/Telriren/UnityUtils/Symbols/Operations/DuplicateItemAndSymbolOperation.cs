/*
 * Duplicate operation whose command, DuplicateToNewSymbolCommand, receives the copied symbol, the
 * replace choice and the instance the operation started from.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Operations
{
    public class DuplicateItemAndSymbolOperation : DuplicateSymbolOperation
    {
        public DuplicateItemAndSymbolOperation(Workspace workspace) : base(workspace)
        {
        }

        protected override Command CreateCommand(ReplaceSymbolData replaceData, SymbolData copy)
        {
            return new Commands.DuplicateToNewSymbolCommand(Workspace, copy, replaceData.Symbol, replaceData.Action, SymbolItem);
        }
    }
}
