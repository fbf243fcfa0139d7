/*
 * Renders the items of the parent ItemsRenderer into a new Texture2D. Render points the camera at
 * a temporary render texture of the requested size, sets the orthographic size from the height and
 * renders. It then copies the pixels into a Texture2D, restoring the previously active render
 * texture afterwards. Finally it detaches and releases the temporary texture and returns the new
 * texture to the caller.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols.Previews;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Telriren.UnityUtils.Rendering;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.CameraControl
{
    public class ItemsRendererCamera : CaptureCameraBase
    {
		public Material ClearAlphaMaterial;

        private Vector2 _size;
        public Vector2 CameraSize
        {
            set => _size = value;
        }

		private ItemsRenderer _itemsRenderer;
		protected override void Awake()
		{
			_itemsRenderer = GetComponentInParent<ItemsRenderer>();
			base.Awake();
		}
		protected override Canvas GetCanvas()
		{
			return _itemsRenderer.GetComponentInChildren<Canvas>();
		}

        public Texture2D Render(Vector2 size)
		{
			// Sizes are truncated to int, so a 100.7 x 50.2 request gives a 100 x 50 texture.
			var temp = RenderTexture.GetTemporary((int)size.x, (int)size.y);
			temp.Create();
            Camera.targetTexture = temp;
            RefreshOrthographicSize(size.y);
			Camera.Render();
        
		    var tmpTexture = new Texture2D((int)size.x, (int)size.y);
            using (new RestoreActiveTexture())
            {
                RenderTexture.active = temp;
                tmpTexture.ReadPixels(new Rect(0, 0, (int)size.x, (int)size.y), 0, 0);
                tmpTexture.Apply();
            }
            // The camera is detached before the release so it does not keep pointing at a released
            // texture.
            Camera.targetTexture = null;
            RenderTexture.ReleaseTemporary(temp);
			return tmpTexture;
		}
	}
}
