/*
 * Exposes an SVG shape as an array of SVGPath values.
 */
using UnityEngine;

namespace SVGImporter
{
	public interface ISVGShape
	{
		SVGPath[] shape { get; }
	}
}
