/*
 * Interpolates Color32 values through Unity's Color32.Lerp, which clamps the amount to 0–1.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class Color32Interpolator : TypeInterpolator<Color32>
    {
        protected override Color32 Lerp(Color32 start, Color32 end, float amount)
        {
            return Color32.Lerp(start, end, amount);
        }
    }
}
