/*
 * Presents the workspace artboards in a pannable, zoomable view whose scale is applied to this
 * transform and whose offset is Content's position. Zoom changes go through ZoomTo or the Zoom
 * setter: the target value is stored in _zoom and reported at once, while ContentZoom, the applied
 * scale, either jumps or is tweened towards it. Each applied scale change keeps a pivot point
 * fixed on screen. Update advances the tweener every frame and handles modifier-key wheel zooming.
 * Awake wires up the child components, and artboard selection moves the property-change
 * subscription from the old artboard to the new one.
 */
using System;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Scrolling;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.Attributes.NotNull;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Extensions;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.Layers;
using Brabedex.Scripts.WorkspaceParts;
using Mokus2D.Effects.Tweening;
using Mokus2D.Effects.Tweening.Properties;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;

namespace Assets.Brabedex.Scripts.UI
{
    public class ScrollableContainer : RectTransformBehaviour
    {
        /// <summary>
        /// Clamp bounds applied both to the target zoom and to the applied content zoom.
        /// </summary>
        private const float MinZoom = .1f;
        private const float MaxZoom = 32;
        /// <summary>
        /// Tween tags let a zoom tween and a dim fade be stopped independently of each other.
        /// </summary>
        private const int ZoomTag = 1;
        private const int DimTag = 2;
        private const float ScrollWheelMult = 1;

        public GraphicRaycaster Raycaster { get; private set; }

        public Workspace Workspace { get; private set; }

        public event Action<float> ContentZoomChangeEvent;

        /// <summary>
        /// Raised from the ContentPosition setter, mouse drags and scroll rect changes; MoveBy and
        /// the centering tweens do not raise it.
        /// </summary>
        public event Action<Vector2> ContentPositionChangeEvent;

        public event Action SelectedArtboardChangeEvent;

        private WorkspaceBackground _background;
        private Root _root;

        /// <summary>
        /// Scale currently applied, which lags behind _zoom while a ZoomTo tween runs: after
        /// ZoomTo(2) from 1, _zoom is 2 at once while this value moves from 1 to 2.
        /// </summary>
        [ShowNonSerializedProperty] private float _contentZoom = 1;
        [ShowNonSerializedProperty] private float _zoom = 1;

        private MouseDragger _mouseDragger;

        private CanvasGroup _artboardsGroup;

        private ArtboardsContainer ArtboardsContainer { get; set; }

        public Transform Foreground { get; private set; }

        public RectTransform Content { get; private set; }

        private ArtboardEditContainer _selectedContainer;

        public Artboard SelectedArtboard
        {
            get { return SelectedContainer?.Artboard; }
            set { SelectedContainer = value?.Container(); }
        }

        public ArtboardEditContainer SelectedContainer
        {
            get { return _selectedContainer; }
            // Unsubscribing before the switch and subscribing after it means only the selected
            // artboard's property edits reach the properties panel.
            set
            {
                if (_selectedContainer != value)
                {
                    if (_selectedContainer != null)
                    {
                        _selectedContainer.Artboard.ItemPropertyChangeEvent -= OnItemPropertyChange;
                    }

                    SetSelectedArtboard(value);

                    if (_selectedContainer != null)
                    {
                        _selectedContainer.Artboard.ItemPropertyChangeEvent += OnItemPropertyChange;
                    }

                    SelectedArtboardChangeEvent.Dispatch();
                }
            }
        }

        public bool IsArtboardsDimmed
        {
            get { return !_artboardsGroup.interactable; }
            // Input is blocked at once, while the alpha fades to 0.4 or back to 1. When dimming,
            // the selected artboard is flagged for binding edits before the fade; when undimming,
            // the flag is cleared only after the fade completes. Stopping DimTag first keeps two
            // fades from competing.
            set
            {
                if (value != IsArtboardsDimmed)
                {
                    _artboardsGroup.interactable = !value;
                    _artboardsGroup.blocksRaycasts = !value;

                    if (value)
                    {
                        SetDimmedArtboard(Workspace.ScrollableContainer.SelectedArtboard, true);
                    }

                    _tweener.Stop(DimTag);

                    var tween = _tweener.Tween(_artboardsGroup, CanvasGroupProperties.Alpha, value ? .4f : 1, DimTag);

                    if (!value)
                    {
                        tween.OnComplete(() => { SetDimmedArtboard(Workspace.ScrollableContainer.SelectedArtboard, false); });
                    }
                }
            }
        }

