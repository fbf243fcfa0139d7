/*
 * Every frame, grows the window back to a minimum size whenever it has been made smaller in either
 * dimension.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.UI.Window
{
	public class WindowSize : RectTransformBehaviour
	{
		CanvasScaler _canvas;
		protected override void Awake()
		{
			base.Awake();
			_canvas = RteAnchorTools.GetCanvas(RectTransform).GetComponent<CanvasScaler>();
		}
		public void Update()
		{
			// The minimum is in canvas units, and the scale factor turns it into pixels. For
			// example, 800 units wide at factor 1.5 needs 1200 pixels.
			var minWindowSize = BrabedexConstants.MinWindowSize * _canvas.scaleFactor;
			if (Screen.width < minWindowSize.x || Screen.height < minWindowSize.y)
			{
				var max = Vector2Extensions.Max(minWindowSize, ScreenUtil.Size);
				// false keeps the app windowed; the casts truncate.
				Screen.SetResolution((int)max.x, (int)max.y, false);
			}
		}
	}
}
