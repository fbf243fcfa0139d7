/*
 * Saves a snapshot image at the click of a button. Awake hides the render canvas and render
 * camera. Each click shows them and renders the camera once into a temporary 400×400
 * RenderTexture. The pixels are then read into a Texture2D and written as a PNG under the desktop
 * folder. A finally block releases the texture and hides the objects again, even when writing
 * fails.
 */
using System;
using System.IO;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Rendering;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Test
{
	public class RenderTest : BehaviourBase
	{
		private const int Size = 400;
		private GameObject _renderCanvas;
		private Camera _renderCamera;
		private Button _button;

		protected override void Awake()
		{
			base.Awake();

			// GameObject.Find returns only active objects, so RenderCanvas and RenderCamera must
			// be active when Awake runs; the stored references still work after
			// SetRenderObjectsActive(false).
			_renderCanvas = GameObject.Find("RenderCanvas");
			_renderCamera = GameObject.Find("RenderCamera").GetComponent<Camera>();
			_button = GetComponentInChildren<Button>();

			_button.onClick.AddListener(OnButtonClick);

			SetRenderObjectsActive(false);
		}

		private void OnButtonClick()
		{
			SetRenderObjectsActive(true);

			// Temporary render textures come from a pool, so this one must be handed back with
			// ReleaseTemporary, which the finally block does.
			RenderTexture renderTexture = RenderTexture.GetTemporary(Size, Size);
			renderTexture.Create();

			_renderCamera.targetTexture = renderTexture;
			_renderCamera.Render();

			var bigTexture = new Texture2D(Size, Size);
			// ReadPixels reads from RenderTexture.active, so the rendered texture is made active
			// only inside this scope.
			using (new RestoreActiveTexture())
			{
				RenderTexture.active = renderTexture;

				bigTexture.ReadPixels(new Rect(0, 0, Size, Size), 0, 0);
				bigTexture.Apply();
			}

			string fullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
				"RasterizedImages/huj.png");
			byte[] bytes = bigTexture.EncodeToPNG();
			// The PNG bytes are already encoded, so the Texture2D can be destroyed before the
			// write.
			UnityEngine.Object.Destroy(bigTexture);
			try
			{
				// WriteAllBytes throws if the RasterizedImages folder does not exist on the
				// desktop; cleanup still runs in finally.
				File.WriteAllBytes(fullPath, bytes);
			}
			finally
			{
				_renderCamera.targetTexture = null;
				RenderTexture.ReleaseTemporary(renderTexture);

				SetRenderObjectsActive(false);
			}
		}

		private void SetRenderObjectsActive(bool value)
		{
			_renderCanvas.SetActive(value);
			_renderCamera.gameObject.SetActive(value);
		}
	}
}