        /// <summary>
        /// Only the given artboard's container gets the flag, and only when isDimmed is true; every
        /// other container is reset, so passing false clears all of them.
        /// </summary>
        private void SetDimmedArtboard(Artboard artboard, bool isDimmed)
        {
            foreach (var c in ArtboardsContainer.Containers)
            {
                c.IsEditingBindings = (isDimmed && artboard == c.Artboard);
            }
        }

        /// <summary>
        /// Lets the tweener write through the private ContentZoom setter, so each tween step goes
        /// through the pivot-preserving ChangeContentZoom.
        /// </summary>
        private static readonly GetSetValue<ScrollableContainer, float> ContentZoomGetSet =
            new GetSetValue<ScrollableContainer, float>(
                s => s.ContentZoom,
                (s, v) => s.ContentZoom = v
                );

        public Vector2 GlobalCenter
        {
            get { return RectTransform.position; }
        }

        public Vector2 ContentPosition
        {
            get { return Content.localPosition; }
            set
            {
                Content.localPosition = value;
                DispatchPositionChange();
            }
        }

        public Vector2 ArtboardSize
        {
            set { SetArtboardSize(value); }
        }


        public void CenterFirstArtboard()
        {
            // Places the first artboard's centre at the origin: an artboard size of (200,100)
            // gives -(100,50), multiplied component-wise by the axis direction.
            ContentPosition = -(_artboardSize / 2).Multiply(WorkspaceConstants.AxisDirection);
        }

        private void SetArtboardSize(Vector2 value)
        {
            // The resize and relayout run inside a KeepArtboardPosition scope, which is disposed
            // only after RefreshSizeAndPositions returns.
            using (var keepArtboards = new KeepArtboardPosition(Workspace))
            {
                _artboardSize = value;
                ArtboardsContainer.RefreshSizeAndPositions();
            }
        }

        public float Zoom
        {
            get { return _zoom; }
            // Applies the zoom immediately without a tween. The ContentZoom setter does nothing
            // when the value is unchanged.
            set
            {
                value = ClampZoom(value);

                ContentZoom = value;

                SetZoom(value);
            }
        }

        public void MoveBy(Vector2 offset)
        {
            // Shifts in world space and raises no position event.
            Content.position += (Vector3) offset;
        }

        private void SetZoom(float value)
        {
            // Besides clamping, this mirrors the target zoom to the top panel and hides the
            // context menu.
            _zoom = ClampZoom(value);
            Workspace.TopPanel.Zoom = _zoom;
            Workspace.ContextMenu.Hide();
        }

        public float ContentZoom
        {
            get { return _contentZoom; }
            private set
            {
                if (ContentZoom != value)
                {
                    // While a ZoomTo tween with a pivot runs, that pivot (in Content space) stays
                    // fixed; otherwise the fallback point is derived from Content.
                    ChangeContentZoom(value, _pivot ?? RectTransform.TransformZeroPoint(Content));
                }
            }
        }

        private ArtboardSelection _artboardSelection;

        public void Update()
        {
            // The tweener keeps advancing while paused; only the scroll rect and wheel zoom are
            // switched off.
            _tweener.UpdateWithDeltaTime();
            _scrollRect.enabled = !_root.IsPaused;

            if (!_root.IsPaused)
            {
                ScrollAndZoom();
            }
        }

