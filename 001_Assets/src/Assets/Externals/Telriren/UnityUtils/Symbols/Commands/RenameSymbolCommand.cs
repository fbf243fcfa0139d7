/*
 * Renames a symbol and then lets ChangeSymbolCommand apply the replace action. Undo restores the
 * name captured at construction, before the base undo runs.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class RenameSymbolCommand : ChangeSymbolCommand
    {
        private readonly string _newName;
        private readonly string _oldName;

        public RenameSymbolCommand(Workspace workspace, SymbolData symbol, string newName, SymbolData symbolToReplace,
                                   ReplaceSymbolAction action)
            : base(workspace, symbol, symbolToReplace, action)
        {
            _newName = newName;
            // Captured at construction, so it is the name the symbol had when the command was
            // built.
            _oldName = symbol.Name;
        }

        protected override void DoExecute()
        {
            Workspace.Symbols.Rename(Symbol, _newName);
            base.DoExecute();
        }

        protected override void DoUndo()
        {
            Workspace.Symbols.Rename(Symbol, _oldName);
            base.DoUndo();
        }
    }
}
