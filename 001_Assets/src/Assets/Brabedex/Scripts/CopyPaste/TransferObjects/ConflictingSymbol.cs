/*
 * Pairs a workspace symbol with an incoming symbol and applies one of two resolutions: overwrite
 * the current symbol's content, or give the incoming symbol a free name. RestoreCurrentSymbol
 * needs an earlier ReplaceCurrentSymbol call, because it puts back the snapshot taken there.
 */
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;

namespace Assets.Brabedex.Scripts.CopyPaste.TransferObjects
{
    public class ConflictingSymbol
    {
        public readonly SymbolData CurrentSymbol;
        public readonly SymbolData NewSymbol;

        private SymbolData _currentSymbolCopy;

        public ConflictingSymbol(SymbolData currentSymbol, SymbolData newSymbol)
        {
            CurrentSymbol = currentSymbol;
            NewSymbol = newSymbol;
        }

        public void ReplaceCurrentSymbol()
        {
            if (_currentSymbolCopy == null)
            {
                // Save copy of symbols before replace to be able to undo this action.
                _currentSymbolCopy = CurrentSymbol.Copy();
            }

            CurrentSymbol.ReplaceContent(NewSymbol);
        }

        public string RenameNewSymbol(Workspace workspace)
        {
            // The free name is derived from the incoming name, stored on NewSymbol and returned,
            // so the caller can remap references to it.
            string newName = workspace.Symbols.GetNextFreeName(NewSymbol.Name);
            NewSymbol.Name = newName;
            return newName;
        }

        public void RestoreCurrentSymbol()
        {
            CurrentSymbol.ReplaceContent(_currentSymbolCopy);
        }
    }

}