        private void ScrollAndZoom()
        {
            var scroll = Input.GetAxis("Mouse ScrollWheel");

            // If the wheel moves in the same frame a zoom key goes down, zooming stays latched off
            // until every zoom key is released.
            if (scroll != 0 && ControlsConstants.ZoomKeys.IsAnyKeyDown())
            {
                _disableZoom = true;
            }

            if (!ControlsConstants.ZoomKeys.IsAnyKey())
            {
                _disableZoom = false;
            }

            // Zooms only while a zoom key is held, the mouse is over the background and the wheel
            // moved.
            if (!_disableZoom
                && ControlsConstants.ZoomKeys.IsAnyKey()
                && _background.RectTransform.ContainsCurrentMousePoint()
                && scroll != 0)
            {
                var target = UIUtil.RaycastMousePointer();

                // The raycast hit must be the background or something under the Workspace. The
                // wheel delta is added to the target zoom: Zoom 1.5 with scroll 0.1 aims at 1.6,
                // pivoting on the mouse position in Content space.
                if (target.transform == _background.transform || target.transform.IsOffspringOf(Workspace.transform))
                {
                    ZoomTo(Zoom + scroll * ScrollWheelMult, MinZoom, Content.ScreenPointToLocal(Input.mousePosition), false);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        private void OnItemPropertyChange(ItemBase item, ItemPropertyData data)
        {
            Workspace.PropertiesChanger.RefreshProperty(item, data.Name);
        }

        private void SetSelectedArtboard(ArtboardEditContainer value)
        {
            if (_selectedContainer != value)
            {
                _selectedContainer = value;

                RefreshSelectedArtboard();
            }
        }

        public void ShowArtboards(Symbol current)
        {
            // After showing the artboards, transitions are shown for each root artboard and for
            // each SymbolItem that the artboard enumerates.
            ArtboardsContainer.ShowArtboards(current);

            foreach (var artboard in current.Root)
            {
                artboard.Transitions.ShowTransitions();
                ShowSymbolsTransitions(artboard);
            }

            RefreshSelectedArtboard();
        }

        private void ShowSymbolsTransitions(Artboard artboard)
        {
            foreach (ItemBase item in artboard)
            {
                var symbolItem = item as SymbolItem;
                if (symbolItem != null)
                {
                    symbolItem.Transitions.ShowTransitions();
                }
            }
        }

        public void RefreshSelectedArtboard()
        {
            // Does nothing when no artboard is selected.
            if (SelectedContainer != null)
            {
                // A selected artboard that has lost its parent is replaced by the current symbol's
                // default artboard, which runs the setter again.
                if (!SelectedContainer.Artboard.HasParent)
                {
                    SelectedContainer = Workspace.Current.DefaultArtboard.Container();
                }

                // Brings the selected view to the top and re-anchors the selection frame on it.
                SelectedContainer.ViewContainer.MoveToTop();

                _artboardSelection.IsVisible = true;
                _artboardSelection.Initialize(SelectedContainer.RectTransform);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            _background = this.GetComponentInSibling<WorkspaceBackground>(false);
            Workspace = GetComponentInParent<Workspace>();
            _root = GetComponentInParent<Root>();

            // Requires children at the paths "Content" and "Content/Foreground".
            Content = (RectTransform) RectTransform.Find("Content");
            Raycaster = Content.GetComponent<GraphicRaycaster>();

            _mouseDragger = GetComponentInChildren<MouseDragger>();
            _mouseDragger.DragEvent += OnDragByMouse;

            ArtboardsContainer = GetComponentInChildren<ArtboardsContainer>();
            _artboardsGroup = ArtboardsContainer.GetComponent<CanvasGroup>();
            Foreground = transform.Find("Content/Foreground");

            _scrollRect = GetComponent<InvertibleScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnScroll);

            _tweener = new Tweener(this);
            _artboardSelection = this.GetComponentInSibling<ArtboardSelection>(true);

            BrabedexData.Instance.InterfaceScaleChangeEvent += OnInterfaceScaleChange;

            // Runs last, because RefreshScroll needs _scrollRect.
            RefreshScroll();
        }

        public void MoveIfOutOffScreen(RectTransform rectTransform)
        {
            if (!IsOnScreen(rectTransform))
            {
                MoveToObject(rectTransform);
            }
        }

        public bool IsOnScreen(RectTransform rectTransform)
        {
            // A rect counts as on screen if any part of it overlaps this container's rect.
            return rectTransform.GetBoundsIn(RectTransform).Overlaps(RectTransform.rect);
        }

        protected override void Start()
        {
            base.Start();

            Workspace.Selection.SelectionChangeEvent += OnSelectionChange;
        }


        private void OnDragByMouse()
        {
            DispatchPositionChange();
        }

        private void DispatchPositionChange()
        {
            ContentPositionChangeEvent.Dispatch(ContentPosition);
        }

        private void OnScroll(Vector2 arg0)
        {
            Workspace.ContextMenu.Hide();
            DispatchPositionChange();
        }

        public void FitToScreen()
        {
            var bounds = Workspace.Current.Root.GetChildrenBoundsIn(Content, false);
            FitToBounds(bounds);
        }

        public void FitToScreenDefaultZoom()
        {
            // Like FitToBounds, but the zoom is capped at 1 and the tween is faster. Bounds
            // smaller than the viewport therefore never enlarge the view.
            var bounds = Workspace.Current.Root.GetChildrenBoundsIn(Content);

            var zoom = RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot).Divide(bounds.size).MinXY().Min(1);
            
            ZoomTo(zoom, EffectConstants.FastTime, null, false);
            MoveToCenter(bounds, false);
        }

        private void FitToBounds(Rect bounds)
        {
            // Uses the smaller of the width and height ratios so that both dimensions fit. An
            // 800x600 viewport with 1600x600 bounds gives ratios (0.5,1), so the zoom is 0.5.
            var zoom = RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot).Divide(bounds.size).MinXY();
            ZoomTo(zoom, EffectConstants.DefaultTime, null, false);
            MoveToCenter(bounds, false);
        }

        private bool _disableZoom;
        private Vector2 _artboardSize;

        public TweenObject ZoomTo(float zoom, float time, Vector2? pivot = null, bool ease = true)
        {
            // The target is stored and reported before the tween starts. A running zoom tween is
            // stopped so that two tweens never write ContentZoom at once.
            SetZoom(zoom);
            _tweener.Stop(ZoomTag);

            // Read by the ContentZoom setter on every tween step; cleared when the tween
            // completes, so later zooms fall back to the default pivot.
            _pivot = pivot;
            var tweenObject = _tweener.Start(time, ZoomTag)
                .Tween(ContentZoomGetSet, zoom)
                .OnComplete(() => _pivot = null);
            if (ease)
            {
                tweenObject.Ease(Mokus2D.Effects.Tween.Easing.Cubic.EaseInOut);
            }
            return tweenObject;
        }

        public void ZoomToDefault()
        {
            ZoomTo(1, EffectConstants.DefaultTime);
        }

        public void MoveToObject(RectTransform rectTransform)
        {
            Rect bounds = rectTransform.GetBoundsIn(Content);
            MoveToCenter(bounds);
        }

        public Rect MoveToCenter()
        {
            var bounds = Workspace.Current.Root.GetChildrenBoundsIn(Content);
            MoveToCenter(bounds);

            return bounds;
        }

        public void InitializePosition()
        {
            Zoom = 1;
            CenterFirstArtboard();
        }

        private void MoveToCenter(Rect bounds, bool ease = true)
        {
            // The tween has no tag, so stopping ZoomTag does not affect it. Moving Content to
            // -center puts the bounds' centre at the container origin: a centre of (300,-100)
            // gives (-300,100).
            var tweenObject = _tweener.Start(Content).Tween(TransformProperties.LocalPosition, -bounds.center);
            if (ease)
            {
                tweenObject.Ease(Mokus2D.Effects.Tween.Easing.Cubic.EaseInOut);
            }
        }

        public void FitToSelection()
        {
            var items = Workspace.Selection.SelectedItems.ToList();
            // With nothing selected, it fits the selected artboard instead.
            if (items.IsEmpty())
            {
                items.Add(Workspace.SelectedArtboard.Selectable);
            }

            // Grows a single rect that covers every item's bounds.
            var bounds = new BoundsRect();
            foreach (var item in items)
            {
                var rect = item.Item.GetChildrenBoundsIn(Content, true);
                bounds.Add(rect);
            }

            FitToBounds(bounds.ToRect());
        }

        private void OnSelectionChange()
        {
        }

        private Vector2? _pivot;

        /// <summary>
        /// Keeps the pivot fixed on screen by recording its world position, rescaling, then
        /// shifting Content by the drift. A pivot at world (100,0) that moves to (200,0) when the
        /// zoom doubles about the origin shifts Content by (-100,0).
        /// </summary>
        private void ChangeContentZoom(float newZoom, Vector2 pivot)
        {
            var oldPosition = Content.TransformPoint(pivot);
            SetContentZoom(newZoom);
            var newPosition = Content.TransformPoint(pivot);
            Content.position += oldPosition - newPosition;

            ContentZoomChangeEvent.Dispatch(_contentZoom);
        }

        private void SetContentZoom(float newZoom)
        {
            _contentZoom = ClampZoom(newZoom);
            // Divides by the interface scale, so the zoom stays relative to the UI scale: a zoom
            // of 2 with an interface scale of 2 gives a local scale of 1.
            RectTransform.localScale = new Vector3(ContentZoom / BrabedexData.Instance.InterfaceScale, ContentZoom / BrabedexData.Instance.InterfaceScale, 1);

            RefreshScroll();
        }

        private float ClampZoom(float value)
        {
            return value.Clamp(MinZoom, MaxZoom);
        }

        private InvertibleScrollRect _scrollRect;

        private void RefreshScroll()
        {
            // Uses the target zoom, not the applied one, so a wheel scroll covers the same
            // on-screen distance: at Zoom 2 the sensitivity is halved.
            _scrollRect.scrollSensitivity = ControlsConstants.ScrollSensitivity / Zoom;
        }

        public void Clear()
        {
        }

        public Vector2 GetLocalPosition(Vector3 globalPosition)
        {
            return Content.InverseTransformPoint(globalPosition);
        }

        private void OnInterfaceScaleChange()
        {
            // Reapplies the current zoom so that the scale picks up the new interface-scale
            // divisor.
            SetContentZoom(ContentZoom);
        }

        private Tweener _tweener;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes from the singleton so that it cannot call into this destroyed
            // component.
            BrabedexData.Instance.InterfaceScaleChangeEvent -= OnInterfaceScaleChange;
        }
    }
}
