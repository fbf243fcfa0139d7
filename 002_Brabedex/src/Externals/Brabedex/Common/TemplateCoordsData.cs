/*
 * A plain holder of the four corners and the corner radius of ITemplateCoords, filled by setting
 * its properties.
 */
using UnityEngine;

namespace Externals.Brabedex.Common
{
	public class TemplateCoordsData : ITemplateCoords
	{
		public Vector2 LeftTopVector { get; set; }
		public Vector2 RightTopVector { get; set; }
		public Vector2 LeftBottomVector { get; set; }
		public Vector2 RightBottomVector { get; set; }
		public int CornerRadius { get; set; }
	}
}
