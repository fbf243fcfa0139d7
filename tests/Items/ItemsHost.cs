using System.Collections.Generic;
using System.Linq;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityConstants;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;

namespace Brabedex.Tests.Items
{
    /// <summary>
    /// The editor with what a user reaches for its items: the top panel's buttons, the hotkeys and the layers panel.
    /// </summary>
    public abstract class ItemsHost : EditorHost
    {
        protected IEnumerable<ItemBase> Selected => Workspace.Selection.SelectedItems.Select(s => s.Item);

        // The items of the selected artboard, bottom first.
        protected ItemBase[] Layers => Workspace.SelectedArtboard.Node.Children.Select(n => n.Item).ToArray();

        // The combination's keys held for a frame, then let go.
        protected static void Press(KeyCombination keys)
        {
            var held = new List<KeyCode> { keys.Key };
            if (keys.Ctrl == KeyState.On) held.Add(KeyCode.LeftControl);
            if (keys.Shift == KeyState.On) held.Add(KeyCode.LeftShift);
            if (keys.Alt == KeyState.On) held.Add(KeyCode.LeftAlt);
            Press(held.ToArray());
        }

        // A right click on what is under the pointer, at the offset from the target's centre, then a click on what
        // is at the menu's entry.
        protected void ContextMenu(Component target, Vector2 offset, string entry)
        {
            var point = target.gameObject.GetClickPosition() + offset;
            var under = MouseSimulation.ObjectAt(point);
            Run(new TestClicker { Button = MouseButton.Right, Offset = point - under.GetClickPosition() }.SimulateClick(under));
            Run(MouseSimulation.ObjectAt(Workspace.ContextMenu.Get<ContextMenuItem>(c => c.Data?.Name == entry).gameObject.GetClickPosition()).SimulateAreaClick());
        }

        // The item's row in the layers panel.
        protected HierarchyViewComponent Layer(ItemBase item)
        {
            return Workspace.Hierarchy.Get<HierarchyViewComponent>(c => c.WorkspaceItem == item);
        }
    }
}
