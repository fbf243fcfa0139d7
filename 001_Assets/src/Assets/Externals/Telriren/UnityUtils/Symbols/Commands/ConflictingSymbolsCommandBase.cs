/*
 * Removes whole symbols and applies a per-instance action at every place they are used, with undo.
 * The generic constructor updates serialization and then walks the artboards of each symbol that
 * directly contains a target, plus the root document's data. It creates one action through
 * CreateInstanceAction per target instance found and records each symbol that contains a target at
 * any depth. Execute leaves the edited symbol if it is being removed, drops the symbols, runs the
 * actions and notifies the containing symbols; undo reverses this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Commands;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    /// <summary>
    /// Non-generic base so that holders such as ChangeSymbolCommand can keep any of the generic
    /// variants.
    /// </summary>
    public abstract class ConflictingSymbolsCommandBase : Command
    {
        protected ConflictingSymbolsCommandBase(Workspace workspace) : base(workspace)
        {
        }
    }

    public abstract class ConflictingSymbolsCommandBase<TInstanceAction> : ConflictingSymbolsCommandBase where TInstanceAction : ISymbolInstanceAction, IDisposable
    {
        private readonly List<SymbolData> _symbols = new List<SymbolData>();
        protected readonly List<TInstanceAction> SymbolInstancesActions = new List<TInstanceAction>();
        private readonly List<SymbolData> _symbolsToChange = new List<SymbolData>();

        protected ConflictingSymbolsCommandBase(Workspace workspace, List<SymbolData> symbols) : base(workspace)
        {
            _symbols.AddRange(symbols);
            // Serialized data must be current before the scan below reads the ItemBaseData trees.
            Workspace.Current.Data.UpdateSerialization();
            foreach (var symbol in symbols)
            {
                GetConflictingItems(symbol, SymbolInstancesActions);
            }
        }

        protected override void DoExecute()
        {
            // If a symbol being removed is the one open for editing, the workspace switches back
            // to the document first.
            if (_symbols.Contains(Workspace.Current.Data))
            {
                Workspace.SymbolsContoller.EditDocument();
            }
            foreach (var symbol in _symbols)
            {
                Workspace.Symbols.RemoveSymbolIfExists(symbol);
            }
            
            // Actions run in reverse of the order they were found; undo runs them forward.
            foreach (var symbol in SymbolInstancesActions.ReverseForEach())
            {
                symbol.Execute(Workspace);
            }
            Workspace.SymbolsContoller.Path.OnDeleteSymbols(_symbols);
            DispatchChanges();
        }

        private void DispatchChanges()
        {
            foreach (var symbol in _symbolsToChange)
            {
                symbol.DispatchChange();
            }
        }

        protected override void DoUndo()
        {
            foreach (var symbol in _symbols)
            {
                Workspace.Symbols.AddSymbol(symbol, out _);
            }
            foreach (var action in SymbolInstancesActions)
            {
                action.Undo(Workspace);
            }
            DispatchChanges();
        }

        private void GetConflictingItems(SymbolData symbolToDelete, List<TInstanceAction> result)
        {
            foreach (var symbolData in Workspace.Symbols.Symbols)
            {
                GetConflictingItems(symbolData, symbolToDelete, result);
            }
            GetConflictingItems(Workspace.Root.Data, symbolToDelete, result);
        }

       
        private void GetConflictingItems(SymbolData symbolData, SymbolData symbolToDelete, List<TInstanceAction> result)
        {
            // A symbol never conflicts with itself.
            if (symbolData == symbolToDelete)
                return;
            // Only direct parents hold instances of the target in their own artboards, but every
            // parent, direct or not, is notified of the change.
            if (Workspace.Symbols.Relations.IsDirectParentOf(symbolData, symbolToDelete))
            {
                GetConflictingItems(symbolData.Artboards, symbolToDelete, result);
            }
            if (Workspace.Symbols.Relations.IsParentOf(symbolData, symbolToDelete))
            {
                _symbolsToChange.Add(symbolData);
            }
        }

        private void GetConflictingItems(ItemBaseData parent, SymbolData symbolToDelete, List<TInstanceAction> result)
        {
            // previous is the sibling just before the current child (null for the first), so each
            // action knows where its instance sat; recursion also covers nested children.
            ItemBaseData previous = null;
            foreach (var child in parent.Children)
            {
                if (child is SymbolItemData symbolItem)
                {
                    if (symbolItem.Data == symbolToDelete)
                    {
                        TInstanceAction action = CreateInstanceAction(symbolItem, parent, previous);
                        result.Add(action);
                    }
                }

                previous = (ItemBaseData)child;
                GetConflictingItems((ItemBaseData) child, symbolToDelete, result);
            }
        }

        protected abstract TInstanceAction CreateInstanceAction(SymbolItemData itemData, ItemBaseData parent, ItemBaseData previous);

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            foreach (var action in SymbolInstancesActions)
            {
                action.Dispose();
            }
        }
    }
}
