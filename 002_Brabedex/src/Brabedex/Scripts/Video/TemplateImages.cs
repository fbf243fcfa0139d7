/*
 * Loads a template's background, foreground and optional shadow images from its folder into three
 * child RawImages, and sizes this rect to match. The color string fills the placeholder in the
 * background and foreground file names. Changing the color reloads from the last SetData data, so
 * SetData must come first. A missing file hides its image, and LoadImages then needs at least one
 * of background and foreground, of equal size when both exist.
 */
using System.IO;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Brabedex.Common.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Video
{
	public class TemplateImages : RectTransformBehaviour
	{
		public RawImage Background { get; private set; }
		public RawImage Shadow { get; private set; }
		public RawImage Foreground { get; private set; }

		public Vector2 Size { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			Background = this.GetComponent<RawImage>("Background");
			Foreground = this.GetComponent<RawImage>("Foreground");
			// Shadow is optional, and each use checks it for null.
			Shadow = this.TryGetComponent<RawImage>("Shadow");
		}

		private string _color;
		private TemplateData _data;

		public string Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					LoadImages(_data);
				}
			}
		}

		public const string BackgroundFileFormat = "background{0}.png";
		public const string ForegroundFileFormat = "foreground{0}.png";
		public const string ShadowFileName = "shadow.png";

		private static void DestroyTexture(RawImage image)
		{
			if (image.texture != null)
			{
				Destroy(image.texture);
				// Setting the reference to null stops later checks from seeing the destroyed
				// texture.
				image.texture = null;
			}
		}

		private Texture2D LoadTexture(TemplateData data, string format, RawImage image)
		{
			return LoadTextureFile(data, format.FormatThis(_color), image);
		}

		private Texture2D LoadTextureFile(TemplateData data, string fileName, RawImage image)
		{
			// The old texture is destroyed before loading, so a missing file leaves the image
			// empty and hidden.
			DestroyTexture(image);

			var path = Path.Combine(data.Folder, fileName);

			Texture2D texture = null;

			if (File.Exists(path))
			{
				texture = TextureUtil.LoadTexture(path, mipmap: true);
			}

			SetTexture(image, texture);

			return texture;
		}

		private static void SetTexture(RawImage image, Texture2D texture)
		{
			if (texture != null)
			{
				image.texture = texture;
			}

			// A null texture only hides the image; it does not replace what image.texture held.
			image.gameObject.SetActive(texture != null);
		}

		public void SetEmpty(Vector2 size)
		{
			Size = size;
			DestroyTexture(Background);
			DestroyTexture(Foreground);
			
			if (Shadow != null)
			{
				DestroyTexture(Shadow);
			}

			// Only the foreground is hidden; the background stays active with no texture.
			Foreground.gameObject.SetActive(false);
			RefreshSize();
		}

		public void SetData(TemplateData data, string color = null)
		{
			// An explicit color wins; otherwise the config's DefaultColor is used, which reads
			// data.json through Config.
			_color = color ?? data.Config.DefaultColor;
			_data = data;
			LoadImages(data);
		}

		private void LoadImages(TemplateData data)
		{
			print("Loading textures");

			var background = LoadTexture(data, BackgroundFileFormat, Background);
			var foreground = LoadTexture(data, ForegroundFileFormat, Foreground);

			if (Shadow != null)
			{
				LoadTextureFile(data, ShadowFileName, Shadow);
			}

			// These checks run after the textures are assigned, so when they throw, the images
			// already show the new files.
			if (background != null && foreground != null && background.Size() != foreground.Size())
			{
				throw new TemplateException(TemplateException.ForegroundAndBackgroundSizeAreDifferent);
			}

			if ((background ?? foreground) == null)
			{
				throw new TemplateException(TemplateException.NoBackgroundAndForegroundTexturesInFolder + " " + data.Folder);
			}

			AdjustSize(background, foreground);
		}

		private void AdjustSize(Texture2D background, Texture2D foreground)
		{
			// The background's size wins over the foreground's. Both being null fails here, so
			// SetTexures needs at least one texture.
			var texture = background ?? foreground;
			Size = texture.Size();
			RefreshSize();
		}

		public void SetTexures(Texture2D background, Texture2D foreground)
		{
			SetTexture(Background, background);
			SetTexture(Foreground, foreground);

			AdjustSize(background, foreground);
		}

		public void RefreshSize()
		{
			TransformUtil.ResizeInParent(base.RectTransform, Size);
		}
	}
}
