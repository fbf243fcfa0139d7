/*
 * Moves its own RectTransform with the mouse while IsDragging is true. Setting IsDragging to true
 * records the starting local position and mouse position. Each Update then places the target at
 * that start plus the mouse's total movement and raises DragEvent, even on frames where the mouse
 * is still. Subclasses hook the start and end of a drag through OnStartDrag and OnEndDrag.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.Scrolling
{
    public class MouseDragger : RectTransformBehaviour
    {
        private RectTransform _target;
        private Vector3 _initialPosition;
        private Vector3 _initialMousePosition;
        public event Action DragEvent;

        private bool _isDragging;

        public bool IsDragging
        {
            get => _isDragging;
            set
            {
                // Only a real change starts or ends a drag, so repeated writes of the same value
                // do nothing.
                if (_isDragging != value)
                {
                    _isDragging = value;
                    if (value)
                    {
                        StartDrag();
                    }
                    else
                    {
                        OnEndDrag();
                    }
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _target = GetComponent<RectTransform>();
        }

        private void StartDrag()
        {
            _initialPosition = _target.localPosition;
            _initialMousePosition = Input.mousePosition;
            OnStartDrag();
        }

        protected virtual void OnStartDrag()
        {
        }

        protected virtual void OnEndDrag()
        {
        }

        public void Update()
        {
            if (IsDragging)
            {
                // Both positions are converted with CanvasUtil.ScreenToCanvas before subtracting.
                // The delta is measured from the drag start rather than from the last frame, so
                // small per-frame errors do not add up.
                var mouseDeltaScreen = CanvasUtil.ScreenToCanvas(Input.mousePosition) -
                                       CanvasUtil.ScreenToCanvas(_initialMousePosition);
                // InverseTransformVector turns the delta into the target's local axes before it is
                // added to localPosition.
                var deltaLocal = _target.InverseTransformVector(mouseDeltaScreen);
                _target.localPosition = _initialPosition + deltaLocal;
                DragEvent.Dispatch();
            }
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
        }
    }
}
