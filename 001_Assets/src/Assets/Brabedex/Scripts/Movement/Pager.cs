/*
 * Drags a content rect inside a viewport and snaps it to whole pages the size of the viewport,
 * with inertia, a pull back into bounds and wheel paging. During a drag, Drag records the speed of
 * each frame; on release, ChangePage picks the next or previous page when that speed exceeds
 * MinFrameSpeed and the nearest one otherwise, storing the target in PagePosition. Each LateUpdate
 * while not dragging pulls the content back into _dragBounds and steps it toward PagePosition on
 * each enabled axis. Bounds and the page grid's origin are captured by RefreshDragBounds when
 * initializing and stay fixed until it runs again.
 */
using Brabedex.Scripts.Movement.Scrolling;
using Telriren.Utils;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using Axis = Assets.Telriren.UnityUtils.Geometry.Axis;

namespace Assets.Brabedex.Scripts.Movement
{
    public class Pager : WheelSupportDragAndDropper, IScrollHandler
    {
        /// <summary>
        /// OnScroll lets a wheel event change page after 0.2 s without wheel input, or 0.3 s after
        /// the last wheel page change.
        /// </summary>
        private const float ScrollPageChangeTimeout = 0.3f;
        private const float ScrollTimeout = 0.2f;

        private const float WheelOffsetMult = 1f;
        private const float WheelSpeedMult = 5f;
        private const float WheelOffBoundsMult = 100f;
        private const float WheelMaxOffsetFactor = 5f;

        /// <summary>
        /// FixOffset raises an overshoot to this power: 16 units become 16^0.65 ≈ 6.1.
        /// </summary>
        public float OffsetPowerCoefficient = 0.65f;
        public float ReturnToBoundsForce = 10;
        public float MoveToPageForce = 10;
        public float MinFrameSpeed = 100;
        public float TouchSpeedMult = 0.3f;
        public float MinSpeed = 3f;

        /// <summary>
        /// MoveDelta is the tolerance for counting a position as reached; PageDelta is how near a
        /// page line the content must sit for a forced move to go one page further.
        /// </summary>
        private const float MoveDelta = 0.05f;
        private const float PageDelta = 3;

        [SerializeField] private RectTransform _content;

        /// <summary>
        /// Units per second from the last dragged frame; it decides on release whether to flip a
        /// page.
        /// </summary>
        private Vector2 _lastFrameSpeed;
        /// <summary>
        /// Per axis, the distance to the target page when the move began; ProcessMoveToPage scales
        /// the inertia speed by how much of it is left.
        /// </summary>
        private Vector2 _fullSpeedDistance;

        /// <summary>
        /// Range of localPosition the content may take while snapping.
        /// </summary>
        private Rect _dragBounds;

        /// <summary>
        /// PagePosition is the target snapping moves toward; InitialPagePosition is the origin of
        /// the page grid.
        /// </summary>
        protected Vector2 PagePosition;
        protected Vector2 InitialPagePosition;

        private Vector2 _wheelOffset;
        private float _lastScrollTime;
        private Vector2 _lastScrollDirection;
        private float _wheelPageChangeTime;

        protected override RectTransform DraggingTransform
        {
            get { return _content; }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            RefreshDragBounds();
        }

        /// <summary>
        /// Empty body: offsets passed here do not move the content; wheel paging happens in
        /// OnScroll.
        /// </summary>
        public override void ScrollByWheel(Vector2 offset)
        {
        }

        /// <summary>
        /// With no content transform the page origin falls back to zero.
        /// </summary>
        public virtual void RefreshDragBounds()
        {
            _dragBounds = GetDragBounds();
            InitialPagePosition = DraggingTransform?.localPosition ?? Vector2.zero;
            PagePosition = InitialPagePosition;
            WheelSupport.WheelOffset = _dragBounds.size * WheelOffsetMult;
        }

        /// <summary>
        /// Example: viewport −50..50 and content −50..250 in viewport space at localPosition 0 give
        /// max = −50 + 50 = 0 and min = 50 − 250 = −200, so the content can slide 200 left until
        /// its right edge meets the viewport's. Content smaller than the viewport leaves min above
        /// max.
        /// </summary>
        protected virtual Rect GetDragBounds()
        {
            if (DraggingTransform == null)
            {
                return new Rect();
            }
            var containerBounds = DraggingTransform.GetBoundsIn(RectTransform);
            var draggingBounds = new Rect();
            draggingBounds.max = RectTransform.rect.min - containerBounds.min + (Vector2) DraggingTransform.localPosition;
            draggingBounds.min = RectTransform.rect.max - containerBounds.max + (Vector2) DraggingTransform.localPosition;
            return draggingBounds;
        }

        protected void LateUpdate()
        {
            UpdatePager();
        }

        /// <summary>
        /// While a drag is running nothing here moves the content; the bounds pull is skipped while
        /// WheelSupport reports a scrolling pause.
        /// </summary>
        protected virtual void UpdatePager()
        {
            if (!IsDragging)
            {
                WheelSupport.UpdateWheel();
                if (!WheelSupport.IsScrollingPause)
                {
                    FixBounds();
                }
                if (Horizontal)
                {
                    ProcessMoveToPage(Axis.X);
                }
                if (Vertical)
                {
                    ProcessMoveToPage(Axis.Y);
                }
            }
        }

