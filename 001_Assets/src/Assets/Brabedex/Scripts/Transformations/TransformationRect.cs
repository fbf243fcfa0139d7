/*
 * Resizes a RectTransform by its handles (TransformationPoints). A handle's direction says which
 * sides move: (1, 0) the right side, (-1, 1) the left and top sides; the opposite sides stay in
 * place. The new size is kept between MinSize and MaxSize; without a MinSize, a side dragged past
 * the opposite one flips the object (its size turns negative, as a negative scale).
 */
using System;
using System.Collections.Generic;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Transformations
{
    public class TransformationRect : RectTransformBehaviour
    {
        /// <summary>
        /// Handles are created once; Initialize creates them only while this list is empty, so
        /// calling it again reuses them.
        /// </summary>
        private readonly List<TransformationPoint> _points = new List<TransformationPoint>();
        private GameObject _pointsContainer;
        /// <summary>
        /// Saved at the start of a drag so every move is measured in the object's frame as it was
        /// then; the object's own changes during the drag don't shift that frame.
        /// </summary>
        private Matrix4x4 _initialWorldToLocal;
        private Vector2 _initialSize;
        private Vector3 _initialScale;
        /// <summary>
        /// The press point in the saved frame; each Transformation call measures its delta from
        /// this point.
        /// </summary>
        private Vector3 _initialLocalPoint;

        public RectTransform TransformingObject { get; private set; }
        public Vector3 InitialObjectPosition { get; private set; }
        /// <summary>
        /// A null MinSize or MaxSize leaves that bound open (float.MinValue or float.MaxValue).
        /// </summary>
        public Vector2? MinSize { get; set; }
        public Vector2? MaxSize { get; set; }
        public bool IsTransforming { get; private set; }

        public event Action<TransformationRect> TransformStart;
        public event Action<TransformationRect> TransformEvent;
        public event Action<TransformationRect> TransformEnd;

        public void Initialize(RectTransform transformingObject, GameObject pointsContainer)
        {
            TransformingObject = transformingObject;
            _pointsContainer = pointsContainer;
            if (_points.Count == 0)
            {
                CreateTransformationPoints();
            }
            UpdatePointsPositions();
        }

        public void SetTransformingObject(RectTransform transformingObject)
        {
            TransformingObject = transformingObject;
            UpdatePointsPositions();
        }

        public void Update()
        {
            // While a drag runs, Transformation places the handles instead.
            if (TransformingObject != null && !IsTransforming)
            {
                UpdatePointsPositions();
            }
        }

        /// <summary>
        /// Empty here; a subclass overrides it to add its handles, which
        /// AddTransformationPointFromChild can do.
        /// </summary>
        protected virtual void CreateTransformationPoints()
        {
        }

        protected TransformationPoint AddTransformationPointFromChild(string childName, Vector2 direction)
        {
            // Looks up the handle by name in the points container; a missing child yields null and
            // adds no handle.
            Transform child = _pointsContainer.transform.FindDeepChild(childName, true);
            if (child == null)
            {
                return null;
            }
            var point = child.gameObject.ForceComponent<TransformationPoint>();
            point.Initialize(this, direction);
            _points.Add(point);
            return point;
        }

        /// <summary>
        /// Must come before Transformation: it records the position, size, scale and world-to-local
        /// matrix that every later call measures from.
        /// </summary>
        public void StartTransformation(Vector2 screenPoint)
        {
            IsTransforming = true;
            InitialObjectPosition = TransformingObject.localPosition;
            _initialSize = TransformingObject.rect.size;
            _initialScale = TransformingObject.localScale;
            _initialWorldToLocal = TransformingObject.worldToLocalMatrix;
            _initialLocalPoint = ToInitialLocal(screenPoint);
            OnTransformationStart();
            TransformStart?.Invoke(this);
        }

        // A held symmetrical resize key keeps the centre in place; a held proportional resize key
        // keeps the proportions of the initial size.
        public void Transformation(TransformationPoint point, Vector2 screenPoint)
        {
            bool isSymmetrical = ControlsConstants.SymmetricalResizeKeys.IsAnyKey();
            bool isProportional = ControlsConstants.ProportionalResizeKeys.IsAnyKey();
            // The delta is the total pointer move since the press, not since the last call, so
            // each call recomputes the size from the initial state.
            Vector2 delta = ToInitialLocal(screenPoint) - _initialLocalPoint;
            Vector2 direction = point.Direction;
            Vector2 size = _initialSize;
            for (int axis = 0; axis < 2; axis++)
            {
                if (direction[axis] != 0)
                {
                    // Example: initial width 100, pointer moved 10 left, direction x -1: change =
                    // -10 * -1 = 10, width 110; with the symmetrical key held, change is 20 and
                    // width 120, as both sides move.
                    float change = delta[axis] * Mathf.Sign(direction[axis]) * (isSymmetrical ? 2 : 1);
                    size[axis] = Mathf.Clamp(_initialSize[axis] + change, MinSize?[axis] ?? float.MinValue, MaxSize?[axis] ?? float.MaxValue);
                }
            }
            if (isProportional)
            {
                // The largest ratio among the dragged axes with a non-zero initial size is applied
                // to both axes, e.g. 100x50 dragged to width 150 gives factor 1.5 and 150x75.
                // Because factor starts at 0, a negative ratio, or no such axis, gives a zero
                // size.
                float factor = 0;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (direction[axis] != 0 && _initialSize[axis] != 0)
                    {
                        factor = Mathf.Max(factor, size[axis] / _initialSize[axis]);
                    }
                }
                size = _initialSize * factor;
            }
            Vector2 sizeChange = size - _initialSize;
            Vector2 pivot = TransformingObject.pivot;
            var offset = Vector3.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (isSymmetrical || direction[axis] == 0)
                {
                    // (pivot - 0.5) times the size change keeps the centre still, e.g. with pivot
                    // 0.5 the offset is 0; this holds for symmetrical resizes and axes that are
                    // not dragged.
                    offset[axis] = (pivot[axis] - 0.5f) * sizeChange[axis];
                }
                else if (direction[axis] > 0)
                {
                    // Positive direction: the far side moves and the near side stays, e.g. pivot
                    // 0.5 and width +20 moves the pivot 10 toward the far side.
                    offset[axis] = pivot[axis] * sizeChange[axis];
                }
                else
                {
                    // Negative direction: the near side moves, e.g. pivot 0.5 and width +20 moves
                    // the pivot 10 toward the near side, so the far side stays.
                    offset[axis] = -(1 - pivot[axis]) * sizeChange[axis];
                }
            }
            // The offset is in local units, so it is scaled by the initial scale and rotated by
            // the local rotation before being added to the starting local position.
            Vector3 position = InitialObjectPosition + TransformingObject.localRotation * Vector3.Scale(_initialScale, offset);
            SetSizeAndPosition(size, position);
            UpdatePointsPositions();
            DispatchTransform();
        }

        public void EndTransformation()
        {
            // The handles are placed on the object's final rect before TransformEnd is raised.
            IsTransforming = false;
            UpdatePointsPositions();
            TransformEnd?.Invoke(this);
        }

        public void DispatchTransform()
        {
            TransformEvent?.Invoke(this);
        }

        protected virtual void SetSizeAndPosition(Vector2 size, Vector3 localPosition)
        {
            // Each axis of the size takes the sign of the initial scale before SetSignedSize, so
            // an object that started with a negative scale stays flipped the same way.
            TransformingObject.SetSignedSize(Vector2.Scale(size, new Vector2(Mathf.Sign(_initialScale.x), Mathf.Sign(_initialScale.y))));
            TransformingObject.localPosition = localPosition;
        }

        protected virtual void OnTransformationStart()
        {
        }

        protected virtual void UpdatePointsPositions()
        {
            if (TransformingObject == null)
            {
                return;
            }
            Rect rect = TransformingObject.rect;
            foreach (var point in _points)
            {
                // (Direction + 1) / 2 maps -1, 0 and 1 to 0, 0.5 and 1 of the rect, e.g. (1, -1)
                // gives the bottom-right corner.
                var corner = new Vector2(
                    rect.xMin + (point.Direction.x + 1) / 2 * rect.width,
                    rect.yMin + (point.Direction.y + 1) / 2 * rect.height);
                point.transform.position = TransformingObject.TransformPoint(corner);
            }
        }

        private Vector3 ToInitialLocal(Vector2 screenPoint)
        {
            Vector3 world;
            // The screen point is projected onto the object's plane with a null camera, as Unity
            // uses for a screen-space overlay canvas.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(TransformingObject, screenPoint, null, out world);
            // Uses the matrix saved at the start, so all points of one drag share a fixed frame.
            return _initialWorldToLocal.MultiplyPoint3x4(world);
        }
    }
}
