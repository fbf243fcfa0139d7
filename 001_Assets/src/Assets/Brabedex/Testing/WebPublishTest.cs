/*
 * Publishes a loaded project online through the share popup and the publish dialog. It waits until
 * the dialog shows the link field, downloads that link and checks that some bytes arrive. It needs
 * network access and a responding publishing service.
 */
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityUtils.Threading;
using Assets.UnityTestTools.Mokus;
using global::Externals.Telriren.UnityUtils.Extensions;
using UnityEngine.Networking;

namespace Assets.Brabedex.Testing
{
    public class WebPublishTest : BrabedexTest
    {
        [TestMethod]
        public async Task PublishFile()
        {
            await LoadFromStreamingAssets("WebPublish");
            await Workspace.TopPanel.ShareButton.SimulateAreaClick();
            await Workspace.Popups.Share.ShareOnlineButton.SimulateAreaClick();
            await Workspace.Dialogs.PublishOnline.ShareButton.SimulateAreaClick();
            // Treats the link field becoming active as the end of publishing, and reads its text
            // right after.
            await TaskUtil.WaitUntil(() => Workspace.Dialogs.PublishOnline.ShareUrlInputField.gameObject.activeInHierarchy);
            var url = Workspace.Dialogs.PublishOnline.ShareUrlInputField.text;
            using (var fileLoader = UnityWebRequest.Get(url))
            {
                await fileLoader.SendWebRequest();

                AssertTrue(fileLoader.downloadedBytes != 0, "Should be non zero length file");
            }
        }
    }
}
