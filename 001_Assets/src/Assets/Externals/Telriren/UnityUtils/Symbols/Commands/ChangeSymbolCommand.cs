/*
 * Abstract base for commands that also deal with an existing symbol being replaced. Depending on
 * the chosen action, it wraps a DeleteSymbolsCommand or a ReplaceSymbolsCommand for that symbol
 * and forwards execute and undo to it.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public abstract class ChangeSymbolCommand : Command
    {
        protected readonly SymbolData Symbol;
        protected readonly SymbolData SymbolToReplace;
        private readonly ReplaceSymbolAction _action;
        private readonly ConflictingSymbolsCommandBase _oldSymbolCommand;

        protected ChangeSymbolCommand(Workspace workspace, SymbolData symbol, SymbolData symbolToReplace, ReplaceSymbolAction action) : base(workspace)
        {
            Symbol = symbol;
            SymbolToReplace = symbolToReplace;
            _action = action;

            // Built here, so the wrapped command gathers instances from the workspace as it stands
            // before this command runs; other actions leave it null, and execute and undo then do
            // nothing.
            if (action == ReplaceSymbolAction.Delete)
            {
                _oldSymbolCommand = new DeleteSymbolsCommand(Workspace, SymbolToReplace.ToOneItemList());
            }
            else if (action == ReplaceSymbolAction.Replace)
            {
                _oldSymbolCommand = new ReplaceSymbolsCommand(workspace, SymbolToReplace.ToOneItemList(), symbol);
            }
        }

        protected override void DoExecute()
        {
            _oldSymbolCommand?.Execute();
        }
        
        protected override void DoUndo()
        {
            _oldSymbolCommand?.Undo();
        }
    }
}
