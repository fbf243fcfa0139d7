/*
 * A single view loaded from resources that is placed at the left of two points and stretched
 * horizontally to the distance between them.
 */
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using Assets.Externals.Telriren.UnityUtils.Utils;

namespace Assets.Brabedex.Scripts.Bindings
{
	[ResourcesPath(Path)]
	public class KeyframeConnectionView : RectTransformBehaviour
	{
		#region Fields

		private const string Path = "Prefabs/Bindings/KeyframeConnection";

		#endregion
		#region Properties

		public static KeyframeConnectionView Instance
		{
			get { return ResourcesSingleton<KeyframeConnectionView>.Instance; }
		}

		#endregion
		#region Methods

		public void SetSize(Vector3 start, Vector3 end)
		{
			// The points are swapped when end lies left of start, so the width is never negative.
			// For example, start.x 80 and end.x 20 give position x 20 and width 60.
			if(end.x < start.x)
				ObjectUtil.Replace(ref start, ref end);

			RectTransform.localPosition = start;

			RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (end.x - start.x));
		}

		#endregion
	}
}
