/*
 * Stand-in for NatCorder's MP4Recorder, the video recorder (an MP4 encoder that can't be had here).
 * Each committed frame is read back from its render texture and appended, uncompressed, to a
 * YUV4MPEG2 file at the recorder's frame rate, repeated or dropped to follow the frame timestamps
 * (nanoseconds). Disposing the recorder has the machine's ffmpeg encode that file into an H.264 MP4
 * file, as NatCorder records, and hands the MP4 file's path to the recording callback.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace NatCorder
{
    public class MP4Recorder : IDisposable
    {
        private const double NanosecondsPerSecond = 1e9;

        private readonly int _width;
        private readonly int _height;
        private readonly int _framerate;
        private readonly Action<string> _recordingCallback;
        private readonly string _path;
        private readonly FileStream _stream;
        private readonly byte[] _frameBytes;
        private RenderTexture _frame;
        private Texture2D _readback;
        private long? _firstTimestamp;
        private long _writtenFrames;

        public MP4Recorder(int width, int height, int framerate, int sampleRate, int channelCount,
            Action<string> recordingCallback, int bitrate)
        {
            _width = width;
            _height = height;
            _framerate = framerate;
            _recordingCallback = recordingCallback;
            _frameBytes = new byte[width * height * 3];
            _path = Path.Combine(Application.temporaryCachePath,
                "recording_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff") + ".y4m");
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            _stream = new FileStream(_path, FileMode.Create, FileAccess.Write);
            var header = $"YUV4MPEG2 W{width} H{height} F{framerate}:1 Ip A1:1 C444\n";
            var headerBytes = System.Text.Encoding.ASCII.GetBytes(header);
            _stream.Write(headerBytes, 0, headerBytes.Length);
        }

        public RenderTexture AcquireFrame()
        {
            if (_frame == null)
            {
                _frame = new RenderTexture(_width, _height, 24);
            }
            return _frame;
        }

        public void CommitFrame(RenderTexture frame, long timestamp)
        {
            if (_readback == null)
            {
                _readback = new Texture2D(_width, _height, TextureFormat.RGBA32, false);
            }
            var previous = RenderTexture.active;
            RenderTexture.active = frame;
            _readback.ReadPixels(new Rect(0, 0, _width, _height), 0, 0);
            _readback.Apply();
            RenderTexture.active = previous;
            ConvertFrame(_readback.GetPixels32());

            if (_firstTimestamp == null)
            {
                _firstTimestamp = timestamp;
            }
            var frameIndex = (long) Math.Round((timestamp - _firstTimestamp.Value) * _framerate / NanosecondsPerSecond);
            while (_writtenFrames <= frameIndex)
            {
                WriteFrame();
            }
        }

        private void ConvertFrame(Color32[] pixels)
        {
            var planeSize = _width * _height;
            for (var row = 0; row < _height; row++)
            {
                // Texture rows go bottom up, YUV4MPEG2 rows top down.
                var source = (_height - 1 - row) * _width;
                var target = row * _width;
                for (var column = 0; column < _width; column++)
                {
                    var pixel = pixels[source + column];
                    var index = target + column;
                    _frameBytes[index] = ToByte(0.299 * pixel.r + 0.587 * pixel.g + 0.114 * pixel.b);
                    _frameBytes[planeSize + index] = ToByte(128 - 0.168736 * pixel.r - 0.331264 * pixel.g + 0.5 * pixel.b);
                    _frameBytes[2 * planeSize + index] = ToByte(128 + 0.5 * pixel.r - 0.418688 * pixel.g - 0.081312 * pixel.b);
                }
            }
        }

        private static byte ToByte(double value) => (byte) Math.Max(0, Math.Min(255, Math.Round(value)));

        private void WriteFrame()
        {
            var marker = System.Text.Encoding.ASCII.GetBytes("FRAME\n");
            _stream.Write(marker, 0, marker.Length);
            _stream.Write(_frameBytes, 0, _frameBytes.Length);
            _writtenFrames++;
        }

        public void Dispose()
        {
            _stream.Dispose();
            var mp4 = Path.ChangeExtension(_path, "mp4");
            // Lossless, so that the recording keeps the frames as they were shown; H.264 wants even sizes.
            var encode = new ProcessStartInfo("ffmpeg",
                $"-v error -i \"{_path}\" -vf pad=ceil(iw/2)*2:ceil(ih/2)*2 -c:v libx264 -qp 0 -pix_fmt yuv420p -y \"{mp4}\"")
            {
                UseShellExecute = false
            };
            using (var process = Process.Start(encode))
            {
                process.WaitForExit();
            }
            File.Delete(_path);
            _recordingCallback?.Invoke(mp4);
        }
    }
}
