/*
 * Checks BrabedexTweener driving text item properties over time. TextAtZero places a text item at
 * X 0 under an artboard. Each test queues a tween, either through TweenObject(...).Tween with the
 * property name, start time, end time, end value and easing, or as a TimeoutTweenData. It then
 * calls Start, advances time by hand with Update, and checks the property, IsExecuting and how
 * often CompleteEvent fired.
 */
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.Tweens;
using Brabedex.Tests.WorkspaceItems;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Tweens
{
    public class BrabedexTweenerTests : EngineHost
    {
        private static TextItem TextAtZero()
        {
            var artboard = TestItems.Artboard();
            var text = TestItems.Text();
            artboard.AddChild(text);
            text.X = 0;
            return text;
        }

        [Fact]
        public void PropertyIsEasedToItsEndAndTheTweenerCompletes()
        {
            var text = TextAtZero();
            // A separate BezierEasing built from the EaseOut preset's control points lets the test
            // call Ease directly for the expected value.
            var easing = new BezierEasing(Easings.EaseOut.StartControlPosition, Easings.EaseOut.EndControlPosition);
            var tweener = new BrabedexTweener();
            var completed = 0;
            tweener.CompleteEvent += () => completed++;
            tweener.TweenObject(text, null).Tween("X", 0f, 1f, 100f, easing);

            tweener.Start();
            // In two half-second steps, the first should leave X at Ease(0.5) times 100, above 50
            // because ease-out runs ahead of linear. The second should put X at 100, stop the
            // tweener and fire completion once.
            tweener.Update(0.5f);
            var halfway = text.X;
            tweener.Update(0.5f);

            Assert.Equal(easing.Ease(0.5f) * 100f, halfway, 3);
            Assert.True(halfway > 50f);
            Assert.Equal(100f, text.X);
            Assert.False(tweener.IsExecuting);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void ZeroLengthTransitionWaitsForItsStartThenJumpsToItsEnd()
        {
            var text = TextAtZero();
            var tweener = new BrabedexTweener();
            // Start and end are both 0.2: at 0.1 X is unchanged, and at 0.2 it jumps to 100 and
            // the tweener stops.
            tweener.TweenObject(text, null).Tween("X", 0.2f, 0.2f, 100f, null);
            tweener.Start();

            tweener.Update(0.1f);
            var beforeStart = text.X;
            tweener.Update(0.1f);

            Assert.Equal(0f, beforeStart);
            Assert.Equal(100f, text.X);
            Assert.False(tweener.IsExecuting);
        }

        [Fact]
        public void SpeedScalesTimeAndColorsAreInterpolated()
        {
            var text = TextAtZero();
            text.Color = Color.black;
            // With Speed 2, a 0.25 step counts as 0.5 of the one-second tween, so with no easing
            // red goes halfway from black to white, about 0.5, and the tween is still running.
            var tweener = new BrabedexTweener { Speed = 2f };
            tweener.TweenObject(text, null).Tween("Color", 0f, 1f, (SerializableColor)Color.white, null);
            tweener.Start();

            tweener.Update(0.25f);

            Color color = text.Color;
            Assert.Equal(0.5f, color.r, 2);
            Assert.True(tweener.IsExecuting);
        }
    
        [Fact]
        public void TransitionWithNothingToAnimateLastsItsTimeoutUnlessCleared()
        {
            var tweener = new BrabedexTweener();
            var completed = 0;
            tweener.CompleteEvent += () => completed++;
            // A timeout alone keeps the tweener busy for 0.3 seconds: it is still running at 0.2
            // and finished with one completion at 0.3. Clearing a started one-second timeout also
            // ends it and raises CompleteEvent, which brings the count to 2.
            tweener.Tween(new TimeoutTweenData(0.3f));
            tweener.Start();

            tweener.Update(0.2f);
            var early = (tweener.IsExecuting, completed);
            tweener.Update(0.1f);
            var late = (tweener.IsExecuting, completed);
            tweener.Tween(new TimeoutTweenData(1f));
            tweener.Start();
            tweener.Clear();

            Assert.Equal((true, 0), early);
            Assert.Equal((false, 1), late);
            Assert.False(tweener.IsExecuting);
            Assert.Equal(2, completed);
        }
    }
}
