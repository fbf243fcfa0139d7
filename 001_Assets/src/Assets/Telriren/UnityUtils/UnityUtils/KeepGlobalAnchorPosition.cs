using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    // Moves the rect when disposed so that the point at the normalized position in it
    // (0,0 bottom left, 1,1 top right) stands where it stood in the world before.
    public struct KeepGlobalAnchorPosition : IDisposable
    {
        private readonly RectTransform _rectTransform;
        private readonly Vector2 _anchor;
        private readonly Vector3 _worldPoint;

        public KeepGlobalAnchorPosition(RectTransform rectTransform, Vector2 anchor)
        {
            _rectTransform = rectTransform;
            _anchor = anchor;
            _worldPoint = GetWorldPoint(rectTransform, anchor);
        }

        public void Dispose()
        {
            _rectTransform.position += _worldPoint - GetWorldPoint(_rectTransform, _anchor);
        }

        private static Vector3 GetWorldPoint(RectTransform rectTransform, Vector2 anchor)
        {
            var rect = rectTransform.rect;
            return rectTransform.TransformPoint(rect.min + Vector2.Scale(rect.size, anchor));
        }
    }
}
