/*
 * Shows a media resource as either a raster sprite or an SVG, scaled to fit this container with
 * its aspect ratio kept. ShowResource hides both images first, then sets whichever setter matches
 * the resource type; each setter calls ScaleAndShow, which activates only the image that received
 * content.
 */
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.UI;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.Properties.Media {
	public class ProportionalImageContainer : RectTransformBehaviour {
		private Image _image;
		private SVGImage _svgImage;

		protected override void Awake() {
			base.Awake();
			_image = this.GetComponentInChildren<Image>("Image", true);
			_svgImage = GetComponentInChildren<SVGImage>();
		}

		/// <summary>
		/// Clears both contents through the setters, which skip scaling on null, then deactivates
		/// both images.
		/// </summary>
		public void HideImage() {
			SvgAsset = null;
			Sprite = null;
			_image.gameObject.SetActive(false);
			_svgImage.gameObject.SetActive(false);
		}

		public SerializableColor ImageColor {
			set {
				_image.color = (Color) value;
				_svgImage.color = (Color) value;
			}
		}

		public SVGAsset SvgAsset {
			set {
				_svgImage.vectorGraphics = value;
				if (value != null) {
					ScaleAndShow(_svgImage.rectTransform, value.bounds.size);
				}
			}
		}

		public Sprite Sprite {
			get { return _image.sprite; }
			set {
				_image.sprite = value;
				if (Sprite != null) {
					Vector2 imageSize = Sprite.texture.Size();
					ScaleAndShow(_image.rectTransform, imageSize);
				}
			}
		}

		private void ScaleAndShow(RectTransform rectTransform, Vector2 imageSize) {
			// Takes the smaller ratio so the image fits on both axes; a 200x100 container and a
			// 400x400 image give min(0.5, 0.25) = 0.25, so 100x100.
			float scale = RectTransform.rect.size.Divide(imageSize).MinXY();
			rectTransform.SetSize(imageSize*scale);
			rectTransform.localPosition = Vector3.zero;
			rectTransform.gameObject.SetActive(true);
			// Offsets by half the leftover space; in that example (100, 0) / 2 = (50, 0).
			rectTransform.SetLocalPositionXY((RectTransform.rect.size - rectTransform.rect.size)/2f);
		}

		public void ShowResource(Workspace workspace, string file) {
			MediaResource res = workspace.MediaManager.GetResourceById(file);
			ShowResource(res);
		}

		public void ShowResource(MediaResource resource) {
			HideImage();
			var resaaw = resource as ImageResource;
			if (resaaw != null) {
				Sprite = resaaw.GetSprite();
			}
			var svg = resource as SVGResource;
			if (svg != null) {
				SvgAsset = svg.GetAsset();
			}
		}
	}
}
