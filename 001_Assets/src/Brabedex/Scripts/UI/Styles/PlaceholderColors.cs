/*
 * A GraphicColors variant whose unselected colour is the placeholder colour; the selected colour
 * stays the same.
 */
using Assets.Brabedex.Scripts.Constants;
using UnityEngine;

namespace Brabedex.Scripts.UI.Styles
{
	public class PlaceholderColors : GraphicColors
	{
		public override Color DefaultColor => GraphicsConstants.ElementPlaceholder;
	}
}
