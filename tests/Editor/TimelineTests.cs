/*
 * Opens the animations panel from a click interaction's transition view and works the panel's
 * speed field, the easing popup of a property row, and the close button. The interaction leads
 * from the first artboard's rectangle to the second artboard.
 */
using Assets.Brabedex.Scripts.Easing;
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
        public void TransitionShowsItsTimelineTakesASpeedAndAnEasingPreset()
        {
            var transition = AddClickInteraction(false, out _);
            Click(At(transition.View));
            var timeline = Object.FindObjectOfType<AnimationsPanel>();
            // The panel shows the transition whose view was clicked.
            Assert.Same(transition, timeline.CurrentTransition);

            var speed = timeline.Get<NumericStepper>();
            Click(At(speed.InputField));
            // The text goes straight into the speed field while it has focus; it is applied only
            // once the edit ends.
            speed.InputField.text = "2.5";
            // A press elsewhere, on the transition's name, ends the edit.
            Click(At(timeline.Get<Text>(t => t.name == "TransitionName")));
            Assert.Equal(2.5f, transition.Speed);

            // The visible row for the rectangle's X property.
            var row = timeline.Get<PropertyTransitionView>(v => v.isActiveAndEnabled && v.Data?.PropertyName == "X" && v.Data.SourceItem is Assets.Brabedex.Scripts.WorkspaceItems.Rectangle);
            // A click on the text in the row's handle opens the easing popup.
            Click(At(row.Handle.GetComponentInChildren<Text>()));
            Assert.True(Workspace.Popups.Easing.IsVisible);
            Click(At(Workspace.Popups.Easing.Get<Toggle>(t => t.name == "EaseInToggle")));
            // The EaseIn toggle sets the preset on that row's property transition.
            Assert.Equal(EasingPreset.EaseIn, row.Data.ProtpertyTransition.EasingData.Preset);
        }

        [Fact]
        public void TheCloseButtonEndsTheTimeline()
        {
            var transition = AddClickInteraction(false, out _);
            Click(At(transition.View));
            var timeline = Object.FindObjectOfType<AnimationsPanel>();

            Click(At(timeline.Get<Button>(b => b.name == "CloseButton")));

            // Closing the panel clears its current transition.
            Assert.Null(timeline.CurrentTransition);
        }
    }
}
