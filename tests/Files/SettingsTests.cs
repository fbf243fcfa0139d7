/*
 * Opens Settings from the file menu, types an interface scale and a maximum video resolution, and
 * confirms with Return. It then checks the canvas scale and the saved configuration file. The
 * finally block restores the defaults and saves them, so later tests read an unscaled interface.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Files
{
    public class SettingsTests : FileMenuHost
    {
        [Fact]
        public void ConfirmedPreferencesScaleTheInterfaceAndAreReadBack()
        {
            Run(ClickFileMenu("Settings..."));
            var dialog = Workspace.Dialogs.Settings;
            Assert.True(dialog.IsVisible);
            var scale = dialog.transform.Find("InterfaceScale").GetComponent<InputField>();
            var resolution = dialog.transform.Find("MaxVideoResolution").GetComponent<InputField>();
            Assert.Equal("1", scale.text);
            try
            {
                scale.text = "1.5";
                resolution.text = "640";
                // Return is held across two frames and then released, so the key is not left down
                // for later steps.
                Input.SetKey(KeyCode.Return, true);
                Step(2);
                Input.SetKey(KeyCode.Return, false);

                Assert.False(dialog.IsVisible);
                Assert.Equal(1.5f, Object.FindObjectOfType<CanvasScaler>().scaleFactor);
                // Read from the file itself rather than BrabedexData.Instance, which shows that
                // the values were written.
                var saved = BrabedexJsonUtil.DeserializeFile<BrabedexData>(BrabedexFileConstants.ConfigFilePath, false);
                Assert.Equal(1.5f, saved.InterfaceScale);
                Assert.Equal(640f, saved.MaxVideoResolution);
            }
            finally
            {
                BrabedexData.Instance.InterfaceScale = 1;
                BrabedexData.Instance.MaxVideoResolution = BrabedexConstants.MaxVideoResolution;
                BrabedexData.Instance.Save();
            }
        }
    }
}
