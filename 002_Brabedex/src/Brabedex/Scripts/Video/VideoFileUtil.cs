using System;
using Externals.Brabedex.Common.Scripts.Constants;
using Externals.Mokus.UnityUtils.Threading;
using Brabedex.Scripts.Utils;
using UnityEngine;

namespace Brabedex.Scripts.Video
{
    public static class VideoFileUtil
    {
        private const char ExtensionSeparator = '.';
        
        /// <summary>
        /// Item1 tells whether recording is supported, and Item2 carries the error message when it
        /// is not.
        /// </summary>
        public static Tuple<bool, string> IsSystemCompatible()
        {
            if (PlatformUtil.IsWindows7)
                return new Tuple<bool, string>(false, CommonMessages.Errors.VideoRecordingIsNotAvailableOnWindows7);
            if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.MacOSX && !PlatformUtil.IsMacOSX1013OrNewer)
                return new Tuple<bool, string>(false, CommonMessages.Errors.VideoRecordingIsNotAvailableOnMacOS);
             
            return new Tuple<bool, string>(true, null);
        }

        public static ICancelableTask SaveVideoFile(string tempPath, string format, string fileName, int bitrate) {
            // Example: "clip" with "gif" becomes "clip.gif". The check is case-sensitive, so
            // "clip.GIF" becomes "clip.GIF.gif".
            if (GetExtension(fileName) != format) fileName = $"{fileName}.{format}";

            return DoSaveCapture(tempPath, fileName, bitrate);
        }
        
        /// <summary>
        /// Example: "a.mp4" gives "mp4", and a name without an extension gives "".
        /// </summary>
        public static string GetExtension(string fileName) => System.IO.Path.GetExtension(fileName).Trim(ExtensionSeparator);

        /// <summary>
        /// Picks the save path from the extension. An mp4 is copied at once and a null task is
        /// returned. A gif, mov or png starts an ffmpeg conversion. Any other extension does
        /// nothing and returns null.
        /// </summary>
        private static ICancelableTask DoSaveCapture(string tempPath, string fileName, int bitrate) {
            ICancelableTask task = null;
            var extension = System.IO.Path.GetExtension(fileName).TrimStart(ExtensionSeparator);
            if (extension == "mp4")
            {
                DoSaveVideoCapture(tempPath,fileName);
            } else if (extension == "gif")
            {
                task = FFMpegConverter.ConvertToGif(tempPath, fileName);
            } else if (extension == "mov")
            {
                task = FFMpegConverter.ConvertToMov(tempPath, fileName, bitrate);
            } else if (extension == "png")
            {
                task = FFMpegConverter.ConvertToAPNG(tempPath, fileName, bitrate); 
            }

            return task;
        }

        private static void DoSaveVideoCapture(string tempPath, string fileName) {
            if (fileName != null)
            {
                var fi = new System.IO.FileInfo(tempPath);
                Debug.Log($"saving video capture {tempPath} to {fileName}, file exists: {System.IO.File.Exists(tempPath)} size: {fi.Length}");
                // The existing target is removed first, because File.Copy without overwrite throws
                // when the destination exists.
                if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);

                System.IO.File.Copy(tempPath, fileName);
            }
        }
    }
}
