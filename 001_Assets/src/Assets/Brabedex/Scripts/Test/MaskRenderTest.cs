/*
 * Shows what a camera renders through an Image found by the sibling name RenderImage. Awake
 * creates a texture the size of the camera's target texture, wraps the whole texture in a centred
 * sprite and gives that sprite to the Image. After each render of the camera on this GameObject,
 * OnPostRender copies the target into that texture.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Test
{
	public class MaskRenderTest : RectTransformBehaviour
	{
		private Camera _renderCamera;
		private Texture2D _spriteTexture;
		private Sprite _sprite;
		private Image _renderImage;

		protected override void Awake()
		{
			base.Awake();

			_renderCamera = GetComponent<Camera>();
			_renderImage = this.GetComponentInSibling<Image>("RenderImage");

			// The camera must already have a targetTexture here; Graphics.CopyTexture also needs
			// the source and destination to match in size and use compatible formats.
			_spriteTexture = new Texture2D(_renderCamera.targetTexture.width, _renderCamera.targetTexture.height,
				TextureFormat.ARGB32, false);
			var renderTextureRect = _spriteTexture.Rect();
			_sprite = Sprite.Create(_spriteTexture, renderTextureRect, new Vector2(0.5f, 0.5f), 100f, 0,
				SpriteMeshType.FullRect);
			_renderImage.sprite = _sprite;
		}

		public void OnPostRender()
		{
			Graphics.CopyTexture(_renderCamera.targetTexture, _spriteTexture);
		}
	}
}
