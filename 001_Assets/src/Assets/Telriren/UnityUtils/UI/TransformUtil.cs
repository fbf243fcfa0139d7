using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI
{
    public static class TransformUtil
    {
        // Sizes the rect transform to the largest size of the given proportions that fits its parent.
        public static void ResizeInParent(RectTransform rectTransform, Vector2 size)
        {
            Vector2 parentSize = ((RectTransform) rectTransform.parent).rect.size;
            float scale = Mathf.Min(parentSize.x / size.x, parentSize.y / size.y);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x * scale);
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y * scale);
        }
    }
}
