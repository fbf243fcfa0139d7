/*
 * Applies the symbols carried by an ItemsCopy to the workspace during a paste and reverses that on
 * undo. The constructor initializes every carried symbol and splits off those that no conflict
 * lists as incoming. Execute adds any of those the workspace lacks, then either replaces the
 * conflicting workspace symbols or renames the incoming ones and adds them. Undo relies on what
 * the last Execute recorded, so the two calls must alternate, with wasUndone marking a redo.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.CopyPaste.TransferObjects
{
    public class SymbolsPasteProcessor
    {
        private readonly Workspace _workspace;
        private readonly ConflictingSymbolsAction _action;
        private readonly List<ConflictingSymbol> _conflicts;
        private readonly ItemsCopy _data;
        private readonly List<SymbolData> _nonConflictingSymbols;

        /// <summary>
        /// Symbols that were added on command execute.
        /// </summary>
        private readonly List<SymbolData> _addedNonConflictingSymbols = new List<SymbolData>();

        public SymbolsPasteProcessor(Workspace workspace, ConflictingSymbolsAction action, List<ConflictingSymbol> conflicts, ItemsCopy data)
        {
            _workspace = workspace;
            _action = action;
            _conflicts = conflicts;
            _data = data;

            // Every carried symbol is initialized here once, whether or not it conflicts.
            foreach (SymbolData symbol in _data.Symbols.Values)
            {
                symbol.Initialize(workspace);
            }

            // A symbol is non-conflicting when no conflict holds it as NewSymbol.
            _nonConflictingSymbols = _data.Symbols.Values
                .Where(s => _conflicts.Contains(c => c.NewSymbol == s) == false)
                .ToList();
        }

        public void Execute(bool wasUndone)
        {
            AddNonConflictingSymbols();

            // Any other action value leaves conflicts untouched: the incoming conflicting symbols
            // are then neither added nor renamed.
            switch (_action)
            {
                case ConflictingSymbolsAction.Replace:
                    ReplaceSymbols();
                    break;
                case ConflictingSymbolsAction.Rename:
                    RenameSymbols(wasUndone);
                    break;
            }
        }

        private void RenameSymbols(bool wasUndone)
        {
            // Renaming and reference remapping happen only on the first run. On a redo, the
            // incoming symbols keep the names they got then, and the serialized items already
            // refer to those names.
            if (!wasUndone)
            {
                var namesMap = new Dictionary<string, string>();
                // Generate new names.
                foreach (ConflictingSymbol conflict in _conflicts)
                {
                    string newName = conflict.RenameNewSymbol(_workspace);
                    // This maps the current symbol's name to the new one. For example, if a
                    // conflict on Button gets the free name Button2, every serialized reference to
                    // Button is rewritten to Button2.
                    namesMap.Add(conflict.CurrentSymbol.Name, newName);
                }
                UpdateSymbolItems(namesMap);
            }

            // Add symbols with new names.
            foreach (ConflictingSymbol conflict in _conflicts)
            {
                // This runs on every execute, including redo, because Undo removes these symbols
                // again.
                _workspace.Symbols.AddSymbol(conflict.NewSymbol, out _);
            }
        }

        private void UpdateSymbolItems(Dictionary<string, string> namesMap)
        {
            // Both the pasted items and the carried symbols' own artboards are remapped, since
            // symbol content can also refer to a renamed symbol.
            foreach (ItemBaseData item in _data.Items)
            {
                UpdateSymbolItems(namesMap, item);
            }

            // Update symbols.
            foreach (SymbolData symbol in _data.Symbols.Values)
            {
                UpdateSymbolItems(namesMap, symbol.Artboards);
            }
        }

        private static void UpdateSymbolItems(Dictionary<string, string> namesMap, ItemBaseData item)
        {
            foreach (var serializedItem in item)
            {
                if (serializedItem is SymbolItemData symbolData)
                {
                    // A null result means that name was not renamed, so the reference is left as
                    // it is.
                    string newName = namesMap.TryGetValue(symbolData.SymbolName);
                    if (newName != null)
                    {
                        symbolData.SymbolName = newName;
                    }
                }
            }
        }

        private void AddNonConflictingSymbols()
        {
            // The list is cleared each run, so Undo removes only the symbols this run added.
            _addedNonConflictingSymbols.Clear();
            foreach (SymbolData symbol in _nonConflictingSymbols)
            {
                // A name already in the workspace is skipped and not recorded, so Undo never
                // removes a symbol this paste did not add.
                if (_workspace.Symbols.Contains(symbol.Name) == false)
                {
                    _workspace.Symbols.AddSymbol(symbol, out _);
                    _addedNonConflictingSymbols.Add(symbol);
                }
            }
        }

        private void ReplaceSymbols()
        {
            foreach (ConflictingSymbol conflict in _conflicts)
            {
                conflict.ReplaceCurrentSymbol();
            }
        }

        public void Undo()
        {
            RemoveNonConflictingSymbols();

            switch (_action)
            {
                case ConflictingSymbolsAction.Replace:
                    RestoreSymbols();
                    break;
                case ConflictingSymbolsAction.Rename:
                    RemoveConflictingSymbols();
                    break;
            }
        }

        private void RemoveConflictingSymbols()
        {
            foreach (ConflictingSymbol conflict in _conflicts)
            {
                // This removes the renamed incoming symbols that the Rename branch added on
                // Execute.
                _workspace.Symbols.RemoveSymbol(conflict.NewSymbol);
            }
        }

        private void RestoreSymbols()
        {
            foreach (ConflictingSymbol conflict in _conflicts)
            {
                // This puts back the content snapshot taken on the first ReplaceCurrentSymbol
                // call.
                conflict.RestoreCurrentSymbol();
            }
        }

        private void RemoveNonConflictingSymbols()
        {
            foreach (SymbolData symbol in _addedNonConflictingSymbols)
            {
                _workspace.Symbols.RemoveSymbol(symbol);
            }
        }
    }
}
