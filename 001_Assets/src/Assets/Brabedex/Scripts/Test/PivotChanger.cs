/*
 * Awake copies the RectTransform's current pivot into the public Pivot field. After that, Update
 * writes the field back every frame, so edits to Pivot take effect immediately.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Test
{
	public class PivotChanger : RectTransformBehaviour
	{
		public Vector2 Pivot;

		protected override void Awake()
		{
			base.Awake();
			Pivot = RectTransform.pivot;
		}

		public void Update()
		{
			RectTransform.pivot = Pivot;
		}
	}
}
