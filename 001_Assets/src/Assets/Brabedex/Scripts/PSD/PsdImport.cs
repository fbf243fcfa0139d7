using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Import;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Aspose.Imaging;
using Aspose.Imaging.CoreExceptions.ImageFormats;
using Aspose.Imaging.FileFormats.Psd;
using Aspose.Imaging.FileFormats.Psd.Layers;
using Aspose.Imaging.ImageOptions;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Threading;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;
using Font = Aspose.Imaging.Font;
using FontStyle = UnityEngine.FontStyle;

namespace Assets.Brabedex.Scripts.PSD
{
    /// <summary>
    /// Converts and import PSD files into workspace.
    /// </summary>
    public class PsdImport
    {
        /// <summary>
        /// Licence file for Aspose library.
        /// </summary>
        const string LicenseFile = "Aspose.Imaging.lic";

        /// <summary>
        /// PSD extension.
        /// </summary>
        private const string PsdExtension = ".psd";

        /// <summary>
        /// Format for layers files.
        /// </summary>
        const string LayerFileFormat = "_layer{0}.png";

        /// <summary>
        /// Maximum supported opacity value.
        /// </summary>
        const float PhotoshopMaxOpacity = 255f;

        /// <summary>
        /// Check whether file with given file name is acceptable.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>True if file will be accepted, false otherwise</returns>
        public static bool IsFileAcceptable(string fileName) 
            => Path.GetExtension(fileName).ToLower() == PsdExtension;

        /// <summary>
        /// Initializes import by loading license.
        /// </summary>
        public static void Initialize()
        {
            var license = new License();
            var licensePath = Path.Combine(Application.streamingAssetsPath, LicenseFile);
            license.SetLicense(File.OpenRead(licensePath));
            Debug.Log($"Aspose.Imaging is licensed: {license.IsLicensed}");
        }

