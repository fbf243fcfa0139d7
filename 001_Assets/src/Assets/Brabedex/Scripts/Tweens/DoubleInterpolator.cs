/*
 * Interpolates doubles by narrowing both ends to float, so results keep only single precision.
 */
using Telriren.Utils;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class DoubleInterpolator : TypeInterpolator<double>
    {
        protected override double Lerp(double start, double end, float amount)
        {
            return Maths.Lerp((float)start, (float)end, amount);
        }
    }
}
