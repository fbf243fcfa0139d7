/*
 * Gives a previewed rectangle item its runtime movement: drag, scroll or paging on each axis,
 * following the item's Horizontal and Vertical settings. RefreshScrollers runs after children are
 * restored and before tweens. It inserts or removes a ScrollTransform between the item's Content
 * and its ChildrenContainer, then adds or destroys the drag, scroll and pager components. Scroll
 * bounds set the ScrollTransform's size and pivot, drag bounds clamp the Content position, and
 * ResetItem returns the offsets and scroll position to zero.
 */
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Containers.Edit;
using Brabedex.Scripts.Debugging;
using Assets.Brabedex.Scripts.Movement;
using Assets.Telriren.UnityTools.Util;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.Preview {
    public class RectanglePreviewContainer : ItemPreviewContainer, IScrollContainer {
        private const string ScrollTransformId = "ScrollTransform";

        private static readonly AdditionalCanvasShaderChannels AdditionalCanvasShaderChannels
            = AdditionalCanvasShaderChannels.Normal |
              AdditionalCanvasShaderChannels.Tangent |
              AdditionalCanvasShaderChannels.TexCoord1 |
              AdditionalCanvasShaderChannels.TexCoord2 |
              AdditionalCanvasShaderChannels.TexCoord3;

        /// <summary>
        /// Each movement component exists only while some axis uses its movement type, and is null
        /// otherwise.
        /// </summary>
        private ItemRuntimeDragAndDropper _dragAndDropper;
        private ItemRuntimeScrollRect _scrollRect;
        private ItemRuntimePager _pager;
        private Rect _scrollBounds;
        private Rect _dragBounds;
        /// <summary>
        /// Added next to whichever movement component is active. It is disabled when neither a
        /// scroll rect nor a pager exists.
        /// </summary>
        private DragEventsRouter _router;

        private readonly Flag _shouldRefreshBounds = new Flag(true);


        public RectTransform ScrollTransform { get; private set; }
        private Rectangle Item { get { return (Rectangle) base.Item; } }

        /// <summary>
        /// Null while there is no ScrollTransform. Setting null keeps the stored bounds but still
        /// reapplies them when a ScrollTransform exists.
        /// </summary>
        public Rect? ScrollBounds {
            get {
                return ScrollTransform != null
                    ? (Rect?) _scrollBounds
                    : null;
            }
            set {
                if (value != null) {
                    _scrollBounds = value.Value;
                }
                if (ScrollTransform != null) {
                    ChangeScrollBounds();
                }
            }
        }

        public Rect DragBounds {
            // The drag component's bounds take priority over the stored copy.
            get { return _dragAndDropper?.DragBounds ?? _dragBounds; }
            set {
                if (_dragAndDropper != null) {
                    _dragAndDropper.DragBounds = value;
                }
                _dragBounds = value;
                // The Content is clamped into the new bounds at once.
                Item.Content.localPosition = _dragBounds.Clamp(Item.Content.localPosition);
            }
        }

        protected override void Awake() {
            base.Awake();
            Item.PropertyChangeEvent += OnPropertiesChange;
        }

        private void OnPropertiesChange(ItemBase item, ItemPropertyData data) {
            // Dimension changes refresh the drag component only for items that have a parent.
            if (data.IsDimensionProperty() && Item.Parent != null) {
                _dragAndDropper?.Refresh();
            }
        }

        public override void Refresh() {
            base.Refresh();
            _scrollRect?.Refresh();
            _pager?.Refresh();
        }

        public override void ResetItem() {
            base.ResetItem();

            _scrollRect?.ResetItem();
            _pager?.ResetItem();
            _dragAndDropper?.ResetItem();
            _dragBounds = Rect.zero;
            if (Item != null) {
                Item.ChildrenOffset = Vector2.zero;
                Item.DragBounds = Rect.zero;
                Item.ResetContent();
            }

            if (ScrollTransform != null) {
                ScrollTransform.localPosition = Vector3.zero;
            }
        }

        protected virtual void RefreshScrollers() {
            RefreshScrollTransform();
            // Read before any component is replaced, so a newly created scroll rect or pager can
            // continue a drag already in progress.
            var shouldStartDrag = (_pager?.IsDragging ?? false) || (_scrollRect?.IsDragging ?? false);
            // Drag moves the Content itself, while scroll and paging are attached to the item
            // object.
            if (RefreshMovementComponent(MovementType.Drag, Item.Content.gameObject, ref _dragAndDropper)) {
                _dragAndDropper.Horizontal = Item.Horizontal == MovementType.Drag;
                _dragAndDropper.Vertical = Item.Vertical == MovementType.Drag;
                _dragAndDropper.Refresh();
            }


            if (RefreshMovementComponent(MovementType.Scroll, Item.gameObject, ref _scrollRect)) {
                // The scroll rect moves the ScrollTransform inside the Content, which acts as the
                // viewport.
                _scrollRect.Content = ScrollTransform;
                _scrollRect.Viewport = Item.Content;

                _scrollRect.Horizontal = Item.Horizontal == MovementType.Scroll;
                _scrollRect.Vertical = Item.Vertical == MovementType.Scroll;

                if (shouldStartDrag) {
                    _scrollRect.StartDrag();
                }
            }


            // If a pager is added just below, RefreshMovementComponent enables the router again.
            if (_pager == null && _scrollRect == null && _router != null) {
                _router.enabled = false;
            }

            if (RefreshMovementComponent(MovementType.Page, Item.gameObject, ref _pager)) {
                _pager.ScrollTransform = ScrollTransform;
                _pager.RefreshDragBounds();
                _pager.Horizontal = Item.Horizontal == MovementType.Page;
                _pager.Vertical = Item.Vertical == MovementType.Page;
                if (shouldStartDrag) {
                    _pager.StartDrag();
                }
            }
        }

        protected override void OnChildrenRestored(ItemBase obj) {
            base.OnChildrenRestored(obj);
            RefreshScrollers();
        }

        public override void PrepareTween() {
            base.PrepareTween();
            RefreshScrollers();
        }

        /// <summary>
        /// Returns true when either axis uses the given type, after ensuring the component and
        /// enabling the router. Returns false after destroying any existing component. Example:
        /// Horizontal set to Scroll and Vertical set to Drag keeps both a drag component and a
        /// scroll rect.
        /// </summary>
        private bool RefreshMovementComponent<T>(MovementType movementType, GameObject targetObject,
            ref T field) where T : Component {
            var shouldStartDrag = false;
            if (Item.Horizontal == movementType || Item.Vertical == movementType) {
                field = targetObject.ForceComponent<T>();
                _router = targetObject.ForceComponent<DragEventsRouter>();
                _router.enabled = true;
                shouldStartDrag = true;
            } else {
                if (field != null) {
                    field.Destroy();
                    field = null;
                }
            }
            return shouldStartDrag;
        }

        private void RefreshScrollTransform() {
            // A ScrollTransform is needed when either axis uses a container movement type.
            if (Item.Vertical.IsContainerType() || Item.Horizontal.IsContainerType()) {
                AddScrollTransform();
            } else {
                RemoveScrollTransform();
            }
        }

        private void RemoveScrollTransform() {
            if (ScrollTransform != null) {
                // Children are moved back while keeping their world position. Their resulting
                // local offset is stored in ChildrenOffset so AddScrollTransform can restore it
                // later.
                Item.ChildrenContainer.SetParent(Item.Content, true);
                ScrollTransform.gameObject.Destroy();
                ScrollTransform = null;
                Item.ChildrenOffset = Item.ChildrenContainer.localPosition;
            }
        }

        private void AddScrollTransform() {
            if (ScrollTransform == null) {
                // Created once, under the Content, at the default anchor.
                ScrollTransform = new GameObject(ScrollTransformId, typeof(RectTransform)).GetComponent<RectTransform>();
                ScrollTransform.gameObject.AddComponent<DebugRectTransform>();
                ScrollTransform.SetParent(Item.Content, false);
                ScrollTransform.anchorMin = ScrollTransform.anchorMax = WorkspaceConstants.DefaultAnchor;
            }

            // Bounds are measured with the ScrollTransform at the origin.
            using (new KeepLocalPosition(ScrollTransform)) {
                ScrollTransform.localPosition = Vector3.zero;
                _scrollBounds = MovementUtil.GetChildrenBoundsInItem(Item);
                ApplyScrollBounds();
            }
            // Children are reparented while keeping their world position, then placed at the
            // stored ChildrenOffset.
            Item.ChildrenContainer.SetParent(ScrollTransform, true);
            Item.ChildrenContainer.SetLocalPositionXY(Item.ChildrenOffset);
        }
 
        public void OnScroll(PointerEventData eventData) {
            // si no conseguía capturar el evento se lo pasaba al padre
            this.ExecuteParentHierarchy(eventData, ExecuteEvents.scrollHandler);
        }

        /// <summary>
        /// Reapplies the size and pivot, restores the children offset and lets the pager recompute
        /// its limits.
        /// </summary>
        private void ChangeScrollBounds() {
            ApplyScrollBounds();
            
            Item.ChildrenContainer.SetLocalPositionXY(Item.ChildrenOffset);
            _pager?.RefreshDragBounds();
        }

        private void ApplyScrollBounds() {
            ScrollTransform.SetSizeWithCurrentAnchors(_scrollBounds.size);
            if (_scrollBounds.size != Vector2.zero) {
                // Puts the pivot at the local origin inside the bounds. Example: min (-100,-50)
                // and size (400,200) give pivot (0.25,0.25). A zero size is skipped to avoid
                // dividing by zero.
                ScrollTransform.pivot = -_scrollBounds.min.Divide(_scrollBounds.size);
            }
        }

        public override void OnDestroy() {
            base.OnDestroy();
        }

        /// <summary>
        /// Callers must make sure a ScrollTransform exists; it is null when no axis uses a
        /// container type.
        /// </summary>
        public void ResetScrollTransformPosition() {
            ScrollTransform.localPosition = Vector3.zero;
        }
    }
}
