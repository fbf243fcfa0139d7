/*
 * Fixed display strings naming the easing presets, from Default and Linear through the ease curves
 * to Custom.
 */
namespace Assets.Brabedex.Scripts.Texts
{
    public static class EasingPresetNames
    {
        public static readonly string Default = "Default";
        public static readonly string EaseIn = "Ease In";
        public static readonly string EaseOut = "Ease Out";
        public static readonly string EaseInOut = "Ease In Out";
        public static readonly string Linear = "Linear";
        public static readonly string Custom = "Custom";
    }
}
