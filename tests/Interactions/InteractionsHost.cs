using System.Linq;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Tests.Interactions
{
    /// <summary>
    /// The editor as a user reaches it: the top panel's buttons, items selected with the pointer, the keys, and
    /// the actions control that follows the selected item.
    /// </summary>
    public abstract class InteractionsHost : EditorHost
    {
        protected Actions Actions => Workspace.GetComponentInChildren<Actions>();

        protected Task Click(string topPanelButton)
        {
            return Workspace.TopPanel.Get<Button>(b => b.name == topPanelButton).SimulateAreaClick();
        }

        // A rectangle, added to the selected artboard with Alt held on the top panel's button, and selected.
        protected Rectangle AddRectangle()
        {
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                Run(Click("RectangleButton"));
            }
            return (Rectangle)Workspace.Selection.SelectedItems.Single().Item;
        }

        // A click off the selection (on the background beside the artboard, which stands in the middle), then the
        // pointer over the item and a click on it.
        protected void Select(Component item)
        {
            Run(new TestClicker { Offset = new Vector2(-400, 0) }.SimulateClick(Workspace.Background));
            Run(item.MoveMouseToCenter());
            Run(item.SimulateAreaClick());
        }

        // Keys held down for a frame.
        protected static void Press(params KeyCode[] keys)
        {
            using (new TestsKeyPress(keys))
            {
                Step();
            }
            Step();
        }

        // The panel of actions, opened from its icon: the toggle of an action is dragged to a target.
        protected void DragAction(ActionId action, Component target)
        {
            Run(Actions.ActionsIcon.gameObject.SimulateAreaClick());
            Run(Actions.Get<ActionToggle>(t => t.ActionId == action).SimulateDrag(target));
        }
    }
}
