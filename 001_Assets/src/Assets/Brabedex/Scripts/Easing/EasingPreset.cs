/*
 * Lists the easing presets, from the default to linear.
 */
namespace Assets.Brabedex.Scripts.Easing
{
    public enum EasingPreset
    {
        Default,
        EaseIn,
        EaseOut,
        EaseInOut,
        Linear
    }
}
