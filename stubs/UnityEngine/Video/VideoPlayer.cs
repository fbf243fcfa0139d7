// Stand-in for the Unity engine: UnityEngine.Video.VideoPlayer. There is no decoder: the player runs its
// clock over the frames that VideoPlayer.FrameCountOf reports for the url (a host may set it; by default
// a video has no frames), raising started, seekCompleted and loopPointReached at EngineLoop steps.
// Nothing is drawn into the target texture.
using System;
using System.Collections.Generic;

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

        // The number of frames of the video at a url.
        public static Func<string, ulong> FrameCountOf { get; set; } = url => 0;

        public event EventHandler started;

        public event EventHandler loopPointReached;

        public event EventHandler seekCompleted;

        public string url { get; set; }

        public VideoSource source { get; set; } = VideoSource.VideoClip;

        public RenderTexture targetTexture { get; set; }

        public bool isPlaying { get; private set; }

        public float frameRate { get; set; } = 30f;

        public ulong frameCount => source == VideoSource.Url && url != null ? FrameCountOf(url) : 0;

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
