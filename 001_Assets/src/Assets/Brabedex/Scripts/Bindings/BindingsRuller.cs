/*
 * Maps a horizontal timeline ruller between ruller units and pixels, where one unit is 2.5 pixels
 * (ItemUnitsWidth * 0.025, which equals ItemPixelsWidth / ItemUnitsWidth). The ruller position is
 * the scroll offset: setting it pushes the offset into the UnlimitedScale, the keyframes content
 * and the position thumb, and scrolling of the UnlimitedScale flows back through
 * OnDistanceScaleScroll. The thumb position is a rounded unit value placed relative to the ruller
 * position. A pointer press either starts dragging the ruller view, while the workspace reports
 * its drag mode pressed, or moves the thumb. Update and LateUpdate carry these drags and
 * auto-scroll when the pointer leaves the viewport.
 */
using System;
using Assets.Brabedex.Scripts.UI.Controls.UnlimitedScaleControl;
using Assets.Brabedex.Scripts.UI.DragAndDrop;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Bindings
{
    public class BindingsRuller : RectTransformBehaviour, IPointerDownHandler, IScrollHandler
    {
        public event Action<BindingsRuller> ThumbPositionChangeEvent;
        public event Action<BindingsRuller> RullerPositionChangeEvent;

        public const float ItemUnitsWidth = 100;
        public const float ItemPixelsWidth = 250;

        private const float MiddlePosition = 0.5f;
        /// <summary>
        /// Start and reset position in units; -110 shifts the view by 275 pixels.
        /// </summary>
        const float StartRullerPosition = -110;

        [SerializeField]
        private float _scrollSpeed = 500;


        private float _thumbPosition;
        private BindingsView _bindings;
        private BindingsPositionThumb _positionThumb;
        private float _rullerPosition;
        /// <summary>
        /// Covers only a drag begun by pressing on the ruller itself; a drag of the thumb control
        /// is reported by the thumb's own IsDragging.
        /// </summary>
        private bool _isDraggingThumb;
        private bool _isDraggingRuller;
        private Vector2 _rullerDragPointerPosition;
        private ScrollRect _keyframesScrollRect;

        public UnlimitedScale DistanceScale { get; private set; }
        public bool IsDraggingKeyframe { get; set; }

        public float RullerPosition
        {
            get { return _rullerPosition; }
            set
            {
                // Only a change refreshes, which is why Start, Refresh and ScrollToDefault also
                // call RefreshScrollRect directly.
                if (_rullerPosition != value)
                {
                    _rullerPosition = value;
                    RefreshScrollRect();
                }
            }
        }

        public Vector2 GetGlobalKeyframePosition(Vector2 position)
        {
            Vector3 localPosition = RectTransform.InverseTransformPoint(position);
            // x is rounded with 2.5, the pixel width of one ruller unit, before converting back to
            // world space.
            localPosition.x = localPosition.x.Round(ItemUnitsWidth * 0.025f);
            return RectTransform.TransformPoint(localPosition);
        }

        void RefreshScrollRect()
        {
            // Example: position -110 gives an offset of -275, so the scale receives a scroll value
            // of 275.
            float positionOffset = _rullerPosition*ItemUnitsWidth*0.025f;
            DistanceScale.SetScrollValue(-positionOffset);
            RefreshKeyframesPosition();
            RefreshThumbPosition();
        }

        public float RullerPositionPixels
        {
            get { return RullerPosition*ItemUnitsWidth*0.025f; }
        }

        public int ThumbPositionInt
        {
            get { return (int)ThumbPosition; }
        }

        public float ThumbPosition
        {
            get { return _thumbPosition; }
            set
            {
                if (_thumbPosition != value)
                {
                    _thumbPosition = value.Round();
                    _positionThumb.PositionValue = _thumbPosition;
                    RefreshThumbPosition();

                    ThumbPositionChangeEvent.Dispatch(this);
                }
            }
        }
        private bool IsDragging { get { return IsDraggingThumb || IsDraggingKeyframe; } }
        private bool IsDraggingThumb
        {
            get { return _isDraggingThumb || _positionThumb.IsDragging;  }
        }

        private void RefreshThumbPosition()
        {
            // Example: thumb 10 with ruller -110 gives (10 + 110) * 2.5 = 300 local pixels.
            var xPosition = (_thumbPosition - _rullerPosition) * ItemPixelsWidth / ItemUnitsWidth;
            _positionThumb.RectTransform.SetLocalPosition(x: xPosition);
        }

        protected override void Awake()
        {
            base.Awake();

            _bindings = GetComponentInParent<BindingsView>();
            _positionThumb = this.GetComponentInChildren<BindingsPositionThumb>("PositionThumb");
            DistanceScale = GetComponentInChildren<UnlimitedScale>();
            _keyframesScrollRect = this.GetComponentInChildren<ScrollRect>("KeyframesScrollRect");

            _positionThumb.StartDragEvent += OnThumbStartDrag;
            _positionThumb.DragEvent += OnThumbDrag;
        }

        private void OnThumbStartDrag(DragAndDropperBase obj)
        {
            _bindings.Selection.ClearSelection();
        }

        public void OnScroll(PointerEventData eventData)
        {
            // Only horizontally dominant scrolls are forwarded to the scale's ScrollRect; mostly
            // vertical ones are not handled here.
            if (Math.Abs(eventData.delta.x) > Math.Abs(eventData.delta.y))
            {
                ExecuteEvents.Execute(DistanceScale.ScrollRect.gameObject, eventData, ExecuteEvents.scrollHandler);
            }
        }

      

        void OnDistanceScaleScroll(Vector2 arg0)
        {
            float pixels = DistanceScale.ScalePosition;
            // Writes the field, not the property, so the setter does not push a scroll value back
            // into DistanceScale while it reports its own scroll.
            _rullerPosition = pixels / (ItemUnitsWidth * 0.025f);
            RefreshKeyframesPosition();
            RefreshThumbPosition();
            RullerPositionChangeEvent.Dispatch(this);
        }

        private void RefreshKeyframesPosition()
        {
            _keyframesScrollRect.content.SetLocalPosition(x: -_rullerPosition * ItemUnitsWidth * 0.025f);
        }

        private async void RefreshScrollRectLater()
        {
            RullerPositionChangeEvent.Dispatch(this);
            await NextFrame();

            RefreshScrollRect();
            RullerPositionChangeEvent.Dispatch(this);
        }

        protected override void Start()
        {
            base.Start();
            DistanceScale.ScrollRect.onValueChanged.AddListener(OnDistanceScaleScroll);
            RullerPosition = StartRullerPosition;
            RefreshScrollRect();
        }

        public void Update()
        {
            // A ruller drag lasts only while the workspace drag mode stays pressed.
            if (_isDraggingRuller && !_bindings.Workspace.IsDraggingPressed)
            {
                _isDraggingRuller = false;
            }

            if (_isDraggingRuller)
            {
                // The pointer's horizontal delta moves the scale and the keyframes ScrollRect is
                // scrolled by the opposite delta; storing the pointer afterwards makes each frame
                // apply only its own movement.
                ScrollRuller(Input.mousePosition.x - _rullerDragPointerPosition.x);
                _keyframesScrollRect.Scroll(_rullerDragPointerPosition - (Vector2)Input.mousePosition);
                _rullerDragPointerPosition = Input.mousePosition;
            }

            // A press-started thumb drag ends when the left mouse button is released.
            if (_isDraggingThumb&& !Input.GetMouseButton(0))
            {
                _isDraggingThumb = false;
            }

            // Auto-scroll runs for thumb and keyframe drags, not for ruller drags.
            if (IsDragging)
            {
                TryScroll();
            }
        }

        public void LateUpdate()
        {
            // Runs after Update so the thumb is computed from the ruller position as changed by
            // this frame's scrolling.
            if (_isDraggingThumb)
            {
                UpdateThumbToMouse();
            }
        }


        private void OnThumbDrag(DragAndDropperBase obj)
        {
            UpdateThumbPosition();
            RefreshThumbPosition();
        }

        void TryScroll()
        {
            Vector2 mousePosition = RectTransform.GetLocalMousePosition();
            // The offset is the pointer's distance outside the viewport: positive past the left
            // edge, negative past the right.
            if (mousePosition.x < 0)
            {
                ScrollRullerWithSpeed(-mousePosition.x);
            }
            else if (mousePosition.x > DistanceScale.ScrollRect.viewport.rect.width)
            {
                ScrollRullerWithSpeed(DistanceScale.ScrollRect.viewport.rect.width - mousePosition.x);
            }
        }

        void ScrollRullerWithSpeed(float offset)
        {
            // Example: 20 pixels outside at speed 500 and a 1/60 s frame gives an offset of about
            // 167.
            offset *= _scrollSpeed*Time.deltaTime;
            ScrollRuller(offset);
        }

        void ScrollRuller(float offset)
        {
            DistanceScale.Move(offset);
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (_bindings.Workspace.IsDraggingPressed)
            {
                _isDraggingRuller = true;
                _rullerDragPointerPosition = eventData.position;
                return;
            }

            // A left press jumps the thumb to the pointer and begins a thumb drag, unless a
            // keyframe is being dragged.
            if (!IsDraggingKeyframe && eventData.button == PointerEventData.InputButton.Left)
            {
                _bindings.Selection.ClearSelection();
                UpdateThumbToMouse();
                _isDraggingThumb = true;
            }
        }
        private void UpdateThumbToMouse()
        {
            UpdateThumbPosition(RectTransform.GetLocalMousePosition());
        }
        private void UpdateThumbPosition()
        {
            // Uses the thumb control's own origin in ruller space, for when the thumb itself is
            // dragged.
            UpdateThumbPosition(_positionThumb.RectTransform.TransformZeroPoint(RectTransform));
        }

        private void UpdateThumbPosition(Vector2 position)
        {
            // Inverse of RefreshThumbPosition: x 300 with ruller -110 gives 300 / 2.5 - 110 = 10.
            ThumbPosition = position.x / (ItemUnitsWidth * 0.025f) + _rullerPosition;
        }

        /// <summary>
        /// Resets both ruller and thumb; the direct refresh covers a ruller already at the start
        /// position.
        /// </summary>
        public void Refresh()
        {
            RullerPosition = StartRullerPosition;
            ThumbPosition = 0;
            RefreshScrollRect();
        }

        public void ScrollToDefault()
        {
            RullerPosition = StartRullerPosition;
            RefreshScrollRect();
        }
    }
}
