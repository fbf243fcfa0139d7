using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Telriren.UnityUtils.UnityExtensions
{
    public static class ScrollExtensions
    {
        public static Vector2 Value(this ScrollRect scrollRect)
        {
            return scrollRect.normalizedPosition;
        }

        // Moves the view by the delta: the content moves the other way.
        public static void Scroll(this ScrollRect scrollRect, Vector2 delta)
        {
            scrollRect.content.anchoredPosition -= delta;
        }

        public static void Scroll(this ScrollRect scrollRect, float delta, Axis axis)
        {
            scrollRect.Scroll(Vector2.zero.Set(delta, axis));
        }

        // The item property that holds the movement along the axis.
        public static string GetScrollAxisName(this Axis axis, ItemBase item = null)
        {
            return (axis == Axis.X ? ItemProperty.Horizontal : ItemProperty.Vertical).ToString();
        }
    }
}
