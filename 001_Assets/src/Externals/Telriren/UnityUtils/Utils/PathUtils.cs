namespace Externals.Telriren.UnityUtils.Utils
{
    public static class PathUtils
    {
        // The path with forward slashes, as URLs and storage keys have them.
        public static string FixPathSeparators(this string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
