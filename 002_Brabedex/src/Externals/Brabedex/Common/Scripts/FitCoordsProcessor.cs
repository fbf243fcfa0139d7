/*
 * Adjusts a template's corner quad to the loaded image's aspect ratio when Fit is off and the
 * container has an image. It trims the quad symmetrically along one axis, so the remaining area
 * matches the image's proportions. It also lowers the corner radius by the trimmed distance.
 * Changing Fit makes the container recompute its coords.
 */
using Brabedex.Scripts.Video;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using System;
using UnityEngine;

namespace Externals.Brabedex.Common.Scripts
{
	public class FitCoordsProcessor : InitializableBehaviour, ITemplateCoordsProcessor
	{
		#region consts

		private const float AspectRatioDiff = 0.02f;

		#endregion

		private bool _fit;
		public bool Fit {
			get => _fit;
			set {
				if (_fit != value) {
					_fit = value;
					Initialize();
					// The refresh runs only while the object is active.
					if (gameObject.activeInHierarchy) _container.RefreshCoords();
				}
			}
		}

		private TemplateContainer _container;

		protected override void DoInitialize() {
			_container = GetComponent<TemplateContainer>();
		}

		private void Awake() {
			Initialize();
		}

		public ITemplateCoords ProcessCoords(TemplateCoords coords) {
			if (Fit || !_container.HasImage)
				return coords;

			var containerAspect = _container.ImageSize.x / _container.ImageSize.y;
			var coordsAspect = coords.AspectRatioVector.x / coords.AspectRatioVector.y;
			// Aspects within AspectRatioDiff of each other are treated as equal, and the coords
			// are returned unchanged.
			if(MathExtensions.FuzzyEquals(containerAspect, coordsAspect, AspectRatioDiff))
				return coords;
			
			Vector2 newLeftTopCoords, newLeftBottomCoords, newRightTopCoords, newRightBottomCoords;
			float fittingCorrection;

			// If the image is wider than the quad, top and bottom corners move toward each other
			// along the side edges. Example: image aspect 2 and quad aspect 1 give ratio 0.25,
			// which keeps the middle 50% of the height.
			if (containerAspect > coordsAspect) {
				var ratio = (1 - coordsAspect / containerAspect) / 2;
					
				newLeftTopCoords = StepTo(coords.LeftTopVector, coords.LeftBottomVector, ratio);
				newLeftBottomCoords = StepTo(coords.LeftBottomVector, coords.LeftTopVector, ratio);
				newRightTopCoords = StepTo(coords.RightTopVector, coords.RightBottomVector, ratio);
				newRightBottomCoords = StepTo(coords.RightBottomVector, coords.RightTopVector, ratio);
				// Example: side edges of 100 and ratio 0.25 give 25, so a radius of 30 becomes 5.
				// The result is clamped at 0 and truncated to int.
				fittingCorrection = Mathf.Max(ratio * coords.LeftTopVector.DistanceTo(coords.LeftBottomVector), ratio * coords.RightTopVector.DistanceTo(coords.RightBottomVector));
			} else {
				// If the image is narrower than the quad, left and right corners move toward each
				// other along the top and bottom edges.
				var ratio = (1 - containerAspect / coordsAspect) / 2;
				newLeftTopCoords = StepTo(coords.LeftTopVector, coords.RightTopVector, ratio);
				newRightTopCoords = StepTo(coords.RightTopVector, coords.LeftTopVector, ratio);
				newLeftBottomCoords = StepTo(coords.LeftBottomVector, coords.RightBottomVector, ratio);
				newRightBottomCoords = StepTo(coords.RightBottomVector, coords.LeftBottomVector, ratio);
				fittingCorrection = Mathf.Max(ratio * coords.LeftTopVector.DistanceTo(coords.RightTopVector), ratio * coords.LeftBottomVector.DistanceTo(coords.RightBottomVector));
			}

			return new TemplateCoordsData {
				CornerRadius = (int)Math.Max(coords.CornerRadius - fittingCorrection, 0),
				LeftTopVector = newLeftTopCoords, 
				LeftBottomVector = newLeftBottomCoords, 
				RightTopVector = newRightTopCoords,
				RightBottomVector = newRightBottomCoords
			};
		}

		/// <summary>
		/// Linear step from start toward target: a ratio of 0 keeps start, and 1 reaches target.
		/// </summary>
		private Vector2 StepTo(Vector2 start, Vector2 target, float offsetRatio) => start + (target - start) * offsetRatio;
	}
}
