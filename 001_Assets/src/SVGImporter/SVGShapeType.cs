/*
 * Marks an SVG shape's fill and stroke parts as bit flags that can be combined.
 */
using System;

namespace SVGImporter
{
	/// <summary>
	/// Shape type.
	/// </summary>
	[Flags]
	public enum SVGShapeType{
		NONE = 0,
		FILL = 1,
		STROKE = 2,
		ANTIALIASING = 4
	}
}
