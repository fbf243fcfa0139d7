/*
 * An item container that is told when its media changes, with both the old and the new media.
 */
using Assets.Brabedex.Scripts.Media;

namespace Brabedex.Scripts.Containers
{
    public interface IRectangleContainer : IItemContainer
    {
        void OnChangeMedia(ItemMedia oldMedia, ItemMedia newMedia);
    }
}
