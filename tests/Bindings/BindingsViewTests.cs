using System.Linq;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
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
            // Alt with the rectangle tool puts a rectangle on the artboard at once.
            Input.SetKey(KeyCode.LeftAlt, true);
            Run(Workspace.TopPanel.Get<Button>(b => b.name == "RectangleButton").SimulateAreaClick());
            Input.SetKey(KeyCode.LeftAlt, false);
            var rectangle = (Rectangle)Workspace.SelectedArtboard.GetChildren().Single();
            Object.FindObjectsOfType<DragPropertyView>().Single(v => v.name == "DragVerticalProperty").SetValue(MovementType.Scroll);

            Run(Workspace.TopPanel.Get<Toggle>(t => t.name == "BindingsToggle").SimulateAreaClick());

            Assert.Same(rectangle, Workspace.Bindings.CurrentItem);
            Assert.True(Workspace.Bindings.IsVisible);
            Assert.True(Workspace.IsEditingBindings);
        }
    }
}
