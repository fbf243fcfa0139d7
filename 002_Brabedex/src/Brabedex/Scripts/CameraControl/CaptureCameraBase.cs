/*
 * Holds the capture camera and the canvas above it. It keeps the camera's render texture at the
 * requested resolution, sets the orthographic size in proportion to a screen-relative height, and
 * flips the canvas between world space and screen-space-camera. Camera is set in Awake and Canvas
 * in Start, so the texture and size methods need both to have run first.
 */
using Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Brabedex.Scripts.CameraControl
{
	public class CaptureCameraBase : CameraBehaviourBase
	{
		private const int TextureDepth = 24;
		private static readonly float CameraScreenSize = 5f;
		
		public Camera Camera { get; private set; }
		public Canvas Canvas { get; private set; }

		protected override void Awake() {
			base.Awake();
			Camera = GetComponent<Camera>();
		}

		protected override void Start() {
			base.Start();
			Canvas = GetCanvas();
		}

		protected virtual Canvas GetCanvas() => GetComponentInParent<Canvas>();

		public bool IsCameraInCaptureMode {
			set {
				Canvas.renderMode = value ? RenderMode.WorldSpace : RenderMode.ScreenSpaceCamera;
			}
		}

		protected void RefreshTexture(Vector2 textureSize, float cameraSizeY) {

			// The texture is reused while its size matches and rebuilt otherwise.
			if (Camera.targetTexture == null || Camera.targetTexture.Size() != textureSize)
			{
				// The old texture is destroyed before it is replaced so its GPU memory is
				// released.
				if (Camera.targetTexture != null) Destroy(Camera.targetTexture);
				Camera.targetTexture = new RenderTexture((int)textureSize.x, (int)textureSize.y, TextureDepth);
			}
			
			RefreshOrthographicSize(cameraSizeY);
		}

		public void RefreshOrthographicSize(float cameraSizeY) {
			// Example: cameraSizeY 540 on a screen 1080 high with scaleFactor 1 gives 540 / 1080 *
			// 5 * 1 = 2.5.
			Camera.orthographicSize = cameraSizeY / ScreenUtil.Size.y * CameraScreenSize * Canvas.scaleFactor;
		}
	}
}
