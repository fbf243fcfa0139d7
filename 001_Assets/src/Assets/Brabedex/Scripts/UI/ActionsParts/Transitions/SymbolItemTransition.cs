/*
 * A transition from an item to a symbol item, set once at construction; it takes its symbol from
 * the source item and builds an InternalTransitionView for display.
 */
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions
{
    public class SymbolItemTransition : TransitionBase
    {
        public readonly SymbolItem Target;
        public readonly Assets.Brabedex.Scripts.WorkspaceItems.ItemBase Source;
        /// <summary>
        /// Uses the source item's symbol, matching the artboard transitions, which also read the
        /// source side.
        /// </summary>
        public override Symbol Symbol => Source.ParentSymbol;

        public SymbolItemTransition(SymbolItem target, Assets.Brabedex.Scripts.WorkspaceItems.ItemBase source)
        {
            Target = target;
            Source = source;
        }

        protected override TransitionViewBase DoCreateView(Workspace workspace)
        {
            return InternalTransitionView.Instantiate(workspace, this);
        }
    }
}
