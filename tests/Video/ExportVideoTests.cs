using System.IO;
using System.Text;
using Assets.Brabedex.Scripts.Texts;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.Video;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Video
{
    /// <summary>
    /// The preview recorded with its capture button, then saved from the export dialog that shows when the
    /// recording stops; ffmpeg is the one the build ships in StreamingAssets.
    /// </summary>
    public class ExportVideoTests : EditorHost
    {
        private string _folder;

        private ExportVideoDialog Record()
        {
            _folder = Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName())).FullName;
            var capture = Workspace.Preview.Header.CaptureButton;
            Run(capture.SimulateAreaClick());
            Step(10);
            Run(capture.SimulateAreaClick());
            var dialog = Workspace.Dialogs.ExportVideo;
            Assert.True(EngineLoop.StepUntil(() => dialog.IsVisible, Frame, 10));
            return dialog;
        }

        private static void Save(ExportVideoDialog dialog, string file)
        {
            dialog.TestCaptureFile = file;
            Run(dialog.SaveButton.SimulateAreaClick());
            Assert.True(EngineLoop.StepUntil(() => dialog.SaveButton.interactable, Frame, 300));
        }

        private static string Head(string file, int start, int count) => Encoding.ASCII.GetString(File.ReadAllBytes(file), start, count);

        [Fact]
        public void RecordingSavesAsMp4()
        {
            var dialog = Record();
            var file = Path.Combine(_folder, "clip.mp4");
            Save(dialog, file);

            Assert.Equal(Messages.Dialogs.VideoHasBeenSaved, dialog.transform.Find("Message").GetComponent<Text>().text);
            Assert.Equal("ftyp", Head(file, 4, 4));
        }

        [Fact]
        public void RecordingSavesAsGifWithoutLeavingItsPalette()
        {
            var dialog = Record();
            Run(dialog.Settings.GifToggle.Toggle.SimulateAreaClick());
            var file = Path.Combine(_folder, "clip");
            Save(dialog, file);

            Assert.Equal("GIF89a", Head(file + ".gif", 0, 6));
            Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "gifpalette.png")));
        }

        [Fact]
        public void FailedConversionShowsTheError()
        {
            var dialog = Record();
            Run(dialog.Settings.GifToggle.Toggle.SimulateAreaClick());
            Save(dialog, Path.Combine(_folder, "missing", "clip.gif"));

            var error = dialog.transform.Find("ErrorMessage");
            Assert.True(error.gameObject.activeSelf);
            Assert.Equal(Messages.Dialogs.Errors.ErrorWhileSavingVideoFile, error.GetComponent<Text>().text);
            Assert.False(dialog.transform.Find("Message").gameObject.activeSelf);
        }
    }
}
