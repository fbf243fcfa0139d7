/*
 * Enumerates action kinds: clicks, long and plain presses, release, hovering, drag and scroll
 * phases, plus Default and Auto.
 */
namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public enum ActionType
    {
        Default,
        Click,
        DoubleClick,
        LongPress,
        Press,
        Release,
        HoverIn,
        HoverOut,
        DragBegin,
        DragEnd,
        ScrollBegin,
        ScrollEnd,
        ScrollRelease,
        Auto
    }
}
