/*
 * Lists the visible, hidden and collapse states, with Visible as the default.
 */
namespace SVGImporter.Rendering
{
	public enum SVGVisibility {
		Visible = 0,
		Hidden,
		Collapse
	}
}
