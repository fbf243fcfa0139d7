/*
 * Sizes a child RectMask2D against the width of a transition handle.
 */
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList
{
	public class EasingBorderMask : RectTransformBehaviour
	{
		private RectMask2D _mask;

		protected override void Awake()
		{
			base.Awake();
			_mask = GetComponentInChildren<RectMask2D>();
		}

		/// <summary>
		/// If the handle is wider than this rect, the mask spans the full width and is turned off.
		/// Otherwise it spans half this width plus half the handle width; for example, width 100
		/// and handle 40 give 70.
		/// </summary>
		public void RefreshMask(float handleWidth)
		{
			if (handleWidth > RectTransform.rect.width)
			{
				_mask.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.RectTransform.rect.width);
				_mask.enabled = false;
			}
			else
			{
				_mask.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, this.RectTransform.rect.width / 2 + handleWidth / 2);
				_mask.enabled = true;
			}
		}
	}
}
