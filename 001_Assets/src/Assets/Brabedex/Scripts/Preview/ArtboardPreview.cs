/*
 * Shows a live, read-only copy of another artboard and animates changes between artboards. Refresh
 * serializes the source artboard through the workspace. It then detaches the current items, keeps
 * the persistent ones by name and destroys the rest. Next it restores properties and children from
 * the data and destroys every item still left in the kept-items dictionary. PrepareTween runs the
 * same rebuild without resetting, then puts back the snapshotted item states so an ArtboardTweener
 * can animate from the old look to the new one. Workspace must be set, for example through
 * SetWorkspace, before Refresh is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Bindings.Data;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Tweens;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.UI.Layers;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Preview
{
    public class ArtboardPreview : Artboard
    {
        public PreviewPanelBase Panel { get; private set; }
        public override bool IsAlive
        {
            // A preview is reported alive at all times and at a fixed nesting depth of 1.
            get { return true; }
        }
        public override int? NestingDepth
        {
            get { return 1; }
        }
        public ArtboardTweener Tweener { get; private set; }

        /// <summary>
        /// Item creation and destruction for previews go through this shared processor;
        /// DestroyRedundantItems falls back to ItemBase.Destroy only when it is null.
        /// </summary>
        public override IItemsProcessor ItemProcessor { get; } =
            PreviewProcessor.Instance;

        public event Action ResizeEvent;
        public event Action TransitionEndEvent;
        public event Action<ArtboardTransitionBase> TransitionStartEvent;
        public event Action<Artboard> ArtboardChangeEvent;
        /// <summary>
        /// Created only by AddAutoActionDispatcher; until then ResetAutoDispatcher does nothing.
        /// </summary>
        private AutoActionDispatcher _autoDispatcher;
        private RectMask2D _mask;
        private Symbol _symbol;
        private Root _root;

        protected override void Awake()
        {
            base.Awake();
            AddPreviewClicks();
            // Toggled one frame after each Refresh by FixMask.
            _mask = GetComponentInChildren<RectMask2D>();
            _root = GetComponentInParent<Root>();
        }

        protected override void Start()
        {
            base.Start();
            Panel = GetComponentInParent<PreviewPanelBase>();
        }

        public void SetWorkspace(WorkspaceBase workspace)
        {
            Workspace = workspace;
        }

        protected virtual void AddPreviewClicks()
        {
            gameObject.AddComponent<ArtboardPreviewClicks>();
        }

        public void AddAutoActionDispatcher()
        {
            _autoDispatcher = gameObject.ForceComponent<AutoActionDispatcher>();
        }
        
        public bool IsTweening
        {
            get { return Tweener != null  && Tweener.IsTweening; }
        }

        public override Symbol ParentSymbol
        {
            get { return _symbol; }
        }

        public override Brabedex.Scripts.Properties.EditorType[] Editors
        {
            get { return null; }
        }
        private float _opacityValue;

        /// <summary>
        /// Kept only in this field; setting it does not call the base Opacity.
        /// </summary>
        [ItemProperty(true)]
        public override float Opacity
        {
            get { return _opacityValue; }
            set { _opacityValue = value; }
        }

        [ItemProperty(false, bindingType: BindingType.Discrete)]
        public override bool Interactable
        {
            get { return base.Interactable; }
            set
            {
                base.Interactable = value;
                // Keeps hit-testing of the content in step with the flag; Refresh applies it again
                // after restoring properties.
                RaycastContent.raycastTarget = value;
            }
        }

        /// <summary>
        /// Serializes the source artboard with the given config and rebuilds from that data; a null
        /// artboard clears the symbol and passes it on to the private overload. resetSymbols true
        /// destroys or resets all items, while false keeps positions and the selected-artboard
        /// reference for tweening.
        /// </summary>
        public virtual void Refresh(Artboard artboard, ISerializationConfig config, bool resetSymbols = true)
        {
            _symbol = artboard != null ? artboard.ParentSymbol : null;
            Refresh(
                artboard != null ? artboard.ParentSymbol : null,
                Workspace.SerializeForPreview(artboard, config),
                resetSymbols);
        }

        public void ClearTweener()
        {
            Tweener?.Clear();
        }

        /// <summary>
        /// Starting values for animated properties, read and written through GetAnimationValue and
        /// SetAnimationValue; it is emptied on every Refresh and Unload.
        /// </summary>
        private readonly AnimatedPropertiesValuesCache _initialValuesCache =
            new AnimatedPropertiesValuesCache();

        private static readonly List<string> IgnoredProperties = new []
        {
            ItemProperty.SelectedArtboardReference.ToString()
        }.ToList();
        
        /// <summary>
        /// The tweener is cleared only on a full reset, so a tween being prepared by PrepareTween
        /// survives the rebuild.
        /// </summary>
        private void Refresh(Symbol symbol, ArtboardData serialized, bool resetItems)
        {
            _symbol = symbol;
            
            IsVisible = true;
            if (resetItems)
            {
                ClearTweener();
            }
            ClearTransitions();
            _initialValuesCache.Clear();
            
            // Names of surviving persistent items map to the items; the dictionary is handed to
            // the deserialization config so items can be reused by name.
            var items = RefreshItems(resetItems);

            // The preview keeps its own scale; whatever scale the restored properties set is
            // overwritten again below.
            var localscale = RectTransform.localScale;
            if (serialized != null)
            {
                var config = ItemProcessor?.CreateSerializationConfig(items) ??
                             new DeserializationConfig(items);
                // Without a reset, items keep their positions within the artboard and the
                // selected-artboard reference is left alone, so the following tween starts from
                // the current layout.
                config.RestorePositionInArtboard = !resetItems;
                config.IgnoreProperty(ItemProperty.SketchId);
                if (!resetItems)
                {
                    config.IgnoreProperty(ItemProperty.SelectedArtboardReference);
                }

                ItemName = serialized.Name;
                serialized.RestoreProperties(this, config);
                serialized.PasteChildren(symbol, this, config);
                serialized.RestoreItemsDependent(symbol, this, config);
            }

            RectTransform.localScale = localscale;
            // Destroys each item still left in the dictionary after the paste.
            DestroyRedundantItems(items);
            ResetAutoDispatcher();
            RaycastContent.raycastTarget = Interactable;
            FixMask();
        }

        /// <summary>
        /// Hides the preview and destroys every item. Non-persistent items go inside RefreshItems,
        /// and the persistent ones it returns go in DestroyRedundantItems.
        /// </summary>
        public void Unload()
        {
            IsVisible = false;
            ClearTweener();
            ClearTransitions();
            _initialValuesCache.Clear();
            
            var items = RefreshItems(true);
            DestroyRedundantItems(items);
        }

        /// <summary>
        /// Runs one frame later: turning the RectMask2D off and on again makes it recompute
        /// clipping for the newly built children. async void, so callers do not wait for it.
        /// </summary>
        protected virtual async void FixMask()
        {
            await NextFrame();
            if (_mask != null)
            {
                _mask.enabled = false;
                _mask.enabled = true;
            }
        }

        public void ResetAutoDispatcher()
        {
            _autoDispatcher?.Refresh();
        }

        private void DestroyRedundantItems(Dictionary<string, ItemBase> items)
        {
            foreach (var item in items.Values)
            {
                if (ItemProcessor != null)
                {
                    ItemProcessor.DestroyItem(item);
                }
                else
                {
                    item.Destroy();
                }
            }
        }
        
        /// <summary>
        /// Snapshots the state of each child by ItemName plus the artboard's own state, then
        /// rebuilds to the target without a reset. It then re-applies the old states so the tween
        /// can start from them. Names must be unique, since Dictionary.Add throws on a duplicate.
        /// After the rebuild, a state is applied only to an item with the same name and the same
        /// ItemType; new items keep their target state.
        /// </summary>
        public void PrepareTween(Artboard target)
        {
            var states = new Dictionary<string, ItemState>();
            var thisState = new ItemState(this);

            foreach (var item in this)
            {
                if (item == this)
                {
                    continue;
                }

                states.Add(item.ItemName, new ItemState(item));
            }
            
            // Resolves to the public overload: it serializes the target with a null config and
            // rebuilds with resetItems false.
            Refresh(target, null, false);
            thisState.Apply(this);

            foreach (var item in this)
            {
                if (item == this)
                {
                    continue;
                }
                var state = states.TryGetValue(item.ItemName);
                if (state != null && state.Type == item.ItemType)
                {
                    state.Apply(item);
                }
            }
        }
        
        public override object GetAnimationValue(ItemBase item, string propertyName)
        {
            return _initialValuesCache.GetValue(item, propertyName);
        }

        public override void SetAnimationValue(ItemBase item, string propertyName, object value)
        {
            _initialValuesCache.SetValue(item, propertyName, value);
        }
        
        /// <summary>
        /// Detaches all named items and destroys the non-persistent ones. Each persistent item has
        /// its container refreshed (and reset when resetPersistentItems is true) and its
        /// transitions cleared. Returns the persistent items by name for reuse.
        /// </summary>
        private Dictionary<string, ItemBase> RefreshItems(bool resetPersistentItems)
        {
            var items = Names.CopyItems();
            foreach (var item in items)
            {
                item.Value.RemoveFromParent();
            }

            var toSoftDestroy =
                items.Where(p => !p.Value.IsPersistent).ToList();
            // Removed from the dictionary before destroying, so the returned map holds only
            // persistent items.
            foreach (var item in toSoftDestroy)
            {
                items.Remove(item.Key);
            }
            
            foreach (var item in toSoftDestroy)
            {
                if (item.Value.Parent != null)
                {
                    item.Value.RemoveAndDestroy(Workspace);
                }
                else
                {
                    item.Value.Destroy();
                }
            }

            foreach (var item in items)
            {
                var refreshContainer = item.Value.GetComponent<IRefreshContainer>();
                if (refreshContainer != null)
                {
                    refreshContainer.Refresh();
                }
                
                if (resetPersistentItems && refreshContainer != null)
                {
                    refreshContainer.ResetItem();
                }

                item.Value.ClearTransitions();
            }

            return items;
        }

        public override void OnResize()
        {
            ResizeEvent.Dispatch();
        }

        /// <summary>
        /// Lazily adds the tweener and subscribes once; later calls return the same instance
        /// without adding handlers again.
        /// </summary>
        public ArtboardTweener CreateTweener()
        {
            if (Tweener == null)
            {
                Tweener = gameObject.ForceComponent<ArtboardTweener>();
                Tweener.TransitionEndEvent += OnTransitionEnd;
                Tweener.TransitionStartEvent += OnTransitionStart;
            }
            return Tweener;
        }

        /// <summary>
        /// A starting transition is reported as a change to its target artboard.
        /// </summary>
        protected virtual void OnTransitionStart(ArtboardTransition transition)
        {
            ArtboardChangeEvent.Dispatch(transition.Target);
        }

        private void OnTransitionEnd(ArtboardTransition itemAction)
        {
            TransitionEndEvent.Dispatch();
        }

        /// <summary>
        /// A ToArtboardItemAction raises TransitionStartEvent with its matching transition; any
        /// InternalAction is also executed, so an action that is both gets both.
        /// </summary>
        protected override void OnAction(ItemActionBase itemAction)
        {
            var toArtboardItemAction = itemAction as ToArtboardItemAction;
            if (toArtboardItemAction != null)
            {
                var transition = Transitions.GetTransition(toArtboardItemAction);
                TransitionStartEvent.Dispatch(transition);
            }

            (itemAction as InternalAction)?.Execute();
        }

        protected override void OnAddOffspring(ItemBase item)
        {
            base.OnAddOffspring(item);
        }

        protected override void DispatchChange(ItemBase item)
        {
        }
    }
}
