/*
 * An object that says, while it holds the input focus, whether it takes the delete key itself; while it
 * does, the workspace's hotkeys wait (an artboard's name field leaves them to the workspace).
 */
namespace Assets.Brabedex.Scripts.UI.Selection
{
    public interface IAllowDelete
    {
        bool IsDeleteAllowed { get; }
    }
}
