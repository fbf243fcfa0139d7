/*
 * End-to-end checks of video export in the editor. Record makes a fresh temporary folder, clicks
 * the preview's capture button twice ten steps apart, and waits for the export dialog. Save sets
 * the dialog's output file, clicks Save, and waits until the button is interactable again. The
 * tests check the saved file's header bytes, its frame count from ffprobe, that a GIF export
 * leaves no palette image in the temporary cache, and the error shown when the target folder does
 * not exist.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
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
            // Each recording gets its own random folder under the temporary cache, so one test
            // never sees another's files.
            _folder = Directory.CreateDirectory(Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName())).FullName;
            var capture = Workspace.Preview.Header.CaptureButton;
            // The ten engine steps between start and stop are the frames the recording holds.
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
            // Save returns once the Save button is interactable again and gives up after 300
            // frames, each slept about 33 ms.
            Click(At(dialog.SaveButton));
            // A frame takes its real time, as in the player, where the recorder's clock runs beside the video's.
            Assert.True(EngineLoop.StepUntil(() => { Thread.Sleep(33); return dialog.SaveButton.interactable; }, Frame, 300));
        }

        /// <summary>
        /// Reads the whole file and decodes count bytes from start as ASCII, for comparing format
        /// signatures.
        /// </summary>
        private static string Head(string file, int start, int count) => Encoding.ASCII.GetString(File.ReadAllBytes(file), start, count);

        // The frames of a video file, as ffprobe counts them.
        private static int Frames(string file)
        {
            // ffprobe counts the packets of the first video stream and prints only the number; it
            // is started by bare name, so it must be on the PATH.
            var start = new ProcessStartInfo("ffprobe", $"-v error -select_streams v:0 -count_packets -show_entries stream=nb_read_packets -of csv=p=0 \"{file}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                // int.Parse throws if ffprobe prints an error or nothing instead of a count.
                return int.Parse(process.StandardOutput.ReadToEnd().Trim());
            }
        }

        [Fact]
        public void RecordingSavesAsMp4()
        {
            var dialog = Record();
            var file = Path.Combine(_folder, "clip.mp4");
            Save(dialog, file);

            Assert.Equal(Messages.Dialogs.VideoHasBeenSaved, dialog.transform.Find("Message").GetComponent<Text>().text);
            // An MP4 file has "ftyp" at bytes 4 to 7, right after the first box's size.
            Assert.Equal("ftyp", Head(file, 4, 4));
        }

        [Fact]
        public void TemplateExportHoldsTheRecordedFrames()
        {
            var dialog = Record();
            // The recorded clip's frames are counted from the dialog's video player URL before the
            // iPhone X template is chosen.
            var recorded = Frames(dialog.GetComponentInChildren<UnityEngine.Video.VideoPlayer>().url);
            Click(At(dialog.Get<TemplateToggle>(t => t.Data.Name == "iPhone X").Toggle));
            var file = Path.Combine(_folder, "clip.mp4");
            Save(dialog, file);

            // The export may gain frames but must not lose any; the message shows both counts.
            Assert.True(Frames(file) >= recorded, $"{Frames(file)} of {recorded} frames");
        }

        [Fact]
        public void RecordingSavesAsGifWithoutLeavingItsPalette()
        {
            var dialog = Record();
            Click(At(dialog.Settings.GifToggle.Toggle));
            // No extension is given, and the file is expected with .gif added.
            var file = Path.Combine(_folder, "clip");
            Save(dialog, file);

            Assert.Equal("GIF89a", Head(file + ".gif", 0, 6));
            // The palette image written for the GIF conversion must be gone once saving ends.
            Assert.False(File.Exists(Path.Combine(Application.temporaryCachePath, "gifpalette.png")));
        }

        [Fact]
        public void FailedConversionShowsTheError()
        {
            var dialog = Record();
            Click(At(dialog.Settings.GifToggle.Toggle));
            // The "missing" folder is never created, so writing the GIF there fails.
            Save(dialog, Path.Combine(_folder, "missing", "clip.gif"));

            var error = dialog.transform.Find("ErrorMessage");
            Assert.True(error.gameObject.activeSelf);
            Assert.Equal(Messages.Dialogs.Errors.ErrorWhileSavingVideoFile, error.GetComponent<Text>().text);
            // The error message takes the place of the success message.
            Assert.False(dialog.transform.Find("Message").gameObject.activeSelf);
        }
    }
}
