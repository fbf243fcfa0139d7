/*
 * Clip rule: nonzero is zero and the default, and evenodd follows.
 */
namespace SVGImporter.Rendering
{
	public enum SVGClipRule {
		nonzero=0,
		evenodd
	}
}
