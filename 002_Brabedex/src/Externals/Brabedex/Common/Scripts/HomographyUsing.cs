/*
 * Scope object: on creation it assigns the camera to each homography and refreshes it, and on
 * disposal it sets the camera back to null and refreshes again. The collection is enumerated on
 * each pass.
 */
using System.Collections.Generic;
using Brabedex.Scripts.Video;
using Mokus2D.Util.Resources;
using UnityEngine;

namespace Externals.Brabedex.Common.Scripts
{
	public class HomographyUsing : DisposableBase
	{
		private readonly Camera _camera;
		private readonly bool _isInverse;
		private readonly IEnumerable<Homography> _homographies;

		public HomographyUsing(IEnumerable<Homography> homographies, Camera camera) {
			_homographies = homographies;
			_camera = camera;
			SetHomographies(camera);
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			SetHomographies(null);
		}

		private void SetHomographies(Camera camera) {
			foreach (var htg in _homographies)
			{
				htg.Camera = camera;
				htg.Refresh();
			}
		}
	}
}
