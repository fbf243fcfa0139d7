/*
 * Switches and overrides for debug and test features, mostly readonly so they are fixed at build
 * time. IsUpdatesEnabled, SketchImportFolder, FigmaUrl and DebugTextRasterization are plain static
 * fields that code can change at run time.
 */
namespace Assets.Brabedex.Scripts.Constants
{
    public class DebugConstants
    {
        public static readonly bool IsPreviewEnabled = true;
        public static readonly bool IsDebugFileContents = false;
        public static readonly bool TestUpdateDialog = false;
        public static bool IsUpdatesEnabled = true;
        /// <summary>
        /// Null here is distinct from every real multiplier, so callers must check HasValue before
        /// reading it.
        /// </summary>
        public static readonly float? DebugDPIMult = null;
        public static readonly string[] CommandLineArguments = null;
        public static readonly string MirrorStartupFile = null;
        public static readonly bool IsReporterEnabled = false;
        public static readonly bool UseSymbolPreviews = false;
        public const string TestVideoPath = null;
        public static readonly bool DisplayNetworkHUD = false;
        public static readonly bool IsWatermarkVisible = false;
        public static readonly bool IsAdobeXDImportEnabled = false;
        public static string SketchImportFolder = "D:\\Mega\\TelrirenGames\\Brabedex\\SketchExport";
        public static string FigmaUrl = null;
        public static readonly string VideoUrl = null;
        public static bool DebugTextRasterization = false;
        public static readonly bool IsTestingSketchImport = false;
    }
}
