/*
 * Formats a version with exactly three fractional digits, using the app's version format info.
 */
using Assets.Brabedex.Scripts.Constants;

namespace Brabedex.Scripts.Utils
{
    public static class BrabedexUtil
    {
        public static string VersionToString(this float version)
        {
            return version.ToString("0.000", BrabedexConstants.VersionFormatInfo);
        }
    }
}
