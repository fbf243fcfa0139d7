namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The Mirror app's scenes: the files list (MirrorFiles, its first scene) and Mirror, which plays a file.
    /// </summary>
    public static class MirrorScenes
    {
        public static void BuildMirrorFiles()
        {
        }

        public static void BuildMirror()
        {
        }

        public static string Shows() => string.Empty;
    }
}
