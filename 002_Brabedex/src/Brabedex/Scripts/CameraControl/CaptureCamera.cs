/*
 * Switches a camera in and out of capture mode. StartCapture turns the camera on, puts the parent
 * canvas into world space, sizes the render texture and orthographic view from the target's height
 * times scale, and centres the camera on the target. StopCapture turns the mode off.
 */
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;


namespace Brabedex.Scripts.CameraControl
{

	// Records frames from camera
	public class CaptureCamera : CaptureCameraBase
	{
		/// <summary>
		/// Guarded so the canvas mode and camera flag change only when the value changes.
		/// </summary>
		private bool _isCapturing;
		public bool IsCapturing {
			get => _isCapturing;
			private set {
				if (_isCapturing != value) {
					_isCapturing = value;
					IsCameraInCaptureMode = value;
					Camera.enabled = value;
				}
			}
		}

		protected override void Awake() {
			base.Awake();
			Camera.enabled = false;
		}

		public void StopCapture() {
			if (!IsCapturing) return;
			IsCapturing = false;
		}

		public void StartCapture(Vector2 size, Vector2 textureResolution, float scale, RectTransform target) {
			if (IsCapturing) return;
			
			IsCapturing = true;
			// Example: size.y 200 and scale 1.5 give 300, which RefreshOrthographicSize turns into
			// the view size.
			var cameraSize = size.y * scale;
			RefreshTexture(textureResolution, cameraSize);
			PositionCamera(target);
		}

		protected override void Start() {
			base.Start();
		}

		private void PositionCamera(RectTransform target) {
			transform.position = target.GetWorldCenter();
		}

	}
}
