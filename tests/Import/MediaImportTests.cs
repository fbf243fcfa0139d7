/*
 * Imports media through the file menu, the Media property's popup and a dropped file, then checks
 * the items that land on the selected artboard. Image writes a blank 40x30 bitmap and Psd builds a
 * small layered Photoshop file, both under the temporary root folder. ImportFromFileMenu answers
 * the open dialog with one file, picks Import Assets and waits for an item of the given name.
 * Items take the file name without its extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using Brabedex.Scripts.UI.FileMenu;
using PygmyMonkey.FileBrowser;
using TELVOZO.Win32;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Import
{
    public class MediaImportTests : EditorHost
    {
        private static string Image(string name, System.Drawing.Imaging.ImageFormat format)
        {
            var file = Path.Combine(Application.RootFolder, name);
            // System.Drawing gives a 40x30 image, the size the image tests expect.
            new System.Drawing.Bitmap(40, 30).Save(file, format);
            return file;
        }

        // A Photoshop document of 8-bit RGB layers, each of raw grey pixels.
        private static string Psd(params (string name, int left, int top, int width, int height)[] layers)
        {
            var file = Path.Combine(Application.RootFolder, "design.psd");
            var records = new MemoryStream();
            var pixels = new MemoryStream();
            var writer = new BinaryWriter(records);
            // Writes value big-endian in size bytes: 300 in two bytes gives 1 then 44.
            void Write(BinaryWriter w, int value, int size) => w.Write(Enumerable.Range(0, size).Select(i => (byte) (value >> (8 * (size - 1 - i)))).ToArray());
            // The layer count comes first, then one record per layer. The pixel data of all layers
            // goes to a second stream that is appended after the records.
            Write(writer, layers.Length, 2);
            foreach (var (name, left, top, width, height) in layers)
            {
                // Bounds are written as top, left, bottom, right. The Logo layer at left 20, top
                // 10, 40x30 gives 10, 20, 40, 60.
                foreach (var value in new[] { top, left, top + height, left + width }) Write(writer, value, 4);
                Write(writer, 3, 2);
                for (var channel = 0; channel < 3; channel++)
                {
                    Write(writer, channel, 2);
                    // Each channel's data is 2 + width * height bytes: two zero bytes, then one
                    // byte of 128 per pixel. For Logo that is 2 + 1200 = 1202.
                    Write(writer, 2 + width * height, 4);
                    pixels.Write(new byte[2 + width * height].Select((b, i) => i < 2 ? (byte) 0 : (byte) 128).ToArray(), 0, 2 + width * height);
                }
                // The name takes one length byte plus zero padding up to padded bytes in all:
                // "Logo" (4) gives 8 and "Background" (10) gives 12.
                var padded = (name.Length + 4) / 4 * 4;
                writer.Write(Encoding.ASCII.GetBytes("8BIMnorm"));
                writer.Write(new byte[] { 255, 0, 0, 0 });
                // The extra data length counts the eight zero bytes written next and the padded
                // name.
                Write(writer, 8 + padded, 4);
                Write(writer, 0, 8);
                writer.Write((byte) name.Length);
                writer.Write(Encoding.ASCII.GetBytes(name.PadRight(padded - 1, '\0')));
            }
            pixels.WriteTo(records);
            using (var psd = new BinaryWriter(File.Create(file)))
            {
                psd.Write(Encoding.ASCII.GetBytes("8BPS"));
                Write(psd, 1, 2);
                Write(psd, 0, 6);
                // After the header come two lengths that nest: the outer one is four more than the
                // layer section, because it also covers the inner length.
                foreach (var (value, size) in new[] { (3, 2), (200, 4), (300, 4), (8, 2), (3, 2), (0, 4), (0, 4), ((int) records.Length + 4, 4), ((int) records.Length, 4) }) Write(psd, value, size);
                psd.Write(records.ToArray());
            }
            return file;
        }

        private void ClickFileMenu(string entry)
        {
            Run(Workspace.TopPanel.Get<Toggle>(t => t.name == "FileToggle").SimulateAreaClick());
            Run(Workspace.TopPanel.Get<BrabedexContextMenuItem>(m => m.Data?.Name == entry).SimulateAreaClick());
        }

        private Rectangle ImportFromFileMenu(string file, string item)
        {
            FileBrowser.OpenFilesAnswer = new[] { file };
            ClickFileMenu(Messages.FileMenu.ImportAssets);
            // Import finishes over several frames, so the test steps until the item appears.
            Assert.True(StepUntil(() => Workspace.SelectedArtboard.GetByName(item) != null));
            return (Rectangle) Workspace.SelectedArtboard.GetByName(item);
        }

        [Fact]
        public void ImageFileBecomesAnImageOfItsSize()
        {
            var item = ImportFromFileMenu(Image("photo.png", System.Drawing.Imaging.ImageFormat.Png), "photo");

            Assert.NotNull(item.MediaFile);
            Assert.Equal(new Vector2(40, 30), item.SizeAbs);
        }

        [Fact]
        public void ImageChosenInTheMediaPropertysPopupFillsTheRectangle()
        {
            var rectangle = AddRectangle();
            Click(At(Properties.Get<Transform>(t => t.name == "MediaProperty").Find("Panel")));
            FileBrowser.OpenFileAnswer = Image("photo.png", System.Drawing.Imaging.ImageFormat.Png);

            Click(At(Workspace.Popups.ChooseMedia.Get<Button>(b => b.name == "ChooseButton")));

            Assert.NotNull(rectangle.MediaFile);
        }

        [Fact]
        public void SvgFileBecomesAnImageOfItsSize()
        {
            var file = Path.Combine(Application.RootFolder, "icon.svg");
            File.WriteAllText(file, @"<svg xmlns=""http://www.w3.org/2000/svg"" width=""50"" height=""20""><rect width=""50"" height=""20"" fill=""red""/></svg>");

            var item = ImportFromFileMenu(file, "icon");

            Assert.NotNull(item.MediaFile);
            Assert.Equal(new Vector2(50, 20), item.SizeAbs);
        }

        [Fact]
        public void UnlicensedPsdImportBringsEachLayerAsAnImageInItsPlace()
        {
            ImportFromFileMenu(Psd(("Background", 0, 0, 300, 200), ("Logo", 20, 10, 40, 30)), "Logo");

            var logo = (Rectangle) Workspace.SelectedArtboard.GetByName("Logo");
            Assert.NotNull(logo.MediaFile);
            Assert.Equal(new Vector2(40, 30), logo.SizeAbs);
            // The layer's left 20 and top 10 become a local position of (20, -10), with the top
            // offset negated. The background layer keeps its 300x200 size.
            Assert.Equal(new Vector2(20, -10), logo.LocalPosition);
            Assert.Equal(new Vector2(300, 200), Workspace.SelectedArtboard.GetByName("Background").SizeAbs);
        }

        [Fact]
        public void UnreadablePsdIsReportedAndTheImportEnds()
        {
            var file = Path.Combine(Application.RootFolder, "broken.psd");
            File.WriteAllText(file, "not a document");
            FileBrowser.OpenFilesAnswer = new[] { file };

            ClickFileMenu(Messages.FileMenu.ImportAssets);
            Assert.True(StepUntil(() => Workspace.Dialogs.ErrorDialog.IsVisible));

            Assert.Equal(Messages.FileManager.Errors.FilesXCantBeOpened.FormatThis("broken.psd"), Workspace.Dialogs.ErrorDialog.Get<Text>(t => t.name == "Text").text);
            // The loading dialog is closed again, so a failed file ends the import.
            Assert.False(Workspace.Dialogs.Loading.IsVisible);
        }

        [Fact]
        public void DroppedImageBecomesAnImageOnTheArtboard()
        {
            // The drop goes through the drag-and-drop hook at a default point, and the image is
            // placed on the selected artboard.
            UnityDragAndDropHook.DropFiles(new List<string> { Image("dropped.jpg", System.Drawing.Imaging.ImageFormat.Jpeg) }, new POINT());
            Assert.True(StepUntil(() => Workspace.SelectedArtboard.GetByName("dropped") != null));

            var item = (Rectangle) Workspace.SelectedArtboard.GetByName("dropped");
            Assert.NotNull(item.MediaFile);
            Assert.Equal(new Vector2(40, 30), item.SizeAbs);
        }
    }
}
