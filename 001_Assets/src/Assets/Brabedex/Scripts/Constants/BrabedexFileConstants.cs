/*
 * File names, extensions, dialog filters and paths used for import, opening, saving, capture and
 * config files. The path fields are built once, at type initialization, from the shorter names
 * declared above them.
 */
using System.IO;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Constants
{
    public static class BrabedexFileConstants
    {
        /// <summary>
        /// Filters use the file dialog form Description|pattern, with patterns after the bar
        /// separated by semicolons.
        /// </summary>
        public const string ImportImageFilesFilter = "Image Files (*.png, *.psd, *.jpg)|*.png;*.jpg;*.psd";
        public const string OpenImageFilesFilter = "Image Files (*.png, *.jpg)|*.png;*.jpg;";
        public const string BrabedexFilesFilter = "Brabedex Files (*.brabedex)|*.brabedex;";
        public static readonly string TempDirectory = "Temp";
        public static readonly string ResourcesExtension = ".mokupresources";
        /// <summary>
        /// This is a relative path, so it resolves against the working directory: Temp combined
        /// with TempFile.mokupresources.
        /// </summary>
        public static readonly string TempResourcesPath = Path.Combine(TempDirectory, "TempFile" + ResourcesExtension);
        /// <summary>
        /// These arrays hold extensions without a dot. BrabedexFileExtension, SVGExtension and
        /// PNGExtension include the dot, so compare against the matching form.
        /// </summary>
        public static readonly string[] ImportImagesExtensions
            = {"png", "jpg", "jpeg", "svg", "psd"};
        public static readonly string[] OpenImagesExtensions
            = {"png", "jpg", "jpeg", "svg"};
        public static readonly string[] BrabedexFilesExtensions
            = {"brabedex"};
        public static readonly string BrabedexFileExtension = ".brabedex";
        public static readonly string BrabedexSearchPattern = "*.brabedex";
        private static readonly string ConfigFileName = "brabedex.config";
        public static readonly string DataFileName = "data.json";
        public static readonly string SketchXDDataFile = "export.json";
        public static readonly string ConfigFilePath = Path.Combine(Application.persistentDataPath, ConfigFileName);
        /// <summary>
        /// This can sit above VideoExtension and GifExtension because those are consts, fixed at
        /// compile time rather than by initialization order.
        /// </summary>
        public static readonly string[] CaptureExtensions = {VideoExtension, GifExtension};
        public static string ExamplesFolder = "Examples";
        public const string RasterizedTextsFolder = "RasterizedTexts";
        public const string VideoExtension = "mp4";
        public const string GifExtension = "gif";
        public const string SVGExtension = ".svg";
        public const string PNGExtension = ".png";
    }
}
