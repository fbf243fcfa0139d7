/*
 * Shared effect values: the alpha for disabled elements, plus a default duration and a faster one.
 */
namespace Assets.Brabedex.Scripts.Constants
{
    public static class EffectConstants
    {
        public const float DisabledAlpha = 0.4f;
        public static readonly float DefaultTime = 0.3f;
        public static readonly float FastTime = 0.2f;
    }
}
