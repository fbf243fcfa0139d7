/*
 * Builds the five preset curves once, in the static constructor. Each is a pair of start and end
 * control positions, given as fractions of the curve area, and each is kept both as a named field
 * and in a lookup table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Easing
{
    public static class Easings
    {
        public static readonly EasingData Default;
        public static readonly EasingData EaseIn;
        public static readonly EasingData EaseOut;
        public static readonly EasingData EaseInOut;
        public static readonly EasingData Linear;

        private static readonly Dictionary<EasingPreset, EasingData> Presets = new Dictionary<EasingPreset, EasingData>();
        
        static Easings()
        {
            Default = AddPreset(EasingPreset.Default, new Vector2(0.3f, 0), new Vector2(0.3f, 1));
            EaseIn = AddPreset(EasingPreset.EaseIn, new Vector2(0.5f, 0), new Vector2(1, 1));
            EaseOut = AddPreset(EasingPreset.EaseOut, new Vector2(0, 0), new Vector2(0.5f, 1));
            EaseInOut = AddPreset(EasingPreset.EaseInOut, new Vector2(0.5f, 0), new Vector2(0.5f, 1));
            Linear = AddPreset(EasingPreset.Linear, new Vector2(0, 0), new Vector2(1, 1));
        }
        
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each preset can be registered only once.
        /// </summary>
        private static EasingData AddPreset(EasingPreset preset, Vector2 startControlPosition, Vector2 endControlPosition)
        {
            var data = new EasingData(preset, startControlPosition, endControlPosition);
            Presets.Add(preset, data);
            return data;
        }
        
        /// <summary>
        /// Throws KeyNotFoundException for a preset with no entry. Linear, for example, returns the
        /// controls (0, 0) and (1, 1).
        /// </summary>
        public static EasingData GetEasing(EasingPreset preset)
        {
            return Presets[preset];
        }
    }
}
