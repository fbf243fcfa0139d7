/*
 * Tracks whether the scroll-rect loader is closed or open; Closed is the default.
 */
namespace Brabedex.Scripts.MirrorApp.FilesList
{
    public enum ScrollRectLoaderState
    {
        Closed,
        Open
    }
}
