// Stand-in for the Unity engine: UnityEngine.RectTransform. The rect comes from the anchors, sizeDelta and
// pivot within the parent's rect; the local position is the anchor reference point plus anchoredPosition.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Stores anchors, anchoredPosition, sizeDelta and pivot, and works out rect and localPosition
    /// from them and the parent's rect on every read. Changing the anchors, size or pivot tells
    /// this object and its children through OnRectTransformDimensionsChange, but only when the
    /// resulting rect really differs.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _anchoredPosition;
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        private Rect ParentRect => parent is RectTransform rectParent ? rectParent.rect : new Rect(0f, 0f, 0f, 0f);

        private Vector2 AnchorReferencePoint
        {
            get
            {
                Rect parentRect = ParentRect;
                Vector2 anchor = _anchorMin + Vector2.Scale(_anchorMax - _anchorMin, _pivot);
                return parentRect.min + Vector2.Scale(parentRect.size, anchor);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Vector2.Scale(ParentRect.size, _anchorMax - _anchorMin) + _sizeDelta;
                return new Rect(-Vector2.Scale(_pivot, size), size);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 xy = AnchorReferencePoint + _anchoredPosition;
                return new Vector3(xy.x, xy.y, StoredLocalPosition.z);
            }
            set
            {
                _anchoredPosition = (Vector2)value - AnchorReferencePoint;
                StoredLocalPosition = new Vector3(0f, 0f, value.z);
                hasChanged = true;
            }
        }

        public Vector2 anchorMin
        {
            get => _anchorMin;
            set => Change(() => _anchorMin = value);
        }

        public Vector2 anchorMax
        {
            get => _anchorMax;
            set => Change(() => _anchorMax = value);
        }

        public Vector2 anchoredPosition
        {
            get => _anchoredPosition;
            set
            {
                _anchoredPosition = value;
                hasChanged = true;
            }
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => Change(() => _sizeDelta = value);
        }

        public Vector2 pivot
        {
            get => _pivot;
            set => Change(() => _pivot = value);
        }

        // Applies a change and tells the components of this object and its children when the rect changed.
        private void Change(Action change)
        {
            Rect before = rect;
            change();
            hasChanged = true;
            if (rect != before)
            {
                NotifyDimensionsChanged();
            }
        }

        internal void NotifyDimensionsChanged()
        {
            CallOnSelfAndChildren("OnRectTransformDimensionsChange");
        }

        /// <summary>
        /// An array shorter than four elements throws an index exception in this stub, whereas
        /// Unity logs an error and returns without writing.
        /// </summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            Matrix4x4 matrix = localToWorldMatrix;
            for (int i = 0; i < 4; i++)
            {
                fourCornersArray[i] = matrix.MultiplyPoint3x4(fourCornersArray[i]);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 delta = _sizeDelta;
            delta[i] = size - ParentRect.size[i] * (_anchorMax[i] - _anchorMin[i]);
            sizeDelta = delta;
        }

        internal override void CopyLocalStateTo(Transform target)
        {
            base.CopyLocalStateTo(target);
            if (target is RectTransform rectTarget)
            {
                rectTarget._anchorMin = _anchorMin;
                rectTarget._anchorMax = _anchorMax;
                rectTarget._anchoredPosition = _anchoredPosition;
                rectTarget._sizeDelta = _sizeDelta;
                rectTarget._pivot = _pivot;
            }
        }

        internal override void MoveStateTo(Transform target)
        {
            base.MoveStateTo(target);
            if (target is RectTransform rectTarget)
            {
                rectTarget._anchorMin = _anchorMin;
                rectTarget._anchorMax = _anchorMax;
                rectTarget._anchoredPosition = _anchoredPosition;
                rectTarget._sizeDelta = _sizeDelta;
                rectTarget._pivot = _pivot;
            }
        }
    }
}
