/*
 * Interpolates SerializableColor through Color32.Lerp, relying on conversions between
 * SerializableColor and Color32.
 */
using Assets.Brabedex.Scripts.Serialization;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Tweens
{
    public class SerializableColorInterpolator : TypeInterpolator<SerializableColor>
    {
        protected override SerializableColor Lerp(SerializableColor start, SerializableColor end, float amount)
        {
            return Color32.Lerp(start, end, amount);
        }
    }
}
