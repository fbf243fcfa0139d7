// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect.
// Moves its content inside the viewport by drag and scroll, clamped to the content's edges; after a
// drag the content glides on with the drag's velocity, slowing down. With movementType Elastic (the
// default) a drag moves the content past its edges too, and content past them while no drag holds it
// springs back within about elasticity seconds; with Unrestricted it is never held to its edges.
// After a frame in which the content moved or changed size, LateUpdate raises onValueChanged with the
// normalized position and updates the vertical scrollbar. Screen points are taken as world points (an overlay canvas).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's ScrollRect, which moves the content by its anchoredPosition, this moves its
    /// localPosition, and there is no horizontal scrollbar.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum ScrollbarVisibility
        {
            Permanent,
            AutoHide,
            AutoHideAndExpandViewport
        }

        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        // The share of the velocity left after one second of gliding.
        private const float DecelerationRate = 0.135f;

        private RectTransform _content;
        private RectTransform _viewport;
        private Scrollbar _verticalScrollbar;
        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        [NonSerialized]
        private bool _dragging;
        [NonSerialized]
        private Vector2 _velocity;
        [NonSerialized]
        private Vector2 _pointerStartLocal;
        [NonSerialized]
        private Vector2 _contentStartPosition;
        [NonSerialized]
        private Vector3 _previousPosition;
        [NonSerialized]
        private Vector2 _previousContentSize;
        [NonSerialized]
        private Vector2 _previousViewSize;
        [NonSerialized]
        private readonly Vector3[] _corners = new Vector3[4];

        protected ScrollRect()
        {
        }

        public RectTransform content
        {
            get { return _content; }
            set { _content = value; }
        }

        public RectTransform viewport
        {
            get { return _viewport; }
            set { _viewport = value; }
        }

        public bool horizontal { get; set; } = true;

        public bool vertical { get; set; } = true;

        public float scrollSensitivity { get; set; } = 1f;

        public MovementType movementType { get; set; } = MovementType.Elastic;

        public float elasticity { get; set; } = 0.1f;

        public ScrollbarVisibility verticalScrollbarVisibility { get; set; }

        public virtual void StopMovement()
        {
            _velocity = Vector2.zero;
        }

        public Scrollbar verticalScrollbar
        {
            get { return _verticalScrollbar; }
            set
            {
                if (_verticalScrollbar != null)
                {
                    _verticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
                }
                _verticalScrollbar = value;
                if (_verticalScrollbar != null && IsActive())
                {
                    _verticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
                }
            }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        protected RectTransform viewRect
        {
            get { return _viewport != null ? _viewport : (RectTransform)transform; }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private void SetVerticalNormalizedPosition(float value)
        {
            SetNormalizedPosition(value, 1);
        }

        // The content's rect in the viewport's local space.
        private Rect GetContentBounds()
        {
            _content.GetWorldCorners(_corners);
            RectTransform view = viewRect;
            Vector3 min = view.InverseTransformPoint(_corners[0]);
            Vector3 max = min;
            for (int i = 1; i < 4; i++)
            {
                Vector3 corner = view.InverseTransformPoint(_corners[i]);
                min = Vector3.Min(min, corner);
                max = Vector3.Max(max, corner);
            }
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        // 0 when the content's low edge is at the viewport's low edge, 1 when its high edge is at the high edge.
        private float GetNormalizedPosition(int axis)
        {
            if (_content == null)
            {
                return 0f;
            }
            Rect contentBounds = GetContentBounds();
            Rect viewBounds = viewRect.rect;
            float hidden = contentBounds.size[axis] - viewBounds.size[axis];
            if (hidden <= 0f)
            {
                return viewBounds.min[axis] > contentBounds.min[axis] ? 1f : 0f;
            }
            return (viewBounds.min[axis] - contentBounds.min[axis]) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (_content == null)
            {
                return;
            }
            Rect contentBounds = GetContentBounds();
            Rect viewBounds = viewRect.rect;
            float hidden = contentBounds.size[axis] - viewBounds.size[axis];
            float targetMin = viewBounds.min[axis] - value * hidden;
            Vector3 position = _content.localPosition;
            position[axis] += targetMin - contentBounds.min[axis];
            // Unity also zeroes the velocity on this axis when setting the position moves the
            // content, so a glide stops; here a glide carries on after the position is set.
            _content.localPosition = position;
        }

        // How far the content must move, along the enabled axes, so that it covers the viewport
        // (or, when smaller, sits at the viewport's top left).
        private Vector2 GetClampOffset(Vector2 move)
        {
            // Unity places content smaller than the viewport by the content's pivot; here it goes
            // to the top left whatever the pivot.
            Rect contentBounds = GetContentBounds();
            contentBounds.position += move;
            Rect viewBounds = viewRect.rect;
            var offset = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (contentBounds.size[axis] <= viewBounds.size[axis])
                {
                    offset[axis] = axis == 0
                        ? viewBounds.xMin - contentBounds.xMin
                        : viewBounds.yMax - contentBounds.yMax;
                }
                else if (contentBounds.min[axis] > viewBounds.min[axis])
                {
                    offset[axis] = viewBounds.min[axis] - contentBounds.min[axis];
                }
                else if (contentBounds.max[axis] < viewBounds.max[axis])
                {
                    offset[axis] = viewBounds.max[axis] - contentBounds.max[axis];
                }
            }
            return offset;
        }

        private void MoveContent(Vector2 move, bool pastEdges = false)
        {
            if (!horizontal)
            {
                move.x = 0f;
            }
            if (!vertical)
            {
                move.y = 0f;
            }
            Vector2 clamped = pastEdges || movementType == MovementType.Unrestricted ? move : move + GetClampOffset(move);
            if (!horizontal)
            {
                clamped.x = 0f;
            }
            if (!vertical)
            {
                clamped.y = 0f;
            }
            _content.localPosition += (Vector3)clamped;
        }

        private Vector2 ScreenToViewLocal(Vector2 screenPosition)
        {
            return viewRect.InverseTransformPoint(screenPosition);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || _content == null)
            {
                return;
            }
            _velocity = Vector2.zero;
            _pointerStartLocal = ScreenToViewLocal(eventData.position);
            _contentStartPosition = _content.localPosition;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
            {
                return;
            }
            Vector2 target = _contentStartPosition + (ScreenToViewLocal(eventData.position) - _pointerStartLocal);
            // Unity's Elastic drag damps the overshoot with a rubber-band curve, so content past
            // an edge follows the pointer less and less; here it follows the pointer one to one.
            MoveContent(target - (Vector2)_content.localPosition, movementType == MovementType.Elastic);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            _dragging = false;
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || _content == null)
            {
                return;
            }
            // Wheel up shows what lies above: the content moves down.
            var delta = new Vector2(data.scrollDelta.x, -data.scrollDelta.y);
            if (vertical && !horizontal && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                delta = new Vector2(0f, delta.x);
            }
            else if (horizontal && !vertical && Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
            {
                delta = new Vector2(delta.y, 0f);
            }
            // Unity clamps a scroll step only for Clamped, letting Elastic content overshoot and
            // spring back; here an Elastic scroll step is clamped at once too.
            MoveContent(delta * scrollSensitivity);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_verticalScrollbar != null)
            {
                _verticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
            }
            RememberState();
        }

        protected override void OnDisable()
        {
            if (_verticalScrollbar != null)
            {
                _verticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            }
            _dragging = false;
            _velocity = Vector2.zero;
            base.OnDisable();
        }

        private void RememberState()
        {
            if (_content == null)
            {
                return;
            }
            _previousPosition = _content.localPosition;
            _previousContentSize = _content.rect.size;
            _previousViewSize = viewRect.rect.size;
        }

        protected virtual void LateUpdate()
        {
            if (_content == null)
            {
                return;
            }
            UpdateVelocity(Time.unscaledDeltaTime);
            if (_content.localPosition == _previousPosition && _content.rect.size == _previousContentSize
                && viewRect.rect.size == _previousViewSize)
            {
                return;
            }
            RememberState();
            UpdateVerticalScrollbar();
            _onValueChanged.Invoke(normalizedPosition);
        }

        // While dragging, the velocity follows the content's movement; afterwards the content glides
        // on with it, slowing down, and stops on an axis where it reaches an edge.
        private void UpdateVelocity(float deltaTime)
        {
            if (deltaTime <= 0f)
            {
                return;
            }
            Vector2 position = _content.localPosition;
            if (_dragging)
            {
                Vector2 frameVelocity = (position - (Vector2)_previousPosition) / deltaTime;
                _velocity = Vector2.Lerp(_velocity, frameVelocity, deltaTime * 10f);
                return;
            }
            if (movementType == MovementType.Elastic && SpringBack(deltaTime))
            {
                return;
            }
            if (_velocity == Vector2.zero)
            {
                return;
            }
            _velocity *= Mathf.Pow(DecelerationRate, deltaTime);
            // Unity zeroes each axis on its own once that axis's speed falls under 1; here both
            // stop only when the whole velocity's length does.
            if (_velocity.magnitude < 1f)
            {
                _velocity = Vector2.zero;
                return;
            }
            Vector2 move = _velocity * deltaTime;
            MoveContent(move);
            Vector2 moved = (Vector2)_content.localPosition - position;
            for (int axis = 0; axis < 2; axis++)
            {
                if (Mathf.Abs(moved[axis] - move[axis]) > 0.001f)
                {
                    _velocity[axis] = 0f;
                }
            }
        }

        // Content past its edges moves back, the overshoot falling to a hundredth in elasticity seconds.
        private bool SpringBack(float deltaTime)
        {
            Vector2 offset = GetClampOffset(Vector2.zero);
            if (!horizontal)
            {
                offset.x = 0f;
            }
            if (!vertical)
            {
                offset.y = 0f;
            }
            if (offset == Vector2.zero)
            {
                return false;
            }
            _velocity = Vector2.zero;
            // Unity springs back with Mathf.SmoothDamp, using elasticity as its smooth time,
            // rather than with this geometric decay.
            float left = elasticity > 0f ? Mathf.Pow(0.01f, deltaTime / elasticity) : 0f;
            if (offset.magnitude * left < 0.1f)
            {
                left = 0f;
            }
            _content.localPosition += (Vector3)(offset * (1f - left));
            return true;
        }

        private void UpdateVerticalScrollbar()
        {
            if (_verticalScrollbar == null)
            {
                return;
            }
            // AutoHideAndExpandViewport acts as AutoHide here, while Unity also widens the
            // viewport over a hidden scrollbar.
            if (verticalScrollbarVisibility != ScrollbarVisibility.Permanent)
            {
                bool needed = GetContentBounds().height > viewRect.rect.height + 0.01f;
                if (_verticalScrollbar.gameObject.activeSelf != needed)
                {
                    _verticalScrollbar.gameObject.SetActive(needed);
                }
            }
            // Unity also sets the scrollbar's size from the share of the content in view; here
            // only its value is set.
            _verticalScrollbar.value = verticalNormalizedPosition;
        }
    }
}
