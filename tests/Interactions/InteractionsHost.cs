using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;

namespace Brabedex.Tests.Interactions
{
    /// <summary>
    /// The editor as a user reaches it: the top panel's buttons, items selected with the pointer, the keys, and
    /// the actions control that follows the selected item.
    /// </summary>
    public abstract class InteractionsHost : EditorHost
    {
        protected Actions Actions => Workspace.GetComponentInChildren<Actions>();

        // A click off the selection (on the background beside the artboard, which stands in the middle), then the
        // pointer over the item and a click on it.
        protected void Select(Component item)
        {
            Run(new TestClicker { Offset = new Vector2(-400, 0) }.SimulateClick(Workspace.Background));
            Run(item.MoveMouseToCenter());
            Run(item.SimulateAreaClick());
        }

        // The panel of actions, opened from its icon: the toggle of an action is dragged to a target.
        protected void DragAction(ActionId action, Component target)
        {
            Run(Actions.ActionsIcon.gameObject.SimulateAreaClick());
            Run(Actions.Get<ActionToggle>(t => t.ActionId == action).SimulateDrag(target));
        }
    }
}
