/*
 * Fixed names of the Sketch sync: the resources folder, the files the export plugin writes and
 * where Sketch's command line tool and the plugin are found.
 */
namespace Brabedex.Scripts.SketchImport
{
    public static class SketchConstants
    {
        public static readonly string SketchImportFolder = "SketchImport";
        public static readonly string ProgressFile = "progress.txt";

        public static readonly string SketchToolPath =
            "/Applications/Sketch.app/Contents/Resources/sketchtool/bin/sketchtool";
        public static readonly string PluginPathInBrabedex = "SketchIntegration/Brabedex.sketchplugin";
        public static readonly string PluginCommand = "export";
    }
}
