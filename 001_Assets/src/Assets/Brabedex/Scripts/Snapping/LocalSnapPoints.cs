/*
 * Snap points measured in the owner item's own space and added straight away to the given
 * container, rather than to the container of the owner's parent.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.Snapping
{
    public class LocalSnapPoints : ItemSnapPoints
    {
        readonly ISnapContainer _container;

        public LocalSnapPoints(ItemBase owner, ISnapContainer container) : base(owner)
        {
            _container = container;
            AddToParent();
        }

        protected override ISnapContainer GetContainer()
        {
            return _container;
        }

        protected override ItemBase GetParent()
        {
            return Owner;
        }
    }
}
