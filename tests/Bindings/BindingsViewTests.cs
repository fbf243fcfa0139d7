using System.Linq;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Properties;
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
            var rectangle = AddRectangle();
            Object.FindObjectsOfType<DragPropertyView>().Single(v => v.name == "DragVerticalProperty").SetValue(MovementType.Scroll);

            Run(Workspace.TopPanel.Get<Toggle>(t => t.name == "BindingsToggle").SimulateAreaClick());

            Assert.Same(rectangle, Workspace.Bindings.CurrentItem);
            Assert.True(Workspace.Bindings.IsVisible);
            Assert.True(Workspace.IsEditingBindings);
        }
    }
}
