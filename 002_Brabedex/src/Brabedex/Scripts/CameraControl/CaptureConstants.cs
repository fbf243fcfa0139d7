using System.IO;
using Brabedex.Scripts.Video;
using UnityEngine;

namespace Brabedex.Scripts.CameraControl
{
	public static class CaptureConstants
	{
		public const int FPS = 60;

		private static string ffmpegFile =
#if UNITY_EDITOR_OSX || UNITY_STANDALONE_OSX
            "FFmpeg/Mac/ffmpeg";
#else
			"FFmpeg/Windows/ffmpeg.exe";
#endif
		
		public static readonly string FFMpegPath = Path.Combine(Application.streamingAssetsPath, ffmpegFile);

		public const int BitrateMult = 12;

		public static void Initialize() {
		}
	}
}
