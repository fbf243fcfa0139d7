using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Tests.Items
{
    /// <summary>
    /// The editor with what a user reaches for its items: the top panel's buttons, the hotkeys and the layers panel.
    /// </summary>
    public abstract class ItemsHost : EditorHost
    {
        protected IEnumerable<ItemBase> Selected => Workspace.Selection.SelectedItems.Select(s => s.Item);

        protected void Click(string topPanelButton)
        {
            Run(Workspace.TopPanel.Get<Button>(b => b.name == topPanelButton).SimulateAreaClick());
        }

        // The combination's keys held for a frame, then let go.
        protected static void Press(KeyCombination keys)
        {
            var held = new List<KeyCode> { keys.Key };
            if (keys.Ctrl == KeyState.On) held.Add(KeyCode.LeftControl);
            if (keys.Shift == KeyState.On) held.Add(KeyCode.LeftShift);
            if (keys.Alt == KeyState.On) held.Add(KeyCode.LeftAlt);
            using (new TestsKeyPress(held.ToArray()))
            {
                Step();
            }
            Step();
        }

        // A rectangle made at once, as the rectangle button does with Alt held; it is selected.
        protected Rectangle AddRectangle()
        {
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                Click("RectangleButton");
            }
            return (Rectangle)Selected.Single();
        }

        // The item's row in the layers panel.
        protected HierarchyViewComponent Layer(ItemBase item)
        {
            return Workspace.Hierarchy.Get<HierarchyViewComponent>(c => c.WorkspaceItem == item);
        }
    }
}
