/*
 * Holds the Mirror scene name as one shared const string.
 */
namespace Brabedex.Scripts.PreviewApp
{
    public static class MirrorConstants
    {
        public const string MirrorSceneName = "Mirror";
    }
}
