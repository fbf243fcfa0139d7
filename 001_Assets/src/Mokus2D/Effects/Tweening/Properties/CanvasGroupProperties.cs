/*
 * A ready accessor for a CanvasGroup's alpha, for use through the untyped base.
 */
using UnityEngine;

namespace Mokus2D.Effects.Tweening.Properties
{
    public static class CanvasGroupProperties
    {
        public static readonly GetSetValue<CanvasGroup, float> Alpha =
            new GetSetValue<CanvasGroup, float>(g => g.alpha, (g, v) => g.alpha = v);
    }
}
