/*
 * Walks a rect transform's parent chain from its own object upward, keeping each Canvas found so
 * the last, topmost one wins; null if none is found.
 */
using UnityEngine;

namespace Assets.Telriren.UnityUtils.UI
{
    public static class RteAnchorTools
    {
        // The outermost canvas that holds the rect transform.
        public static Canvas GetCanvas(RectTransform rectTransform)
        {
            Canvas result = null;
            for (Transform parent = rectTransform; parent != null; parent = parent.parent)
            {
                var canvas = parent.GetComponent<Canvas>();
                if (canvas != null)
                {
                    result = canvas;
                }
            }

            return result;
        }
    }
}
