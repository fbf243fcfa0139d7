/*
 * Groups a symbol item's internal actions into transitions by their Source. All actions with the
 * same source map to one transition, and a new one is built from the item and that source.
 */
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Brabedex.Scripts.UI.ActionParts.TransitionHolders;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.View
{
   public class SymbolItemTransitions : TransitionsListBase<InternalAction, SymbolItemTransition>
   {
      private readonly SymbolItem _item;

      public SymbolItemTransitions(SymbolItem item) {
         _item = item;
      }

      protected override SymbolItemTransition GetExistingTransition(InternalAction action) {
         return Transitions.FirstOrDefault(t => action.Source == t.Source);
      }

      protected override SymbolItemTransition CreateTransition(InternalAction action) {
         return new SymbolItemTransition(_item, action.Source);
      }
   }
}
