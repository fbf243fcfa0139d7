/*
 * Edit-mode processor mapping rectangles, text, symbol items and artboards to their edit
 * containers, with ItemEditContainer as the default. It initializes each new container with the
 * workspace. Around the base traversal it tells edit containers when they join or leave the
 * artboard and parent. On removal it can also move the item under the workspace's deleted-items
 * transform. Every container it touches is cast to EditContainerBase.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Containers.Edit;
using UnityEngine;

namespace Brabedex.Scripts.Containers
{
    public class EditProcessor : ContainerCreatorBase
    {
        private readonly Workspace _workspace;

        public EditProcessor(Workspace workspace) : base(typeof(ItemEditContainer))
        {
            _workspace = workspace;
            AddMapping<Rectangle, RectangleEditContainer>();
            AddMapping<TextItem, TextEditContainer>();
            AddMapping<SymbolItem, SymbolItemEditContainer>();
            AddMapping<Artboard, ArtboardEditContainer>();
        }

        public override void OnAddItem(ItemBase item)
        {
            // Offspring containers are created first, then the item's own container is told it
            // joined its parent.
            base.OnAddItem(item);
            ((EditContainerBase)item.Container).OnAddToParent();
        }

        public override void BeforeRemoveItem(ItemBase item, bool changeParentTransform)
        {
            base.BeforeRemoveItem(item, changeParentTransform);
            foreach (var offspring in item)
            {
                // A null offspring or missing container fails here with the item's type and name
                // rather than later as a null dereference.
                if(offspring == null)
                    throw new Exception("Offspring is null in " + item.GetType().Name);
                var editContainer = (EditContainerBase) offspring.Container;
                if(editContainer == null)
                    throw new Exception("Container is null in " + offspring.GetType().Name + " " + offspring.ItemName);
                editContainer.BeforeRemoveFromArtboard();
            }
        }

        public override void OnRemoveItem(ItemBase item, bool changeParentTransform)
        {
            base.OnRemoveItem(item, changeParentTransform);
            ((EditContainerBase) item.Container).OnRemoveFromParent();
            // LocalPosition is saved and written back around the move under DeletedItems, so the
            // item keeps its position value.
            if(changeParentTransform)
            {
                var position = item.LocalPosition;
                item.RectTransform.SetParent(_workspace.DeletedItems, false);
                item.LocalPosition = position;
            }
        }

        protected override void OnOffspringAdded(ItemBase item)
        {
            // The base creates the container first, so AddToArtboard runs on that edit container.
            base.OnOffspringAdded(item);
            (item.Container as EditContainerBase).AddToArtboard();
        }

        public override IItemContainer TryAddContainer(ItemBase item)
        {
            // A symbol item's internal container is destroyed and cleared; the base adds
            // containers only to items without one, so an edit container replaces it.
            if(item.Container is SymbolItemInternalContainer)
            {
                item.Container.DestroyContainer();
                item.SetContainer(null);
            }
            return base.TryAddContainer(item);
        }

        protected override void OnOffspringRemoved(ItemBase item)
        {
            base.OnOffspringRemoved(item);
            ((EditContainerBase) item.Container).RemoveFromArtboard();
        }

        public override void DestroyItem(ItemBase item)
        {
            throw new NotImplementedException();
        }

        protected override void OnContainerAdded(ItemBase item, IItemContainer container)
        {
            ((EditContainerBase) container).Initialize(_workspace);
        }

        public override void OnSymbolLoaded(Symbol symbol)
        {
            base.OnSymbolLoaded(symbol);
            // Transitions of every artboard in the loaded symbol's root start hidden.
            foreach (var artboard in symbol.Root)
                artboard.Transitions.HideTransitions();
        }
    }
}
