/*
 * Draws a rounded-corner background. It gives its Image a new material from the
 * "Brabedex/RoundCorners" shader and copies the image colour into it. SetData sizes the shader
 * from template corner coordinates and hands those coordinates to the mesh modifier.
 */
using Brabedex.Scripts.Video;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Externals.Brabedex.Common.Scripts
{
	public class BackgroundScreen : InitializableBehaviour
	{
		private Material _material;
		private Image _image;
		private TemplateMeshModifier _meshModifier;

		private void Awake() {
			Initialize();
		}

		protected override void DoInitialize() {
			_material = new Material(Shader.Find("Brabedex/RoundCorners"));
			_image = GetComponent<Image>();
			_image.material = _material;
			SetColor();
			_meshModifier = GetComponent<TemplateMeshModifier>();
		}

		private void SetColor() {
			Initialize();
			_material.SetColor("_Color", _image.color);
		}

		public void SetData(ITemplateCoords coords) {
			if(coords != null) {
			// Width is the top edge's length and height is the right edge's. Example: LT (0,0), RT
			// (4,0), RB (4,3) give (4,3).
			var s = new Vector2((coords.RightTopVector - coords.LeftTopVector).magnitude, (coords.RightBottomVector - coords.RightTopVector).magnitude);
			_material.SetVector("_TextureSize", s);
			_material.SetFloat("_CornerRadius", coords.CornerRadius);
			}
			// A null coords value skips the shader sizing but still refreshes the colour and
			// clears the mesh coords.
			SetColor();
			_meshModifier.Coords = coords;
		}

	}
}