        /// <summary>
        /// Clears only the inertia part; PagePosition stays, so the offset-based pull still moves
        /// the content toward it.
        /// </summary>
        public void Stop()
        {
            _lastFrameSpeed = Vector2.zero;
            _fullSpeedDistance = Vector2.zero;
        }

        protected override void OnEndDrag()
        {
            base.OnEndDrag();
            TryChangePage();
        }

        private void TryChangePage()
        {
            if (Horizontal)
            {
                ChangePage(Axis.X);
            }
            if (Vertical)
            {
                ChangePage(Axis.Y);
            }
        }

        /// <summary>
        /// With MinFrameSpeed 100, a release at 300 units/s flips a page in that speed's direction,
        /// while 50 units/s snaps to the nearest page and clears the inertia.
        /// </summary>
        private void ChangePage(Axis axis)
        {
            if (_lastFrameSpeed.Get(axis).Abs() > MinFrameSpeed)
            {
                MoveToNextPage(axis, _lastFrameSpeed);
            }
            else
            {
                MoveToNearestPage(axis);
            }
        }

        /// <summary>
        /// The target and its starting distance are only stored when it differs from the current
        /// target by more than MoveDelta.
        /// </summary>
        private void MoveToNextPage(Axis axis, Vector2 speed, bool force = false)
        {
            var nextPosition = speed.Get(axis).Sign() > 0 ? GetNextPosition(axis, force) : GetPreviousPosition(axis, force);
            if (!PagePosition.Get(axis).FuzzyEquals(nextPosition, MoveDelta))
            {
                PagePosition = PagePosition.Set(nextPosition, axis);
                _fullSpeedDistance = _fullSpeedDistance.Set(DistanceToPage(axis), axis);
            }
        }

        private float DistanceToPage(Axis axis)
        {
            return PagePosition.DistanceTo((Vector2) DraggingTransform.localPosition, axis);
        }

        private void MoveToNearestPage(Axis axis)
        {
            SetToNearestPage(axis);
            _lastFrameSpeed = _lastFrameSpeed.Set(0, axis);
            _fullSpeedDistance = _fullSpeedDistance.Set(0, axis);
        }

        /// <summary>
        /// On a tie the previous page wins.
        /// </summary>
        protected void SetToNearestPage(Axis axis)
        {
            var nextPosition = GetNextPosition(axis);
            var previousPosition = GetPreviousPosition(axis);
            if ((nextPosition - DraggingTransform.localPosition.Get(axis)).Abs() < (previousPosition - DraggingTransform.localPosition.Get(axis)).Abs())
            {
                PagePosition = PagePosition.Set(nextPosition, axis);
            } 
            else
            {
                PagePosition = PagePosition.Set(previousPosition, axis);
            }
        }

        /// <summary>
        /// Rounds down on a page grid anchored at InitialPagePosition with the viewport size as
        /// step: width 100 at −130 gives −200. With force, content already within PageDelta of that
        /// line, e.g. at −199, goes a page further to −300. The result is clamped into _dragBounds.
        /// </summary>
        private float GetPreviousPosition(Axis axis, bool force = false)
        {
            var floor = Maths.Floor(DraggingTransform.localPosition.Get(axis), InitialPagePosition.Get(axis), RectTransform.rect.GetSize(axis));
            if (force && floor.FuzzyEquals(DraggingTransform.localPosition.Get(axis), PageDelta))
            {
                floor -= RectTransform.rect.GetSize(axis);
            }
            floor = _dragBounds.Clamp(floor, axis);
            return floor;
        }

        /// <summary>
        /// Same as GetPreviousPosition rounding up: −130 gives −100, and with force, −101 gives 0
        /// before clamping.
        /// </summary>
        private float GetNextPosition(Axis axis, bool force = false)
        {
            var ceil = Maths.Ceil(DraggingTransform.localPosition.Get(axis), InitialPagePosition.Get(axis), RectTransform.rect.GetSize(axis));
            if (force && ceil.FuzzyEquals(DraggingTransform.localPosition.Get(axis), PageDelta))
            {
                ceil += RectTransform.rect.GetSize(axis);
            }
            ceil = _dragBounds.Clamp(ceil, axis);
            return ceil;
        }

        /// <summary>
        /// Two steps can run in the same frame. The first moves by offset × MoveToPageForce per
        /// second, e.g. 50 × 10 = 500 units/s; the second adds inertia that fades linearly as the
        /// page nears.
        /// </summary>
        private void ProcessMoveToPage(Axis axis)
        {
            if (DraggingTransform.localPosition.Get(axis).FuzzyEquals(PagePosition.Get(axis), MoveDelta))
            {
                return;
            }
            var offset = PagePosition.Get(axis) - DraggingTransform.localPosition.Get(axis);
            if (!offset.FuzzyEqualsZero(MoveDelta))
            {
                SmoothMoveByOffset(offset, MoveToPageForce, axis);
            }
            if (!_fullSpeedDistance.Get(axis).FuzzyEqualsZero(MoveDelta))
            {
                // Example: release speed 600, 150 left of 300, TouchSpeedMult 0.3 give 600 × 150 ×
                // 0.3 / 300 = 90 units/s.
                var speed = _lastFrameSpeed.Get(axis) * DistanceToPage(axis) * TouchSpeedMult / _fullSpeedDistance.Get(axis);
                StepToPagePosition(speed, axis);
            }
        }

