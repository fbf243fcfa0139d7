/*
 * Helpers around the debug startup file set in DebugConstants.MirrorStartupFile.
 */
using System.IO;
using Assets.Brabedex.Scripts.Constants;
using Brabedex.Scripts.MirrorWeb;

namespace Brabedex.Scripts.PreviewApp
{
    public static class EnvironmentUtil
    {
        public static string GetStartupFilePath()
        {
            return DebugConstants.MirrorStartupFile;
        }

        /// <summary>
        /// Returns false when no startup file is configured; otherwise copies it to importPath,
        /// where File.Copy throws if the destination already exists.
        /// </summary>
        public static bool TryGetStartupFile(string importPath)
        {
            if (DebugConstants.MirrorStartupFile == null)
            {
                return false;
            }

            File.Copy(DebugConstants.MirrorStartupFile, importPath);
            return true;
        }
    }
}
