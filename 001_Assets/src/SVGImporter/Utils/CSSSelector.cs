/*
 * Kinds of CSS selector: none, element, id or class.
 */
namespace SVGImporter.Utils
{
	public enum CSSSelector
	{
		None = 0,
		Element,
		Id,
		Class
	}
}