        /// <summary>
        /// The speed's sign is dropped and it is raised to at least MinSpeed, so motion does not
        /// stall; the step always heads for PagePosition, whatever the caller's offset.
        /// </summary>
        private void StepToPagePosition(float speed, Axis axis)
        {
            speed = System.Math.Max(speed.Abs(), MinSpeed);
            var stepTo = DraggingTransform.localPosition.Get(axis).StepTo(PagePosition.Get(axis), speed.Abs() * Time.deltaTime);
            SetTargetPosition(DraggingTransform.localPosition.Set(stepTo, axis));
        }

        /// <summary>
        /// Being 40 units out on x with ReturnToBoundsForce 10 gives a 400 units/s step, which goes
        /// toward PagePosition, kept inside the bounds by the page clamps.
        /// </summary>
        private void FixBounds()
        {
            Vector2 offset;
            GetInBoundsPosition(DraggingTransform.localPosition, out offset);
            if (!offset.FuzzyEqualsZero(MoveDelta))
            {
                SmoothMoveByOffset(-offset.Get(Axis.X), ReturnToBoundsForce, Axis.X);
                SmoothMoveByOffset(-offset.Get(Axis.Y), ReturnToBoundsForce, Axis.Y);
            }
        }

        private void SmoothMoveByOffset(float offset, float force, Axis axis)
        {
            StepToPagePosition(offset * force, axis);
        }

        /// <summary>
        /// Moving 5 units in a 0.016 s frame records 312.5 units/s.
        /// </summary>
        protected override void Drag(Vector2 mousePosition)
        {
            var oldPosition = DraggingTransform.localPosition;
            base.Drag(mousePosition);
            _lastFrameSpeed = (DraggingTransform.localPosition - oldPosition) / Time.deltaTime;
        }

        protected override void SetTargetPosition(Vector2 position)
        {
            base.SetTargetPosition(position);
        }

        /// <summary>
        /// The overshoot is first compressed by FixOffset, then the position steps toward the
        /// clamped one by that compressed amount.
        /// </summary>
        private Vector2 StepToBounds(Vector2 position)
        {
            Vector2 offset;
            var targetPosition = GetInBoundsPosition(position, out offset);
            if (!offset.FuzzyEqualsZero(MoveDelta))
            {
                offset.x = FixOffset(offset.x);
                offset.y = FixOffset(offset.y);
                position = position.StepTo(targetPosition, VectorTools.Abs(offset));
            }
            return position;
        }

        /// <summary>
        /// The offset points from the bounds out to the position and is zero inside them.
        /// </summary>
        private Vector2 GetInBoundsPosition(Vector2 position, out Vector2 offset)
        {
            if (_dragBounds.Contains(position))
            {
                offset = Vector2.zero;
                return position;
            }
            var targetPosition = _dragBounds.Clamp(position);
            offset = position - targetPosition;
            return targetPosition;
        }

        /// <summary>
        /// NaN gives 0; otherwise the sign is kept and the size shrinks by the power curve.
        /// </summary>
        private float FixOffset(float offset)
        {
            if (float.IsNaN(offset))
            {
                return 0;
            }
            return Mathf.Pow(offset.Abs(), OffsetPowerCoefficient) * offset.Sign();
        }

        /// <summary>
        /// The last direction and time are stored even for ignored events, so a steady spin in one
        /// direction with events every 0.05 s flips a page about every 0.3 s.
        /// </summary>
        public void OnScroll(PointerEventData eventData)
        {
            var scrollDelta = eventData.scrollDelta;
            if (Time.time - _lastScrollTime > ScrollTimeout || _lastScrollDirection.Signs() != scrollDelta.Signs() || Time.time - _wheelPageChangeTime > ScrollPageChangeTimeout)
            {
                DoScroll(scrollDelta);
            }
            _lastScrollTime = Time.time;
            _lastScrollDirection = scrollDelta;
        }

        private void DoScroll(Vector2 scrollDelta)
        {
            if (Horizontal)
            {
                ScrollToNextPage(scrollDelta, Axis.X);
            }
            if (Vertical)
            {
                ScrollToNextPage(scrollDelta, Axis.Y);
            }
        }

        /// <summary>
        /// A forced move so a wheel tick leaves a page it already sits on; clearing the starting
        /// distances on both axes turns off inertia, leaving only the offset-based pull.
        /// </summary>
        private void ScrollToNextPage(Vector2 scrollDelta, Axis axis)
        {
            if (scrollDelta.Get(axis) == 0)
            {
                return;
            }
            MoveToNextPage(axis, scrollDelta, true);
            _wheelPageChangeTime = Time.time;
            _fullSpeedDistance = Vector2.zero;
        }
    }
}
