/*
 * Records the camera's frames into an MP4 through NatCorder's MP4Recorder. StartCapture first has
 * CaptureCamera create the target texture, then opens a recorder at that texture's size. While
 * capturing, OnRenderImage copies each rendered frame into the recorder with a timestamp.
 * StopCapture disposes the recorder, and the recorder reports the finished file through
 * OnVideoRendered, which raises FileRenderedEvent with a plain path.
 */
using NatCorder;
using NatCorder.Clocks;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using System;
using System.IO;
using UnityEngine;

namespace Brabedex.Scripts.CameraControl
{
	public class NatCorderCapture : CameraBehaviourBase
	{
		private const string StartFileNameRemove = "file://";
		private Camera _camera;

		/// <summary>
		/// When set, this value is stamped on every frame instead of the realtime clock.
		/// </summary>
		public long? Timestamp;
		private RealtimeClock _clock;

		public event Action<string> FileRenderedEvent;
		private MP4Recorder _recorder;
		private CaptureCamera _captureCamera;
		public bool IsCapturing { get; private set; }
		public int? FPS;

		protected override void Awake() {
			base.Awake();
			_camera = GetComponent<Camera>();
			_captureCamera = GetComponent<CaptureCamera>();
		}


		public static int GetBitRate(Vector2 size) => GetBitRate((int)size.x, (int)size.y);

		/// <summary>
		/// Example: 1920 x 1080 x 12 = 24,883,200 bits per second.
		/// </summary>
		public static int GetBitRate(int width, int height) => width * height * CaptureConstants.BitrateMult;

		public void StartCapture(Vector2 size, Vector2 videoResolution, float scale, RectTransform target) {
			print("StartCapture");
			_captureCamera.StartCapture(size, videoResolution, scale, target);
			// This must come after the CaptureCamera call, because that call creates the texture
			// whose size is read here.
			var bitRate = GetBitRate(_camera.targetTexture.width, _camera.targetTexture.height);
			try
			{
				_recorder = new MP4Recorder(_camera.targetTexture.width, _camera.targetTexture.height,
					FPS ?? CaptureConstants.FPS, 0, 0, OnVideoRendered, bitRate);
			} catch (Exception e) {
				// The whole inner-exception chain is logged before the exception is rethrown, and
				// IsCapturing stays false.
				var exception = e; 
				while (exception != null) {
					LogException(exception);
					exception = exception.InnerException;
				}
				
				throw;
			}

			IsCapturing = true;
			_clock = new RealtimeClock();
		}

		private void LogException(Exception e) {
			// Only the exception's type, message and Data entries are printed.
			if (e?.Data != null)
			{
				print($"Logging exception {e.GetType()} {e.Message}");
				foreach (var key in e.Data.Keys) {
					print($"{key}:{e.Data[key]}");
				}
			}
		}


		public override void OnPostRender() {
			base.OnPostRender();
		}

		private void OnRenderImage(RenderTexture src, RenderTexture dest) {
			// The frame is passed on to the destination first, so the display keeps updating
			// whether or not recording runs.
			Graphics.Blit(src, dest);
			if (!IsCapturing) return;

			var frame = _recorder.AcquireFrame();

			long ts = Timestamp ?? _clock.Timestamp;
			Graphics.Blit(src, frame);
			_recorder.CommitFrame(frame, ts);
		}
		
		
		private void OnVideoRendered(string path) {
			print($"end video render {path} exists: {File.Exists(path)}");
			path = path.RemoveAtStart(StartFileNameRemove);
			FileRenderedEvent.Dispatch(path);
		}

		public void StopCapture() {
			if (!IsCapturing) return;
			
			print("StopCapture");
			_captureCamera.StopCapture();
			IsCapturing = false;
			print("StopRecording");
			_recorder.Dispose();
		}
		
	}
}
