/*
 * Container creator set up with the MirrorContainer type, doing no extra work when a container is
 * added.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.Containers;

namespace Brabedex.Scripts.PreviewApp.ItemsProcessing {
    public class MirrorProcessor : ContainerCreatorBase {
        public MirrorProcessor() : base(typeof(MirrorContainer)) { }

        protected override void OnContainerAdded(ItemBase item, 
            IItemContainer container) {
        }
    }
}
