/*
 * OS checks and quit based on SystemInfo. Windows 7 is detected by a substring of the OS string,
 * and macOS 10.13 or newer by parsing the major and minor version.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.Utils
{
    public static class PlatformUtil
    {
        private const string Windows7ID = "windows 7";
        public static void Quit()
        {
            Application.Quit();
        }

        public static bool IsWindows7
        {
            get
            {
                return SystemInfo.operatingSystem.ToLowerInvariant().Contains(Windows7ID);
            }
        }

        public static bool IsMacOSX1013OrNewer
        {
            get
            {
                return SystemInfo.operatingSystemFamily == OperatingSystemFamily.MacOSX && IsMacOSNew();
            }
        }

        private static bool IsMacOSNew()
        {
            try
            {
                var os = SystemInfo.operatingSystem.ToLowerInvariant().RemoveAtStart("mac os x");
                var split = os.Split('.');
                var major = split[0].ToInt();
                var minor = split[1].ToInt();
                // For example, 10.14 gives true, 10.12 false and 11.0 true. Any parse or index
                // failure, such as a string without a minor part, also returns true.
                return major == 10 && minor >= 13 || major > 10;
            }
            catch (System.Exception)
            {
                return true;
            }
        }
    }
}
