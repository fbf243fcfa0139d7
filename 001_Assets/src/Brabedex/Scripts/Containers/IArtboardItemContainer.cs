/*
 * Extends the item container with callbacks for descendants and artboard transitions being added
 * or removed, plus a request to refresh its mask.
 */
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Brabedex.Scripts.Containers
{
    public interface IArtboardItemContainer : IItemContainer
    {
        void OnAddOffspring(ItemBase item);
        void OnRemoveOffspring(ItemBase item);
        void OnAddTransition(ArtboardTransition transition);
        void OnRemoveTransition(ArtboardTransition transition);
        void RefreshMask();
    }
}
