/*
 * Sets "_TopSection" on the "Prototype" homography material to the ratio of the image's
 * height/width to the template's height/width. Remove resets it to 1.
 */
using Brabedex.Scripts.Video;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Externals.Brabedex.Common.Scripts
{
	public class TopWidthFitting : InitializableBehaviour
	{
		private TemplateContainer _container;
		private Homography _homography;

		private void Awake() {
			Initialize();
		}

		protected override void DoInitialize() {
			_container = GetComponent<TemplateContainer>();
			_homography = this.GetComponent<Homography>("Prototype");
		}

		public void Apply() {
			Initialize();
			if(!_container.HasImage) return;
			
			var containerAspectRatio = _container.Template.Config.AspectRatioVector;
			var imageSize = _container.ImageSize;
			// Example: a 1000x500 image (0.5) with a 16:9 template (0.5625) gives about 0.889.
			var topWidthRatio = ((imageSize.y / imageSize.x) / (containerAspectRatio.y / containerAspectRatio.x));
			SetTopSection(topWidthRatio);
		}

		public void Remove() {
			Initialize();
			SetTopSection(1);
		}

		private void SetTopSection(float value) => _homography.HomographyMaterial.SetFloat("_TopSection", value);
	}
}
