/*
 * Holds what is needed to move a set of items onto a new artboard of a symbol and put an instance
 * of that symbol where they were, so the move can be done, undone and redone. The constructor
 * picks the items and the insertion point. Execute creates the new artboard and symbol item once
 * and reuses them on redo, moves each item through a CreateSymbolItemData and places the instance.
 * Undo moves the items back and detaches the instance without destroying it; Dispose destroys both
 * created objects.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus2D.Util.Resources;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Symbols.Commands
{
    public class CreateSymbolArtboardData : DisposableBase
    {
        private readonly List<CreateSymbolItemData> _items;
        public readonly Artboard Artboard;
        public SymbolItem CreatedItem { get; private set; }
        public Artboard NewArtboard { get; private set; }
        private readonly Vector2 _position;
        private readonly InsertPosition _itemInsertPosition;
        private readonly List<ItemActionBase> _artboardTransitions = new List<ItemActionBase>();
        private readonly bool _copyArtboardProperties;

        public CreateSymbolArtboardData(Workspace workspace, Artboard artboard, List<ItemBase> items, Vector2 position)
        {
            Artboard = artboard;
            _position = position;
            // A single selected artboard is treated as its contents: its children become the
            // items, the instance goes into that artboard, and its properties and transitions
            // carry over to the new artboard.
            if (items.Count == 1 && items.First() is Artboard)
            {
                items = Artboard.GetChildren();
                _itemInsertPosition =
                    new InsertPosition(Artboard, null);
                _copyArtboardProperties = true;
            }

            else
            {
                var topItem = items.GetTopSelectedItem();
                // Otherwise the instance goes into the parent of the topmost selected item, before
                // the first following sibling that is not selected.
                _itemInsertPosition = new InsertPosition(topItem.Parent, topItem.NextNotSelectedSibling());
            }

            _items = items.Select(i => new CreateSymbolItemData(i)).ToList();
        }

        public void Execute(Symbol symbol, Vector2 offset)
        {
            if (NewArtboard == null)
            {
                NewArtboard = symbol.CreateAndAddArtboard();
                if (_copyArtboardProperties)
                {
                    ItemUtil.CopyProperties(Artboard, NewArtboard);
                    NewArtboard.Resize(symbol.Properties.ArtboardSize);
                    // The source artboard's actions are remembered so that each Execute and Undo
                    // can move their source between the two artboards.
                    _artboardTransitions.AddRange(Artboard.Actions);
                }
                NewArtboard.ArtboardPosition = _position;
            }

            if (_copyArtboardProperties)
            {
                ResetArtboardTransitionsTo(NewArtboard);                
            }


            foreach (var item in _items)
            {
                item.Execute(NewArtboard, offset);
            }

            // Created once, so a redo reinserts the same instance.
            if (CreatedItem == null)
            {
                CreatedItem = SymbolItem.Instantiate(symbol.Workspace, symbol.Data);
                CreatedItem.ItemName = symbol.Name;
            }

            _itemInsertPosition.AddToParent(CreatedItem);
            // offset is in artboard coordinates and is converted to the parent's local space.
            CreatedItem.LocalPosition = _itemInsertPosition.Parent.ArtboardPositionToLocal(offset);
        }

        private void ResetArtboardTransitionsTo(Artboard target)
        {
            foreach (var action in _artboardTransitions)
            {
                action.Remove();
                action.SetSource(target);
                action.Add();
            }
        }

        public void Undo(Vector2 offset)
        {
            foreach (var item in _items)
            {
                item.Undo(offset);
            }

            if (_copyArtboardProperties)
            {
                ResetArtboardTransitionsTo(Artboard);                
            }
            
            // Only detached, so a later Execute can add it again.
            CreatedItem.RemoveFromParent();
        }

        public void RebindTransitions(Dictionary<Artboard, Artboard> artboardsMapping, bool isUndo)
        {
            foreach (var item in _items)
            {
                item.RebindTransitions(artboardsMapping);
            }
            if (isUndo)
                Artboard.RebindTransitions(artboardsMapping);
            else
                NewArtboard.RebindTransitions(artboardsMapping);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            
            CreatedItem.Destroy();
            NewArtboard.Destroy();
        }
    }
}
