/*
 * BeforeRender takes a transform list, and Render draws the element.
 */
using UnityEngine;

namespace SVGImporter.Rendering
{
	public interface ISVGDrawable
	{
		void BeforeRender(SVGTransformList transformList);
		void Render();
	}
}
