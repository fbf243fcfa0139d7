/*
 * Runs the Sketch import and the XD import end to end through the editor's dialogs, and checks
 * that the two exports, which describe the same page in each tool's own JSON, give the same
 * workspace. Each test writes its JSON and a blank image into an export folder, opens the import
 * dialog, clicks its sync button and steps frames until the dialog hides. AssertSynced then reads
 * the single artboard and its two items by name.
 */
using System.IO;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.AdobeXDImport;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Import
{
    public class SyncImportTests : EditorHost
    {
        /// <summary>
        /// One artboard named Home holding an image shape, the card, and a text item whose
        /// IsVisible is false, so the import is expected to hide it.
        /// </summary>
        private const string SketchExport = @"{ ""Name"": ""Page"", ""Children"": [
  { ""Id"": ""a1"", ""Name"": ""Home"", ""Type"": ""Artboard"", ""Origin"": { ""x"": 100, ""y"": 40 },
    ""Frame"": { ""X"": 0, ""Y"": 0, ""Width"": 375, ""Height"": 667 }, ""Color"": { ""r"": 1, ""g"": 1, ""b"": 1, ""a"": 1 },
    ""Children"": [
      { ""Id"": ""s1"", ""Name"": ""Card"", ""Type"": ""Shape"", ""HasImage"": true, ""Origin"": { ""x"": 10, ""y"": 20 }, ""Size"": { ""x"": 200, ""y"": 120 },
        ""Frame"": { ""X"": 10, ""Y"": 20, ""Width"": 200, ""Height"": 120 } },
      { ""Id"": ""t1"", ""Name"": ""Title"", ""Type"": ""Text"", ""Text"": ""Hello"", ""FontSize"": 24, ""IsVisible"": false,
        ""Origin"": { ""x"": 10, ""y"": 200 }, ""Size"": { ""x"": 100, ""y"": 30 } } ] } ] }";

        /// <summary>
        /// The same page in XD's field names: the card is a Rectangle with translation and
        /// localBounds, and the hidden title carries its font in a style object.
        /// </summary>
        private const string XDExport = @"{ ""name"": ""Document"", ""children"": [
  { ""$type"": ""Artboard"", ""id"": ""a1"", ""name"": ""Home"", ""translation"": { ""x"": 100, ""y"": 40 }, ""localBounds"": { ""width"": 375, ""height"": 667 },
    ""children"": [
      { ""$type"": ""Rectangle"", ""id"": ""r1"", ""name"": ""Card"", ""translation"": { ""x"": 10, ""y"": 20 }, ""localBounds"": { ""width"": 200, ""height"": 120 } },
      { ""$type"": ""Text"", ""id"": ""t1"", ""name"": ""Title"", ""text"": ""Hello"", ""isVisible"": false, ""translation"": { ""x"": 10, ""y"": 200 },
        ""color"": { ""r"": 0, ""g"": 0, ""b"": 0, ""a"": 1 }, ""style"": { ""fontFamily"": ""Arial"", ""fontSize"": 24 } } ] } ] }";

        /// <summary>
        /// Writes the JSON under the data file name the importers read, and a blank 200 by 120 PNG
        /// for each name given, saved as that name plus ".png". Each test passes its card's id, s1
        /// or r1, so the card should end up with a media file.
        /// </summary>
        private static string ExportFolder(string folder, string json, params string[] images)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, BrabedexFileConstants.SketchXDDataFile), json);
            foreach (var image in images)
            {
                new System.Drawing.Bitmap(200, 120).Save(Path.Combine(folder, image + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            return folder;
        }

        [Fact]
        public void SketchExportBecomesArtboardsAndItems()
        {
            // The Sketch dialog takes its folder from DebugConstants, so the folder is set there.
            // The XD test writes to the fixed XDConstants folder instead.
            DebugConstants.SketchImportFolder = ExportFolder(Path.Combine(Application.RootFolder, "sketch"), SketchExport, "s1");

            Workspace.TopPanel.SyncWithSketch();
            // The dialog is laid out by the next frame.
            Step();
            Click(At(Workspace.Dialogs.ImportFromSketch.SyncButton));
            // The import runs over several frames, and the dialog hiding marks its end.
            StepUntil(() => !Workspace.Dialogs.ImportFromSketch.IsVisible);

            AssertSynced();
        }

        [Fact]
        public void XDExportBecomesArtboardsAndItems()
        {
            ExportFolder(XDConstants.XDExportFolder, XDExport, "r1");

            Workspace.Dialogs.ImportFromXD.Show();
            Step();
            Click(At(Workspace.Dialogs.ImportFromXD.SyncButton));
            StepUntil(() => !Workspace.Dialogs.ImportFromXD.IsVisible);

            AssertSynced();
        }

        /// <summary>
        /// Both formats must give one artboard, the card at its exported 200 by 120 size with an
        /// image, and the title with its text and hidden.
        /// </summary>
        private void AssertSynced()
        {
            Assert.Equal(1, Workspace.Current.ArtboardsCount);
            var artboard = Workspace.Current.GetArtboard(0);
            Assert.Equal("Home", artboard.ItemName);
            var card = (Rectangle) artboard.GetByName("Card");
            Assert.NotNull(card.MediaFile);
            Assert.Equal(new Vector2(200, 120), card.SizeAbs);
            var title = (TextItem) artboard.GetByName("Title");
            Assert.Equal("Hello", title.Text);
            Assert.True(title.IsHidden);
        }
    }
}
