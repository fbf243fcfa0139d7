/*
 * Shared transition values: a default duration and a speed in pixels per second.
 */
namespace Assets.Brabedex.Scripts.Tweens
{
    public static class TransitionConstants
    {
        public static readonly float DefaultTime = 0.3f;
        
        public static readonly float PixelsInSecond = 250f;
    }
}
