/*
 * Base for commands that write property transition values into one artboard transition.
 */
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;

namespace Brabedex.Scripts.Commands.Transitions
{
    public abstract class ChangeTransitionCommandBase : Command, ITransitionCommand
    {
        private readonly ArtboardTransition _transition;
        protected ChangeTransitionCommandBase(global::Assets.Brabedex.Scripts.UI.Workspace workspace, ArtboardTransition transition) : base(workspace)
        {
            _transition = transition;
        }
        /// <summary>
        /// Finds or creates the entry for the item and property names in value, then copies value
        /// into it. A change is dispatched only when that entry is a different object from value;
        /// if value is the stored entry itself, it is copied onto itself and no event is raised.
        /// </summary>
        protected void ApplyTransition(PropertyTransition value)
        {
            var propertyTransition = _transition.GetOrCreatePropertyTransition(value.ItemName, value.PropertyName);
            var shouldDispatch = value != propertyTransition;
            propertyTransition.CopyValuesFrom(value);
            if(shouldDispatch)
            {
                _transition.DispatchChange(value);
            }
        }
    }
}
