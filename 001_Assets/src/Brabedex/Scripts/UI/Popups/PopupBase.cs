/*
 * A popup that hides itself when a mouse button or touch happens outside its rectangle.
 */
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using UnityEngine;

namespace Brabedex.Scripts.UI.Popups
{
	public class PopupBase : RectTransformBehaviour
	{
		private int _showFrame;
		
		protected virtual void Update()
		{
			// The frame check ignores the press that opened the popup. If it was enabled at frame
			// 100, presses count from frame 101 on.
			if (Time.frameCount > _showFrame && InputUtil.AnyMouseOrTouch() && !RectTransform.ContainsCurrentMousePoint())
			{
				IsVisible = false;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			_showFrame = Time.frameCount;
		}
	}
}
