/*
 * These tests drive the bindings view through the top panel's BindingsToggle, after giving a new
 * rectangle scroll movement by calling SetValue on the drag property views directly. One test
 * checks that the toggle opens the view on the selected rectangle and enters bindings editing. The
 * other switches the view's axis from X to Y through the title's direction list, undoes the switch
 * with Ctrl+Z, and checks that choosing Y again still switches the axis.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Bindings
{
    public class BindingsViewTests : EditorHost
    {
        [Fact]
        public void BindingsToggleEditsTheSelectedScrollingRectangle()
        {
            var rectangle = AddRectangle();
            // Single fails the test unless exactly one view has that name.
            Object.FindObjectsOfType<DragPropertyView>().Single(v => v.name == "DragVerticalProperty").SetValue(MovementType.Scroll);

            Run(Workspace.TopPanel.Get<Toggle>(t => t.name == "BindingsToggle").SimulateAreaClick());

            Assert.Same(rectangle, Workspace.Bindings.CurrentItem);
            Assert.True(Workspace.Bindings.IsVisible);
            Assert.True(Workspace.IsEditingBindings);
        }

        [Fact]
        public void TheTitlesDirectionListSwitchesTheAxisAgainAfterAnUndoneSwitch()
        {
            AddRectangle();
            // Both axes scroll, so the direction list offers a horizontal and a vertical entry. X
            // is expected first.
            foreach (var property in new[] { "DragHorizontalProperty", "DragVerticalProperty" })
                Object.FindObjectsOfType<DragPropertyView>().Single(v => v.name == property).SetValue(MovementType.Scroll);
            Run(Workspace.TopPanel.Get<Toggle>(t => t.name == "BindingsToggle").SimulateAreaClick());

            ChooseSecondDirection();
            Assert.Equal(Axis.Y, Workspace.Bindings.CurrentAxis);
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal(Axis.X, Workspace.Bindings.CurrentAxis);
            // The same entry is chosen again after the undo, and it must still switch the axis to
            // Y.
            ChooseSecondDirection();

            Assert.Equal(Axis.Y, Workspace.Bindings.CurrentAxis);
        }

        // The second entry of the bindings title's direction list, the vertical one.
        private void ChooseSecondDirection()
        {
            // GetComponentInChildren takes the first ButtonComboBox under the title. Its list is
            // opened with the button before the entry at index 1 is clicked.
            var directions = Workspace.Bindings.Title.GetComponentInChildren<ButtonComboBox>();
            Run(directions.Button.SimulateAreaClick());
            Run(directions.ListView.GetComponentsInChildren<ListViewStringComponent>()[1].SimulateAreaClick());
        }
    }
}
