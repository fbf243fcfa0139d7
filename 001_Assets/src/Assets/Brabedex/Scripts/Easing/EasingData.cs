/*
 * Holds an easing choice: an optional preset plus the positions of the curve's two control points.
 * Two instances are equal when the preset and both positions are equal, and a null preset equals
 * only a null preset. The hash combines the same three fields, multiplying by 397 between steps.
 */
using UnityEngine;

namespace Assets.Brabedex.Scripts.Easing
{
    public class EasingData
    {
        public EasingPreset? Preset;
        public Vector2 StartControlPosition;
        public Vector2 EndControlPosition;

        public EasingData()
        {
        }

        public EasingData(EasingPreset? preset, Vector2 startControlPosition, Vector2 endControlPosition)
        {
            Preset = preset;
            StartControlPosition = startControlPosition;
            EndControlPosition = endControlPosition;
        }

        public override bool Equals(object obj)
        {
            return obj is EasingData other && Preset == other.Preset
                   && StartControlPosition == other.StartControlPosition
                   && EndControlPosition == other.EndControlPosition;
        }

        public override int GetHashCode()
        {
            return (Preset.GetHashCode() * 397 ^ StartControlPosition.GetHashCode()) * 397 ^ EndControlPosition.GetHashCode();
        }
    }
}
