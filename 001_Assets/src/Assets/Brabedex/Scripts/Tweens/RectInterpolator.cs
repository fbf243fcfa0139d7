/*
 * Interpolates rectangles by lerping their min and max corners separately and rebuilding the size
 * from them.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class RectInterpolator : TypeInterpolator<Rect>
    {
        protected override Rect Lerp(Rect start, Rect end, float amount)
        {
            var min = Vector2.Lerp(start.min, end.min, amount);
            var max = Vector2.Lerp(start.max, end.max, amount);

            return new Rect(min, max - min);
        }
    }
}
