using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.MirrorWeb.Publish;
using Brabedex.Tests.MirrorApp;
using TELVOZO.Win32;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Publish
{
    public class PublishOnlineTests : EditorHost
    {
        // Share on the top panel, then Share online in its popup.
        private PublishOnlineDialog Open()
        {
            Run(Workspace.TopPanel.ShareButton.SimulateAreaClick());
            Click(At(Workspace.Popups.Share.ShareOnlineButton));
            return Workspace.Dialogs.PublishOnline;
        }

        // Share in the dialog, and the frames until the upload ends.
        private static void Share(PublishOnlineDialog dialog)
        {
            Click(At(dialog.ShareButton));
            EngineLoop.StepUntil(() => !dialog.ShareButton.gameObject.activeInHierarchy || dialog.ShareButton.interactable, Frame, 300);
        }

        [Fact]
        public void SharedPrototypeIsStoredAsSavedAndItsLinkPlays()
        {
            // An image of noise, which packs into a document larger than the upload's 80 KiB chunks.
            var image = Path.Combine(Application.RootFolder, "noise.png");
            var random = new System.Random(1);
            using (var bitmap = new System.Drawing.Bitmap(200, 200))
            {
                for (var i = 0; i < 200 * 200; i++)
                {
                    bitmap.SetPixel(i % 200, i / 200, System.Drawing.Color.FromArgb(random.Next()));
                }
                bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            }
            UnityDragAndDropHook.DropFiles(new List<string> { image }, new POINT());
            Assert.True(StepUntil(() => Workspace.SelectedArtboard.GetByName("noise") != null));
            using (LocalService.S3())
            {
                var dialog = Open();
                Click(At(dialog.transform.Find("UploadView/RasterizeTextsToggle")));
                // The document as the dialog saves it for the upload, read before it is deleted.
                var before = Directory.GetFiles(Application.temporaryCachePath);
                byte[] saved = null;
                dialog.ShareButton.onClick.AddListener(() => saved = File.ReadAllBytes(Directory.GetFiles(Application.temporaryCachePath).Except(before).Single()));
                Share(dialog);

                var uploaded = new WebClient().DownloadData($"http://127.0.0.1:4568/prototype-bucket/prototypes/{SystemInfo.deviceUniqueIdentifier}.brabedex");
                Assert.True(saved.Length > 80 * 1024);
                Assert.Equal(saved, uploaded);
                // The link shown points at this machine, and the web player plays it.
                Assert.True(dialog.ShareUrlInputField.gameObject.activeInHierarchy);
                Assert.True(new System.Uri(dialog.ShareUrlInputField.text).IsLoopback);
                MirrorTesting.PlayOnWeb(dialog.ShareUrlInputField.text);
                Assert.True(MirrorTesting.StepUntil(() => MirrorTesting.Played().Contains("noise")));
            }
        }

        [Fact]
        public void UploadErrorShowsTheErrorText()
        {
            // No S3 is served.
            var dialog = Open();
            Share(dialog);

            Assert.True(dialog.transform.Find("UploadView/ErrorMessage").gameObject.activeInHierarchy);
            Assert.False(dialog.ShareUrlInputField.gameObject.activeInHierarchy);
        }
    }
}
