using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class TimelineTests : CanvasHost
    {
        [Fact]
        public void TransitionShowsItsTimelineTakesASpeedAndOpensTheEasing()
        {
            var transition = AddClickInteraction(false, out _);
            Click(At(transition.View));
            var timeline = Object.FindObjectOfType<AnimationsPanel>();
            Assert.Same(transition, timeline.CurrentTransition);

            var speed = timeline.Get<NumericStepper>();
            Run(speed.InputField.SimulateAreaClick());
            speed.InputField.text = "2.5";
            speed.InputField.DeactivateInputField();
            Assert.Equal(2.5f, transition.Speed);

            var row = timeline.Get<PropertyTransitionView>(v => v.isActiveAndEnabled && v.Data?.PropertyName == "X" && v.Data.SourceItem is Assets.Brabedex.Scripts.WorkspaceItems.Rectangle);
            Click(At(row.Handle.GetComponentInChildren<Text>()));
            Assert.True(Workspace.Popups.Easing.IsVisible);
        }
    }
}
