/*
 * Reads a RectTransform's rect size. It writes width first, then height, each through
 * SetSizeWithCurrentAnchors, so the anchors stay as they are.
 */
using UnityEngine;

namespace Mokus2D.Effects.Tweening.Properties
{
    public static class RectTransformProperties
    {
        public static readonly GetSetValue<RectTransform, Vector2> Size =
            new GetSetValue<RectTransform, Vector2>(t => t.rect.size, (t, v) =>
            {
                t.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, v.x);
                t.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, v.y);
            });
    }
}
