/*
 * Read-only access to four corner points and a corner radius of a template.
 */
using UnityEngine;

namespace Externals.Brabedex.Common
{
	public interface ITemplateCoords
	{
		Vector2 LeftTopVector { get; }
		Vector2 RightTopVector { get; }
		Vector2 LeftBottomVector { get; }
		Vector2 RightBottomVector { get; }
		int CornerRadius { get; }
	}
}
