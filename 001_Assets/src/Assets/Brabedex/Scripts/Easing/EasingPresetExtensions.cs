/*
 * Maps easing presets to display names and curve data. A missing preset gives the custom name, a
 * preset's name is read from EasingPresetNames, and its data comes from the Easings table.
 */
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.Extensions;

namespace Assets.Brabedex.Scripts.Easing
{
    public static class EasingPresetExtensions
    {
        public static string GetName(this EasingPreset? preset)
        {
            if (!preset.HasValue)
            {
                return EasingPresetNames.Custom;
            }
            return preset.Value.GetName();
        }

        public static string GetName(this EasingPreset preset)
        {
            // Reads a static member of EasingPresetNames selected by the preset and casts it to
            // string, so each preset needs a matching string entry there.
            return (string) preset.GetStaticField(typeof(EasingPresetNames));
        }

        public static EasingData GetData(this EasingPreset preset)
        {
            return Easings.GetEasing(preset);
        }
    }
}
