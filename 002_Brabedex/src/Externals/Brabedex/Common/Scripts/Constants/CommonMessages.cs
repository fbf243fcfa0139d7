/*
 * Fixed user-facing strings: the cancel and close button labels, and the errors shown when video
 * recording is not available on the running operating system version.
 */
namespace Externals.Brabedex.Common.Scripts.Constants
{
    public static class CommonMessages
    {
        public static readonly string Cancel = "Cancel";
        public static readonly string Close = "Close";

        public static class Errors
        {
            public static readonly string VideoRecordingIsNotAvailableOnWindows7 = "Video recording is not available on Windows 7.";
            public static readonly string VideoRecordingIsNotAvailableOnMacOS = "Video recording is not available on this version of macOS.";
        }
    }
}
