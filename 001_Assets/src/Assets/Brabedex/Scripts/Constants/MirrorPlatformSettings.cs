/*
 * A single platform flag, ExitOnThreeFingers, set to true at startup.
 */
namespace Assets.Brabedex.Scripts.Constants
{
    public static class MirrorPlatformSettings
    {
        public static readonly bool ExitOnThreeFingers = true;
    }
}
