/*
 * Chooses whether paths are closed always, never or automatically.
 */
namespace SVGImporter.Utils
{
	public enum ClosePathRule{
		ALWAYS = 0,
		NEVER,
		AUTO
	}
}
