/*
 * Runs the dialog flow shared by symbol creation and duplication. It asks for a name and lets the
 * subclass veto a name already in use through CanCreateSymbol. It then asks what to do with the
 * existing symbol and executes the subclass's command unless that dialog was cancelled.
 */
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Externals.Mokus.UnityUtils.Extensions;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Operations
{
    public abstract class CreateSymbolOperationBase
    {
        protected readonly Workspace Workspace;

        protected abstract bool CanCreateSymbol(SymbolData existingSymbol);
        
        protected abstract Command GetCreateCommand(string symbolName, ReplaceSymbolData replaceData);
        

        protected CreateSymbolOperationBase(Workspace workspace)
        {
            Workspace = workspace;
        }

        protected async Task RunOperation()
        {
            await DoRunOperation().LogExceptions();
        }
        
        private async Task DoRunOperation()
        {
            var symbolName = await Workspace.Dialogs.CreateSymbol.Show();
            var canCreate = true;
            
            // CanCreateSymbol is consulted only for a name already in use; a new name always
            // passes.
            if (Workspace.Symbols.Contains(symbolName))
            {
                var existingSymbol = Workspace.Symbols.FindByName(symbolName);
                canCreate = CanCreateSymbol(existingSymbol);
            }

            if (canCreate)
            {
                var replaceData = await Workspace.SymbolsContoller.ShowReplaceSymbolDialog(symbolName);

                if (replaceData.Action != Dialogs.ReplaceSymbolAction.Cancel )
                {
                    var command = GetCreateCommand(symbolName, replaceData);
                    Workspace.ExecuteCommand(command, false);
                }
            }
            else
            {
                // A veto shows this dialog instead, and no command is executed.
                Workspace.Dialogs.ShowCantPlaceSymbolInItself();
            }
        }
    }
}
