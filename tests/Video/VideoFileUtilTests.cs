using System.IO;
using System.Threading.Tasks;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Video;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Video
{
    /// <summary>
    /// Export through ffmpeg, with a stand-in ffmpeg in StreamingAssets that writes down its
    /// arguments and makes the file that they name last.
    /// </summary>
    public class VideoFileUtilTests : EngineHost
    {
        private readonly string _folder = Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName());
        private readonly string _log;

        public VideoFileUtilTests()
        {
            Directory.CreateDirectory(_folder);
            _log = Path.Combine(_folder, "ffmpeg.log");
            Directory.CreateDirectory(Path.GetDirectoryName(CaptureConstants.FFMpegPath));
            File.WriteAllText(CaptureConstants.FFMpegPath,
                "#!/bin/sh\necho \"$@\" >> \"$FFMPEG_LOG\"\nfor last; do :; done\necho out > \"$last\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + CaptureConstants.FFMpegPath + "\"").WaitForExit();
            System.Environment.SetEnvironmentVariable("FFMPEG_LOG", _log);
        }

        [Fact]
        public async Task GifIsMadeWithAPaletteThatIsRemovedAfterwards()
        {
            var capture = Path.Combine(_folder, "capture.y4m");
            File.WriteAllText(capture, "frames");
            var palette = Path.Combine(Application.temporaryCachePath, "gifpalette.png");

            await VideoFileUtil.SaveVideoFile(capture, "gif", Path.Combine(_folder, "clip"), 2000).Run();

            var calls = File.ReadAllLines(_log);
            Assert.Equal(2, calls.Length);
            Assert.Equal($"-i {capture} -vf fps=50,palettegen=stats_mode=diff -y {palette}", calls[0]);
            Assert.StartsWith($"-i {capture} -i {palette} -lavfi", calls[1]);
            Assert.EndsWith(Path.Combine(_folder, "clip.gif"), calls[1]);
            Assert.True(File.Exists(Path.Combine(_folder, "clip.gif")));
            Assert.False(File.Exists(palette));
        }

        [Fact]
        public void Mp4IsCopiedWithoutFfmpeg()
        {
            var capture = Path.Combine(_folder, "capture.mp4");
            File.WriteAllText(capture, "frames");

            var task = VideoFileUtil.SaveVideoFile(capture, "mp4", Path.Combine(_folder, "clip.mp4"), 2000);

            Assert.Null(task);
            Assert.Equal("frames", File.ReadAllText(Path.Combine(_folder, "clip.mp4")));
            Assert.False(File.Exists(_log));
        }
    }
}
