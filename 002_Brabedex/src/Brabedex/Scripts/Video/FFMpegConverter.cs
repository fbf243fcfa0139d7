/*
 * Runs the bundled ffmpeg to turn a recorded video into GIF, MOV or animated PNG. Each conversion
 * returns a cancelable task wrapping the process. GIF is done in two passes in a queue: build a
 * palette image in the temporary cache, render the GIF with that palette, then delete the palette.
 * FixFFMpegPermissions makes the binary executable and throws if chmod reports that it could not
 * change the mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using Externals.Mokus.UnityUtils.Threading;
using Externals.Mokus.UnityUtils.Utils;
using Externals.Mokus.UnityUtils.Utils.Processes;
using Brabedex.Scripts.CameraControl;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
using File = System.IO.File;
using Debug = UnityEngine.Debug;

namespace Brabedex.Scripts.Video
{
    public static class FFMpegConverter
    {
        #region consts

        private const string PaletteFile = "gifpalette.png";
         
        // ReSharper disable once InconsistentNaming 
        private const string PermissionErrorText = "unable to change";
            
        /// <summary>
        /// Arguments are the input and the palette path. The palette is built from frames sampled
        /// at 50 fps, with stats_mode=diff weighting pixels that change.
        /// </summary>
        private static readonly string CreatePalleteCommand = 
            "-i \"{0}\" -vf \"fps=50,palettegen=stats_mode=diff\" -y \"{1}\"";
        /// <summary>
        /// Arguments are the input, the palette and the output. Bayer dithering is applied, with
        /// diff_mode=rectangle limiting updates to changed regions.
        /// </summary>
        private static readonly string CreateGifCommand =
            "-i \"{0}\" -i \"{1}\" -lavfi \"fps=50 [x]; [x][1:v] paletteuse=dither=bayer:bayer_scale=5:diff_mode=rectangle\" -y \"{2}\"";
        /// <summary>
        /// -c:v copy puts the existing video stream into the new container without re-encoding.
        /// </summary>
        private static readonly string CreateMovCommand = "-i \"{0}\" -c:v copy -b:v {1} -y \"{2}\"";
        /// <summary>
        /// -plays 0 makes the animated PNG loop without end.
        /// </summary>
        private static readonly string CreateAPNGCommand = " -i \"{0}\" -f apng -plays 0 -y \"{1}\"";

        #endregion
        private static void OnConvert() {
        }

        public static ICancelableTask ConvertToGif(string file, string outputFile) {
            OnConvert();
            // The palette has a fixed name in the temporary cache folder and is overwritten on
            // each run (-y).
            var paletteFile = Path.Combine(Application.temporaryCachePath, PaletteFile);
            return DoConvertToGif(file, outputFile, paletteFile);
        }

        public static ICancelableTask ConvertToMov(string file, string outputFile, int bitrate) {
            OnConvert();
            var command = CreateMovCommand.FormatThis(file, bitrate, outputFile);
            return CreateProcess(command);
        }
		
        public static ICancelableTask ConvertToAPNG(string file, string outputFile, int bitrate) {
            OnConvert();
            var command = CreateAPNGCommand.FormatThis(file, outputFile);
            return CreateProcess(command);
        }

        private static CancelableQueue DoConvertToGif(string file, string outputFile, string paletteFile) {
            var queue = new CancelableQueue();
            queue.Enqueue(CreateProcess(CreatePalleteCommand.FormatThis(file, paletteFile)));
            queue.Enqueue(CreateProcess(CreateGifCommand.FormatThis(file, paletteFile, outputFile)));
            // The deletion is queued last, so it follows the GIF pass that reads the palette.
            queue.Enqueue(new FakeCancelableTask(() => File.Delete(paletteFile)));
            return queue;
        }

        private static CancelableProcess CreateProcess(string command) {
            Debug.Log($"ffmpeg {command} exists: {File.Exists(CaptureConstants.FFMpegPath)}");
            // Output is redirected and no shell or window is used, so ffmpeg runs as a hidden
            // child process.
            var process = new CancelableProcess(
                new ProcessStartInfo
                {
                    FileName = CaptureConstants.FFMpegPath,
                    Arguments = command,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                });
            process.LogErrorToOutput = true;
            return process;
        }

        //see https://forum.unity.com/threads/heres-a-work-around-for-file-system-deletion-permission-errors-on-mac.771907/
        public static void FixFFMpegPermissions() {
            // The path is single-quoted so spaces survive, and a+x grants execute permission to
            // every user class.
            ProcessRunResult res = ProcessUtil.RunDetailed(
                "chmod",
                "a+x " + '\'' + CaptureConstants.FFMpegPath + '\'',
                false);
            
            Debug.Log($"Grant permission for: {CaptureConstants.FFMpegPath}");

            // A null error string counts as success.
            if (res.Error?.ToLower().Contains(PermissionErrorText) ?? false)
            {
                throw new FFMpegPermissionException("Can't change ffmpeg permissions");
            }
        }
        
    }
    
    public class FFMpegPermissionException : Exception
    {
        public FFMpegPermissionException() {}

        public FFMpegPermissionException(string message) : base(message) {}
    }
}
