/*
 * Base for artboard item actions: Add runs the base logic, then stores the source item's parent
 * artboard in a property subclasses can read.
 */
using Assets.Brabedex.Scripts.WorkspaceItems;

namespace Assets.Brabedex.Scripts.UI.ActionsParts {

    public abstract class FromArtboardItemAction : ItemActionBase {

        protected Artboard Artboard { get; private set; }

        protected FromArtboardItemAction(ItemBase source, ActionId actionId) : base(source, actionId) {}

        public override void Add() {
            base.Add();

            // Read after base.Add. Remove does not clear it, so the value stays available after
            // removal.
            Artboard = Source.ParentArtboard;
        }

        public override void Remove() {
            base.Remove();
        }
    }
}
