/*
 * Interpolates SerializableVector2 through Vector2.Lerp, relying on conversions to and from
 * Vector2.
 */
using Assets.Brabedex.Scripts.Serialization;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class SerializableVector2Interpolator : TypeInterpolator<SerializableVector2>
    {
        protected override SerializableVector2 Lerp(SerializableVector2 start, SerializableVector2 end, float amount)
        {
            return Vector2.Lerp(start, end, amount);
        }
    }
}
