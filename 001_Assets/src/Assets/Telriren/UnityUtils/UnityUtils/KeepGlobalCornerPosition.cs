using System;
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UnityUtils
{
    // Keeps the top left corner of the rect where it stood in the world.
    public struct KeepGlobalCornerPosition : IDisposable
    {
        private static readonly Vector2 TopLeft = new Vector2(0, 1);

        private readonly KeepGlobalAnchorPosition _keepPosition;

        public KeepGlobalCornerPosition(RectTransform rectTransform)
        {
            _keepPosition = new KeepGlobalAnchorPosition(rectTransform, TopLeft);
        }

        public void Dispose()
        {
            _keepPosition.Dispose();
        }
    }
}
