// Stand-in for the Unity engine: UnityEngine.Video.VideoPlayer. There is no decoder: the player runs its
// clock over the frames of the clip at its url, whose frame count and frame rate the machine's ffprobe
// reads from the file, raising started, seekCompleted and loopPointReached at EngineLoop steps.
// Nothing is drawn into the target texture.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private static readonly List<VideoPlayer> Players = new List<VideoPlayer>();
        private double _time;
        private bool _startPending;
        private bool _seekPending;

        static VideoPlayer()
        {
            EngineLoop.BeforeUpdate += () =>
            {
                foreach (VideoPlayer player in Players.ToArray())
                {
                    player.Tick();
                }
            };
        }

        public VideoPlayer()
        {
            Players.Add(this);
        }

        private string _url;
        private ulong _frameCount;
        private float _frameRate = 30f;

        public event EventHandler started;

        public event EventHandler loopPointReached;

        public event EventHandler seekCompleted;

        public string url
        {
            get => _url;
            set
            {
                _url = value;
                Probe();
            }
        }

        public VideoSource source { get; set; } = VideoSource.VideoClip;

        public RenderTexture targetTexture { get; set; }

        public bool isPlaying { get; private set; }

        public float frameRate => _frameRate;

        /// <summary>
        /// With a VideoClip source this stub reports no frames, since it has no clip. Unity gives
        /// the clip's frame count.
        /// </summary>
        public ulong frameCount => source == VideoSource.Url && url != null ? _frameCount : 0;

        public long frame
        {
            get => (long)(_time * frameRate);
            set
            {
                _time = value / (double)frameRate;
                _seekPending = true;
            }
        }

        public void Play()
        {
            // Play switches source to Url whenever a url is set. Unity's Play leaves source as it
            // is.
            if (!string.IsNullOrEmpty(url))
            {
                source = VideoSource.Url;
            }
            if (!isPlaying)
            {
                _startPending = true;
            }
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            _time = 0;
            _startPending = false;
        }

        // The clip's frame count and rate as ffprobe reads them from the file; a file it can't read has no frames.
        private void Probe()
        {
            _frameCount = 0;
            var start = new ProcessStartInfo("ffprobe", $"-v error -select_streams v:0 -count_packets -show_entries stream=nb_read_packets,r_frame_rate -of csv=p=0 \"{_url}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                var fields = process.StandardOutput.ReadToEnd().Trim().Split(',', '/');
                process.WaitForExit();
                if (fields.Length == 3)
                {
                    _frameRate = float.Parse(fields[0], CultureInfo.InvariantCulture) / float.Parse(fields[1], CultureInfo.InvariantCulture);
                    _frameCount = ulong.Parse(fields[2], CultureInfo.InvariantCulture);
                }
            }
        }

        private void Tick()
        {
            if (WasDestroyed)
            {
                Players.Remove(this);
                return;
            }
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (_seekPending)
            {
                _seekPending = false;
                seekCompleted?.Invoke(this);
            }
            if (!isPlaying)
            {
                return;
            }
            if (_startPending)
            {
                _startPending = false;
                started?.Invoke(this);
                return;
            }
            _time += Time.deltaTime;
            if (frame >= (long)frameCount)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }

    public enum VideoSource
    {
        VideoClip,
        Url
    }
}
