using System.Net;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.MirrorWeb.Publish;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Publish
{
    public class PublishOnlineTests : EditorHost
    {
        // Share on the top panel, Share online in its popup, then Share in the dialog.
        private PublishOnlineDialog Share()
        {
            var dialog = Workspace.Dialogs.PublishOnline;
            Run(Workspace.TopPanel.ShareButton.SimulateAreaClick());
            Run(Workspace.Popups.Share.ShareOnlineButton.SimulateAreaClick());
            Run(dialog.ShareButton.SimulateAreaClick());
            EngineLoop.StepUntil(() => !dialog.ShareButton.gameObject.activeInHierarchy || dialog.ShareButton.interactable, Frame, 300);
            return dialog;
        }

        [Fact]
        public void SharedPrototypeIsUploadedAndItsLinkShown()
        {
            using (LocalService.S3())
            {
                var dialog = Share();

                var size = Workspace.Root.Properties.ArtboardSize;
                Assert.True(dialog.ShareUrlInputField.gameObject.activeInHierarchy);
                Assert.Equal(string.Format(PublishOnlineDialog.TargetURLFormat, SystemInfo.deviceUniqueIdentifier, (int) size.X, (int) size.Y), dialog.ShareUrlInputField.text);
                var uploaded = new WebClient().DownloadData($"http://127.0.0.1:4568/prototype-bucket/prototypes/{SystemInfo.deviceUniqueIdentifier}.brabedex");
                Assert.NotEmpty(uploaded);
            }
        }

        [Fact]
        public void UploadErrorShowsTheErrorText()
        {
            // No S3 is served.
            var dialog = Share();

            Assert.True(dialog.transform.Find("UploadView/ErrorMessage").gameObject.activeInHierarchy);
            Assert.False(dialog.ShareUrlInputField.gameObject.activeInHierarchy);
        }
    }
}
