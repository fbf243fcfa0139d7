/*
 * Holds the folder name used for prototypes.
 */
namespace Brabedex.Scripts.MirrorWeb
{
	public static class WebPlayerConstants
	{
		public static readonly string PrototypesFolder = "prototypes";
	}
}
