/*
 * Paths for the XD integration: the folders under local application data where XD keeps exported
 * files and the plugin, and relative names used inside this application.
 */
using System;
using Externals.Mokus.UnityUtils.Extensions;

namespace Brabedex.Scripts.AdobeXDImport
{
    public static class XDConstants
    {
        public static readonly string XDExportFolder =
            SpecialFolderExtensions.GetPath(Environment.SpecialFolder.LocalApplicationData) +
            @"/Packages/Adobe.CC.XD_adky2gkssdxte/LocalState/plugin_settings/PLUGIN_ID/export";

        public static readonly string XDPluginPath =
            SpecialFolderExtensions.GetPath(Environment.SpecialFolder.LocalApplicationData) +
            @"/Packages/Adobe.CC.XD_adky2gkssdxte/LocalState/develop/PLUGIN_ID";

        public static readonly string PluginPathInBrabedex = "XDIntegration/Plugin";
        /// <summary>
        /// Subfolder of the media resources path that holds imported XD images.
        /// </summary>
        public static readonly string XDImportFolder = "XDImport";
    }
}
