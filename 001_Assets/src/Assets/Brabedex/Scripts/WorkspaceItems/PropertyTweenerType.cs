/*
 * Picks between the default property tweener and one for the selected artboard.
 */
namespace Assets.Brabedex.Scripts.WorkspaceItems
{
    public enum PropertyTweenerType
    {
        Default,
        SelectedArtboard
    }
}
