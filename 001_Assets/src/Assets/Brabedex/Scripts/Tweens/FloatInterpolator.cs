/*
 * Interpolates floats through an extension Lerp called on the amount, with start and end as its
 * arguments.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class FloatInterpolator : TypeInterpolator<float>
    {
        protected override float Lerp(float start, float end, float amount)
        {
            return amount.Lerp(start, end);
        }
    }
}
