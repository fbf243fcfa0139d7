/*
 * Adds symbol instance behaviour to the item edit container. It follows changes to the symbol's
 * data, even after the symbol data object is replaced, and applies them to the item. When the
 * inner artboard loads with a preview sprite, the item shows that sprite instead of the live
 * artboard. A double-click opens the symbol for editing. The symbol's transitions are shown while
 * the component is enabled and hidden while it is disabled.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Containers.Edit;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class SymbolItemEditContainer : ItemEditContainer, IPointerClickHandler, ISymbolContainer
    {
        private bool? _hasPreview;

        private SymbolItem SymbolItem => (SymbolItem) Item;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            // The container is registered with the symbol item, and the internal artboard is given
            // the edit-mode items processor. New transitions get views in this workspace.
            SymbolItem.SymbolData.ChangeEvent += OnSymbolChange;
            SymbolItem.SetContainer(this);
            SymbolItem.InternalArtboard.SetItemsProcessor(SymbolItemEditInternalArtboardProcessor.Instance);
            Item.ChildrenRestoredEvent += OnChildrenRestored;
            SymbolItem.Transitions.CreateTransitionEvent += OnCreateTransition;
        }

        public bool ShouldLoadArtboard => true;

        /// <summary>
        /// Only a loaded artboard that has a preview sprite changes anything. The sprite then
        /// replaces the live content with a white tint and no mask, and the artboard is unloaded. A
        /// null artboard or a missing sprite leaves the item unchanged.
        /// </summary>
        public void OnLoadArtboard(Artboard artboard)
        {
            if (artboard?.PreviewSprite != null)
            {
                SymbolItem.Image.sprite = artboard.PreviewSprite;
                SymbolItem.Image.color = Color.white;
                SymbolItem.IsMaskEnabled = false;
                SymbolItem.UnloadArtboard();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Exactly two clicks are needed; a triple click does not open the symbol.
            if (eventData.clickCount == 2)
            {
                Workspace.SymbolsContoller.RunEditSymbolItemCommand(this.SymbolItem);
            }
        }

        private void OnCreateTransition(SymbolItemTransition transition)
        {
            transition.CreateView(Workspace);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            SymbolItem.Transitions.HideTransitions();
        }

        private void OnChildrenRestored(ItemBase obj)
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // On each enable the item checks whether the symbol's size has changed. It reloads the
            // artboard only when it sits under a workspace and the symbol data is already loaded.
            SymbolItem.CheckSymbolDimensionChanges();

            if (GetComponentInParent<Workspace>() != null && SymbolItem.SymbolData.IsLoaded)
            {
                SymbolItem.TryReloadArtboard();
            }

            SymbolItem.Transitions.ShowTransitions();
        }

        /// <summary>
        /// When the symbol data object is swapped, the change handler moves from the old object to
        /// the new one, so later edits keep arriving.
        /// </summary>
        public void OnSymbolChange(SymbolData oldSymbol, SymbolData newSymbol)
        {
            oldSymbol.ChangeEvent -= OnSymbolChange;
            newSymbol.ChangeEvent += OnSymbolChange;
        }

        private void OnSymbolChange(SymbolData obj)
        {
            SymbolItem.ProcessSymbolChanges();
        }

        /// <summary>
        /// Unsubscribes from whatever symbol data is current at destroy time.
        /// </summary>
        protected override void DoDestroy()
        {
            base.DoDestroy();
            SymbolItem.SymbolData.ChangeEvent -= OnSymbolChange;
        }
    }
}
