/*
 * Records three solid frames with NatCorderCapture and checks the decoded video. A canvas holds an
 * artboard and a capture camera carrying CaptureCamera and NatCorderCapture. The test takes the
 * output path from FileRenderedEvent, sets 30 fps, and steps once before StartCapture. For each
 * frame it fills a 4x2 texture with one red level, blits it into the camera's target texture, sets
 * the timestamp and steps the engine. After StopCapture, ffmpeg decodes the file to raw planes
 * whose luma bytes are compared.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Brabedex.Scripts.CameraControl;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Video
{
    /// <summary>
    /// The capture camera of the preview, under a canvas, recording what it is shown a frame a step.
    /// </summary>
    [Collection("Engine")]
    public class NatCorderCaptureTests : EngineHost
    {
        [Fact]
        public void RecordingHoldsEachFrameTheCameraWasShown()
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var artboard = new GameObject("Artboard", typeof(RectTransform));
            artboard.transform.SetParent(canvas.transform);
            var cameraObject = new GameObject("CaptureCamera", typeof(Camera), typeof(CaptureCamera), typeof(NatCorderCapture));
            cameraObject.transform.SetParent(canvas.transform);
            var capture = cameraObject.GetComponent<NatCorderCapture>();
            string recording = null;
            capture.FileRenderedEvent += path => recording = path;
            capture.FPS = 30;
            EngineLoop.Step(1f / 30);

            // The video is recorded at 4 by 2, the size of the texture blitted each frame, which
            // gives the 8 luma bytes per frame checked below.
            capture.StartCapture(new Vector2(4, 2), new Vector2(4, 2), 1f, (RectTransform)artboard.transform);
            var shown = new Texture2D(4, 2);
            // There is one red level per frame with green and blue at 0, so the expected luma
            // values are round(0.299 × red): 0, 15 and 76.
            var reds = new byte[] { 0, 51, 255 };
            for (var frame = 0; frame < reds.Length; frame++)
            {
                shown.SetPixels32(Enumerable.Repeat(new Color32(reds[frame], 0, 0, 255), 8).ToArray());
                Graphics.Blit(shown, cameraObject.GetComponent<Camera>().targetTexture);
                // Timestamps are in nanoseconds with integer division, so the frames get 0,
                // 33333333 and 66666666.
                capture.Timestamp = frame * 1000000000L / 30;
                EngineLoop.Step(1f / 30);
            }
            capture.StopCapture();

            // The recording decoded to its planes: 4x2 luma, then 2x1 of each chroma.
            const int frameSize = 4 * 2 + 2 * 2 * 1;
            var bytes = Decode(recording);
            // Three frames of 12 bytes each make 36 in all, so a dropped or repeated frame changes
            // the length.
            Assert.Equal(reds.Length * frameSize, bytes.Length);
            for (var frame = 0; frame < reds.Length; frame++)
            {
                // The luma plane: 0.299 of the red.
                Assert.All(bytes.Skip(frame * frameSize).Take(8), y => Assert.Equal((int)System.Math.Round(0.299 * reds[frame]), y));
            }
        }

        private static byte[] Decode(string video)
        {
            // Decodes to raw yuv420p on standard output; ffmpeg is started by bare name, so it
            // must be on the PATH.
            var start = new ProcessStartInfo("ffmpeg", $"-v error -i \"{video}\" -f rawvideo -pix_fmt yuv420p -")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            using (var output = new MemoryStream())
            {
                // All output is read before WaitForExit, so a full pipe cannot block ffmpeg.
                process.StandardOutput.BaseStream.CopyTo(output);
                process.WaitForExit();
                return output.ToArray();
            }
        }
    }
}
