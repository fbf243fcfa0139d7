/*
 * Applies a corner quad to an object carrying a Homography, a TemplateMeshModifier and a Graphic.
 * Null coords turn the homography off and clear the mesh coords. Otherwise the mesh is updated and
 * marked for rebuild, and the homography receives the coords and is turned on.
 */
using Brabedex.Scripts.Video;
using Assets.Telriren.UnityTools.Behaviour;
using UnityEngine;
using UnityEngine.UI;

namespace Externals.Brabedex.Common.Scripts
{
	[RequireComponent(typeof(Homography), typeof(TemplateMeshModifier), typeof(Graphic))]
	public class HomographyObject : InitializableBehaviour
	{
		public Homography Homography { get; private set; }
		public TemplateMeshModifier MeshModifier { get; private set; }
		public Graphic Image { get; private set; }


		private void Awake() {
			Initialize();
		}

		public void SetCoords(ITemplateCoords coords) {

			if (coords == null)
			{
				Homography.IsEnabled = false;
				MeshModifier.Coords = null;
                return;
			}

            MeshModifier.Coords = coords;
			Image.SetVerticesDirty();
			Homography.SetCoords(coords);
			Homography.IsEnabled = true;
		}

		protected override void DoInitialize() {
			Homography = GetComponent<Homography>();
			// Initialized here so the Homography is set up before this object uses it, whatever
			// order the Awake calls run in.
			Homography.Initialize();
			MeshModifier = GetComponent<TemplateMeshModifier>();
			Image = GetComponent<Graphic>();
		}
	}
}
