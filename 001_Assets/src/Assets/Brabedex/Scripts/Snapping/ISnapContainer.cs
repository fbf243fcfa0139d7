using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Snapping
{
    /// <summary>
    /// A container that items snap to: its item, the grid of its children's snap points and the
    /// workspace that shows the guides.
    /// </summary>
    public interface ISnapContainer
    {
        ItemBase Item { get; }
        SnapGrid SnapGrid { get; }
        Workspace Workspace { get; }
    }
}
