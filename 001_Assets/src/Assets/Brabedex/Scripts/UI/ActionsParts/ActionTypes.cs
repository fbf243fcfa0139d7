/*
 * DefaultTypes holds every ActionType value in enum order and drives the panel's built-in toggles.
 * RequiresInteractable marks the pointer-driven actions (press, release, clicks, long press, drag
 * begin and end, hover in and out), whose source must be interactable. Types not listed, such as
 * the scroll types, Auto and Default, return false, so they never trigger the notice in
 * Actions.TryAddAction.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public static class ActionTypes
    {
        public static readonly List<ActionType> DefaultTypes = EnumUtil.GetValues<ActionType>();
        private static readonly List<ActionType> InteractableActions = new List<ActionType>();

        /// <summary>
        /// The static constructor fills the list before RequiresInteractable can first be used.
        /// </summary>
        static ActionTypes()
        {
            InteractableActions.Add(ActionType.Press);
            InteractableActions.Add(ActionType.Release);
            InteractableActions.Add(ActionType.Click);
            InteractableActions.Add(ActionType.DoubleClick);
            InteractableActions.Add(ActionType.LongPress);
            InteractableActions.Add(ActionType.DragBegin);
            InteractableActions.Add(ActionType.DragEnd);
            InteractableActions.Add(ActionType.HoverIn);
            InteractableActions.Add(ActionType.HoverOut);
        }

        public static bool RequiresInteractable(this ActionType type)
        {
            return InteractableActions.Contains(type);
        }
    }
}
