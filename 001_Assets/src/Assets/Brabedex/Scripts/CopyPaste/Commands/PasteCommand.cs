/*
 * Pastes serialized clipboard items through the base paste command, while a SymbolsPasteProcessor
 * adds, replaces or renames the symbols they use. Symbols are applied before the items are pasted
 * and removed only after the items are undone.
 */
using System.Collections.Generic;
using Assets.Brabedex.Scripts.CopyPaste.TransferObjects;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.CopyPaste.Commands
{
    public class PasteCommand : PasteCommandBase
    {
        private readonly SymbolsPasteProcessor _symbolsProcessor;

        public PasteCommand(Workspace workspace, List<ISerializedItemData> items, ItemBase pasteTarget, SymbolsPasteProcessor symbolsProcessor) : base(workspace, items)
        {
            _symbolsProcessor = symbolsProcessor;
        }

        protected override void DoExecute()
        {
            // WasUndone lets the processor tell a redo from the first run.
            _symbolsProcessor.Execute(WasUndone);
            base.DoExecute();
        }

        protected override void DoUndo()
        {
            base.DoUndo();
            _symbolsProcessor.Undo();
        }
    }
}
