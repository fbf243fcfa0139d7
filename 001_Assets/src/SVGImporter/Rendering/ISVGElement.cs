/*
 * An SVG element that exposes its attributes, paint, transform matrix, and its outline and clip
 * path as lists of point lists.
 */
using System.Collections.Generic;
using UnityEngine;
using SVGImporter.Document;
using SVGImporter.Rendering;
using SVGImporter.Utils;

namespace SVGImporter.Rendering
{
	public interface ISVGElement
	{
		AttributeList attrList { get; }
		SVGPaintable paintable { get; }
		SVGMatrix transformMatrix { get;}
		List<List<Vector2>> GetPath();
		List<List<Vector2>> GetClipPath();
	}
}
