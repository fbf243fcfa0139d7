/*
 * Connects a symbol item to the preview. Before the base Awake runs, it registers itself as the
 * item's container and prepares the symbol's internal artboard for preview use. After properties
 * are restored, it keeps a CanvasGroup whose raycast blocking follows the item's Interactable
 * flag. After children are restored, it creates the artboard tweener and tries to reload the
 * artboard.
 */
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Containers.Edit;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Preview {
    public class SymbolItemPreviewContainer : ItemPreviewContainer, ISymbolContainer {
        protected SymbolItem SymbolItem { get; private set; }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool ShouldLoadArtboard { get { return true; } }

        private CanvasGroup _canvasGroup;


        /// <summary>
        /// The container and internal artboard are set up before base.Awake runs.
        /// </summary>
        protected override void Awake() {
            SymbolItem = GetComponent<SymbolItem>();
            SymbolItem.SetContainer(this);
            SymbolItem.InternalArtboard.AddAutoActionDispatcher();
            SymbolItem.InternalArtboard.AddItemPreviewClicks();
            SymbolItem.InternalArtboard.SetItemsProcessor(PreviewProcessor.Instance);
            base.Awake();
        }

        protected override void OnPropertiesRestored(ItemBase item) {
            RefreshCanvasGroup();
            RefreshInteractable();
            // Raycasts on the content are turned off, so the CanvasGroup decides whether the
            // symbol receives input.
            SymbolItem.RaycastContent.raycastTarget = false;
        }

        private void RefreshCanvasGroup() {
            // Created once and reused afterwards.
            if (_canvasGroup == null) {
                _canvasGroup = gameObject.ForceComponent<CanvasGroup>();
            }
        }

        protected override void RefreshInteractable() {
            RefreshCanvasGroup();
            _canvasGroup.blocksRaycasts = SymbolItem.Interactable;
        }

        protected override void OnChildrenRestored(ItemBase obj) {
            base.OnChildrenRestored(obj);
            SymbolItem.InternalArtboard.CreateTweener();
            SymbolItem.TryReloadArtboard();
        }

        public override void ResetItem() {
            base.ResetItem();
            SymbolItem.RefreshSymbolItem();
        }

        /// <summary>
        /// Symbol changes and artboard loads need no handling here.
        /// </summary>
        public void OnSymbolChange(SymbolData oldSymbol, SymbolData newSymbol) {}

        public void OnLoadArtboard(Artboard artboard) {}
    }
}
