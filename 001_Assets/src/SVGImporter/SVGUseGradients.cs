/*
 * Chooses whether gradients are used always, automatically or never.
 */
namespace SVGImporter
{
	public enum SVGUseGradients
	{
		Always = 0,
		Auto = 1,
		Never = 2
	}
}
