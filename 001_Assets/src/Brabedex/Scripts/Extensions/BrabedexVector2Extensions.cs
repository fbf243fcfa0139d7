/*
 * Takes the per-axis signs from Signs and replaces any zero component with 1, so (0, 0) becomes
 * (1, 1) and no axis is zeroed when the result is used as a multiplier.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.Extensions
{
    public static class BrabedexVector2Extensions
    {
        public static Vector2 SignsNoZero(this Vector2 value)
        {
            var result = value.Signs();

            if (result.x == 0f)
            {
                result.x = 1f;
            }

            if (result.y == 0f)
            {
                result.y = 1f;
            }

            return result;
        }
    }
}
