/*
 * Exercises video export. Each test loads a saved animation, records the preview with the capture
 * button, picks an output format in the export dialog and saves to Unity's temporary cache folder.
 * It then checks that a non-empty file was written and deletes the file. SaveRecording passes the
 * target path through TestCaptureFile rather than a file picker, and waits for the dialog's saved
 * event before inspecting the file.
 */
using System.IO;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.UnityTestTools.Mokus;
using global::Brabedex.Scripts.Video;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class VideoTest : BrabedexTest
    {
        [TestMethod]
        public async Task SaveGIF()
        {
            await RecordVideo();
            await Workspace.Dialogs.ExportVideo.Settings.GifToggle.Toggle.SimulateAreaClick();
            var file = await SaveRecording("huj.gif");
            AssertTrue(file.Exists, "GIF file should exist");
            AssertTrue(file.Length > 0, "Should be not zero size");
            file.Delete();
        }
        
        [TestMethod]
        public async Task SaveTemplate()
        {
            await RecordVideo();
            // Selects a template toggle by its data name before choosing MP4, so the export runs
            // with both a template and a format set.
            await Get<TemplateToggle>(t => t.Data.Name == "Samsung S9").SimulateAreaClick();
            await Workspace.Dialogs.ExportVideo.Settings.Mp4Toggle.Toggle.SimulateAreaClick();
            var file = await SaveRecording("huj.mp4");
            AssertTrue(file.Exists, "Video should exist");
            AssertTrue(file.Length > 0, "Should be not zero size");
            file.Delete();
        }

        private async Task<FileInfo> SaveRecording(string fileName)
        {
            var file = Path.Combine(Application.temporaryCachePath, fileName);
            // Removes any file left from an earlier run so the Exists and Length checks can only
            // pass on a freshly written file.
            if (File.Exists(file))
            {
                File.Delete(file);
            }
            Workspace.Dialogs.ExportVideo.TestCaptureFile = file;
            
            await Workspace.Dialogs.ExportVideo.SaveButton.SimulateAreaClick();
            await Workspace.Dialogs.ExportVideo.FileSavedEvent.Await();

            return new FileInfo(file);
        }

        private async Task RecordVideo()
        {
            await LoadFromStreamingAssets("VideoAnimation");

            await Workspace.Preview.Header.CaptureButton.SimulateAreaClick();
            // The same capture button is clicked twice: the first click starts recording and the
            // second, after Wait(5), stops it.
            await TestBehaviour.Wait(5);
            await Workspace.Preview.Header.CaptureButton.SimulateAreaClick();
            await TestBehaviour.Wait();
        }
    }
}