        /// <summary>
        /// Imports from PSD to folder.
        /// </summary>
        public static async Task<List<ImportFileData>> Import(Workspace workspace, GameObject container, string fileName, CancellationTokenSource cancelation)
        {
            var result = new List<ImportFileData>();

            // Loads whole PSD file.
            using (var rawImage = Image.Load(fileName))
            {
                var psdImage = (PsdImage) rawImage;
                var pngOptions = new PngOptions { ColorType = Aspose.Imaging.FileFormats.Png.PngColorType.TruecolorWithAlpha };
                var shortFileName = Path.GetFileNameWithoutExtension(fileName);

                for (var index = 0; index < psdImage.Layers.Length; index++)
                {
                    var layer = psdImage.Layers[index];
                    var layerFileName = workspace.MediaManager.CreateResourcePath(".png");
                    var layerDisplayName = Texts.Messages.Dialogs.ProcessingFileXLayerYPleaseWait
                        .FormatThis(shortFileName, layer.DisplayName.Trim());
                    workspace.Dialogs.Loading.SetTextInMainThread(layerDisplayName);

                    if (cancelation.IsCancellationRequested)
                    {
                        break;
                    }

                    try
                    {
                        var itemData = await CreateItem(workspace, container, layer, layerFileName, pngOptions);
                        result.Add(itemData);
                    }
                    catch (PsdImageException reason)
                    {
                        System.Console.WriteLine(reason);
                        continue;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Creates item from PSD layer.
        /// </summary>
        /// <param name="workspace">Workspace to import to</param>
        /// <param name="container">Container to import to</param>
        /// <param name="layer">PSD layer</param>
        /// <param name="layerFileName">Filename to store layer to</param>
        /// <param name="pngOptions">PNG options to use</param>
        /// <returns>New item</returns>
        private static async Task<ImportFileData> CreateItem(Workspace workspace, GameObject container, Layer layer, 
            string layerFileName, PngOptions pngOptions)
        {
            return await CreateImageLayer(workspace, container, layer, layerFileName, pngOptions);
        }

        /// <summary>
        /// Creates a text item from PSD text layer.
        /// </summary>
        /// <param name="workspace">Workspace to import to</param>
        /// <param name="container">Container to import to</param>
        /// <param name="layer">PSD layer</param>
        /// <param name="layerFileName">Filename to store layer to</param>
        /// <returns>New text item</returns>
        private static TextItem CreateText(Workspace workspace, GameObject container, TextLayer layer, string layerFileName)
        {
            var item = TextItem.Instantiate(workspace, container.transform);

            item.Color = (SerializableColor) new Color32(layer.TextColor.R, layer.TextColor.G, layer.TextColor.B, layer.TextColor.A);
            item.Text = layer.Text;
            item.Font = FontUtil.FixFontName(layer.Font.Name);
            item.FontStyle = GetFontStyle(layer.Font);
            item.LocalPosition = new Vector2(layer.Left, -layer.Top);
            item.Width = layer.Width;
            item.Height = layer.Height;
            item.ItemName = layer.DisplayName;
            item.Opacity = GetOpacity(layer);
            item.WasRenamed = true;
            item.FontSize = (int) MathExtensions.Round(layer.Font.Size);
            var adjustTextSize = item.SizeAbs.Divide(item.ExactTextSize).MaxXY();
            item.FontSize = (int) (item.FontSize * adjustTextSize);
            var adjustedSize = item.GetAdjustedSize();
            item.Width = adjustedSize.x;
            item.Height = adjustedSize.y;
            return item;
        }

        /// <summary>
        /// Computes font style from Aspose typeface.
        /// </summary>
        /// <param name="font">Font to convert</param>
        /// <returns>Converted font style</returns>
        private static FontStyle GetFontStyle(Font font)
        {
            if (font.Bold && font.Italic)
            {
                return FontStyle.BoldAndItalic;
            }
            if (font.Bold)
            {
                return FontStyle.Bold;
            }
            return font.Italic
                ? FontStyle.Italic
                : FontStyle.Normal;
        }

        /// <summary>
        /// Creates item from PSD image layer.
        /// </summary>
        /// <param name="workspace">Workspace to import to</param>
        /// <param name="container">Container to import to</param>
        /// <param name="layer">PSD layer</param>
        /// <param name="layerFileName">Filename to store layer to</param>
        /// <param name="pngOptions">PNG options to use with Aspose</param>
        /// <returns>New image item</returns>
        private static async Task<ImportFileData> CreateImageLayer(Workspace workspace, GameObject container, Layer layer, 
            string layerFileName, PngOptions pngOptions)
        {
            layer.Save(layerFileName, pngOptions);
            return await MainThread.ExecuteTask(() => CreateRectangleItem(workspace, container, layerFileName, layer));
        }

        /// <summary>
        /// Creates item from a saved PSD layer file.
        /// </summary>
        /// <param name="workspace">Workspace to import to</param>
        /// <param name="container">Container to import to</param>
        /// <param name="layerFileName">Filename to store layer to</param>
        /// <param name="layer">PSD layer</param>
        /// <returns>New image item</returns>
        private static ImportFileData CreateRectangleItem(Workspace workspace, GameObject container, string layerFileName, Layer layer)
        {
            var data = ImportUtil.ImportFile(workspace, container, layerFileName, layer.DisplayName, null, null);
            data.Item.Opacity = GetOpacity(layer);
            data.Item.ItemName = layer.DisplayName;
            var position = new Vector2(layer.Left, -layer.Top);
            data.Item.LocalPosition = position;
            return data;
        }

        /// <summary>
        /// Computes normalized opacity.
        /// </summary>
        /// <param name="layer">Photoshop layer</param>
        /// <returns>Normalized opacity</returns>
        private static float GetOpacity(Layer layer)
        {
            return (layer.Opacity / PhotoshopMaxOpacity) * 100;
        }
    }
}
