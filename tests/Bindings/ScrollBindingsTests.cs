/*
 * These tests check keyframes that bind the lower rectangle's properties to the group's vertical
 * scroll, starting from the bindings BindingsHost opens. Keyframes are entered by moving the
 * ruler's thumb and typing or toggling a property, or by clicking a property's row. They are then
 * clicked, dragged along the ruler, or deleted and restored. Each test compares the group's Y
 * bindings for the bound item, as text, with an expected list. Some then leave editing and drag
 * the preview group, checking that the preview's copy of the bound item follows the keyframes.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Bindings
{
    public class ScrollBindingsTests : BindingsHost
    {
        /// <summary>
        /// Each keyframe of the bound item's property is written as "scroll value, bound value,
        /// type", with the entries joined by ", ". With x = 12, for example, the text is "0 12
        /// Static, 20 112 Dynamic".
        /// </summary>
        private string KeyframesOf(string property) => string.Join(", ", Group.GetBindings(Axis.Y).GetKeyframes(property, Bound).GetKeyframes().Select(k => $"{k.ScrollValue} {k.BindedValue} {k.Type}"));

        /// <summary>
        /// Single fails the test unless exactly one keyframe view sits at that scroll value.
        /// </summary>
        private KeyframeView Keyframe(int scrollValue) => Bindings.GetComponentsInChildren<KeyframeView>().Single(k => k.Data.ScrollValue == scrollValue);

        private Rectangle BoundInPreview => (Rectangle)InPreview(Bound);

        // The item's X bound: where it stands at the scroll's start, 100 further at scroll 20.
        private float BindX()
        {
            var x = Bound.X;
            MoveThumb(20);
            Select(Bound);
            // Typing with the thumb at 20 records x + 100 at scroll 20. The expected lists also
            // hold a Static keyframe at 0 with the old x, so the value from before the thumb moved
            // becomes the start value.
            Type("XProperty", (x + 100).ToString());
            return x;
        }

        // The group in the preview dragged up by the screen distance of the given scroll (past the drag's threshold
        // first), held still and let go; how far its content scrolled.
        private float ScrollInPreview(float scroll)
        {
            var group = InPreview(Group);
            var content = group.GetComponentInChildren<ItemRuntimeScrollRect>().Content;
            var start = content.localPosition.y;
            // The drag distance is the scroll times the vertical screen distance between the
            // group's points at Vector2.up and Vector2.zero. So if those points are 2 pixels
            // apart, a scroll of 10 is a 20-pixel drag.
            var distance = scroll * (group.GetScreenPosition(Vector2.up) - group.GetScreenPosition(Vector2.zero)).y;
            var dragger = new TestDragger(group);
            Run(group.MoveMouseToCenter());
            Run(dragger.StartDrag());
            Run(dragger.DragBy(0, 15));
            // The first 15 pixels get past the drag threshold, and this step covers the rest, so
            // the whole drag adds up to the computed distance.
            Run(dragger.DragBy(0, distance - 15));
            Step(10);
            Run(dragger.EndDrag());
            // Measured on the content of the preview group's scroll rect, not on the group,
            // because the content is what scrolls.
            return content.localPosition.y - start;
        }

        [Fact]
        public void AValueSetAtAScrollPositionMovesTheBoundItemAsThePreviewScrolls()
        {
            var x = BindX();
            Assert.Equal($"0 {x} Static, 20 {x + 100} Dynamic", KeyframesOf("X"));
            Click(At(Bindings.EndEditButton));
            Assert.False(Workspace.IsEditingBindings);
            // After editing ends, the bound item on the artboard is back at its scroll-0 value,
            // although the thumb was left at 20.
            Assert.Equal(x, Bound.X);

            // A scroll of 10 lies halfway between the keyframes at 0 and 20, so the Dynamic value
            // is interpolated to x + 50. Both checks round to one decimal place.
            Assert.Equal(10, ScrollInPreview(10), 1);
            Assert.Equal(x + 50, BoundInPreview.X, 1);
            ScrollInPreview(100);
            // A scroll of 100 runs past the last keyframe, and X is expected to stay at that
            // keyframe's value exactly.
            Assert.Equal(x + 100, BoundInPreview.X);
        }

        [Fact]
        public void AClickOnAPropertysRowAddsAKeyframeThereWithTheValueBetween()
        {
            var x = BindX();
            var area = Bindings.GetComponentsInChildren<NewKeyframeArea>().Single(a => a.GetComponentInParent<KeyframesListViewItem>().Data.PropertyName == "X");
            // The point is the row's left edge plus 10 scroll units, converted to pixels with the
            // ruler's pixels-per-unit ratio.
            var point = new Vector2(area.RectTransform.rect.xMin + 10 * BindingsRuller.ItemPixelsWidth / BindingsRuller.ItemUnitsWidth, 0);

            Run(area.MoveMouseToPosition(point));
            // The offset moves the click from the area's default click position to the computed
            // point, so it lands at scroll 10.
            Run(new TestClicker { Offset = area.GetScreenPosition(point) - area.gameObject.GetClickPosition() }.SimulateClick(area));

            // The new keyframe takes the value interpolated between its neighbours: halfway
            // between x and x + 100.
            Assert.Equal($"0 {x} Static, 10 {x + 50} Dynamic, 20 {x + 100} Dynamic", KeyframesOf("X"));
        }

        [Fact]
        public void AClickedKeyframeTakesTheThumbAndTheBoundItemsNewValue()
        {
            var x = BindX();
            MoveThumb(0);
            Assert.Equal(x, Bound.X);

            // Clicking a keyframe moves the thumb to its scroll value and applies its value to the
            // bound item.
            Run(Keyframe(20).SimulateAreaClick());
            Assert.Equal(20, Ruller.ThumbPosition);
            Assert.Equal(x + 100, Bound.X);
            Select(Bound);
            // With the thumb on an existing keyframe, typing replaces that keyframe's value
            // instead of adding one.
            Type("XProperty", (x + 150).ToString());

            Assert.Equal($"0 {x} Static, 20 {x + 150} Dynamic", KeyframesOf("X"));
        }

        [Fact]
        public void AKeyframeDraggedAlongTheRulerMovesItsScrollPosition()
        {
            var x = BindX();

            // Dragging 10 units to the left moves the keyframe from 20 to 10, and it keeps its
            // value.
            Run(Keyframe(20).SimulateDrag(-10 * BindingsRuller.ItemPixelsWidth / BindingsRuller.ItemUnitsWidth, 0));

            Assert.Equal($"0 {x} Static, 10 {x + 100} Dynamic", KeyframesOf("X"));
        }

        [Fact]
        public void AKeyframeDraggedToTheStartBecomesTheStaticValue()
        {
            var x = BindX();

            Run(Keyframe(20).SimulateDrag(-20 * BindingsRuller.ItemPixelsWidth / BindingsRuller.ItemUnitsWidth, 0));

            // Dropped at 0, the dragged keyframe replaces the Static one there, and the artboard
            // item takes its value.
            Assert.Equal($"0 {x + 100} Static", KeyframesOf("X"));
            Assert.Equal(x + 100, Bound.X);
        }

        [Fact]
        public void ASelectedKeyframeIsDeletedAndComesBackOnUndo()
        {
            var x = BindX();

            Run(Keyframe(20).SimulateAreaClick());
            Press(KeyCode.Delete);
            Assert.Equal($"0 {x} Static", KeyframesOf("X"));
            Assert.DoesNotContain(Bindings.GetComponentsInChildren<KeyframeView>(), k => k.Data.ScrollValue == 20);
            // The undo must bring back both the keyframe data and its view.
            Press(KeyCode.LeftControl, KeyCode.Z);

            Assert.Equal($"0 {x} Static, 20 {x + 100} Dynamic", KeyframesOf("X"));
            Assert.NotNull(Keyframe(20));
        }

        [Fact]
        public void ADiscreteKeyframeOfAToggleSwitchesItAsThePreviewScrollsPast()
        {
            MoveThumb(20);
            Select(Bound);
            Run(Properties.GetComponentsInChildren<BoolEditorView>().Single(v => v.name == "StrokeProperty").GetComponentInChildren<Toggle>().SimulateAreaClick());
            // Only the one Discrete keyframe is expected: unlike the X binding, the toggle gets no
            // start keyframe at scroll 0.
            Assert.Equal("20 True Discrete", KeyframesOf("IsStrokeEnabled"));
            Click(At(Bindings.EndEditButton));
            Assert.False(BoundInPreview.IsStrokeEnabled);

            ScrollInPreview(10);
            // A Discrete keyframe isn't interpolated: the stroke stays off until the scroll passes
            // 20.
            Assert.False(BoundInPreview.IsStrokeEnabled);
            ScrollInPreview(100);
            Assert.True(BoundInPreview.IsStrokeEnabled);
        }

        [Fact]
        public void MakingTheScrollStaticLeavesItsBindings()
        {
            Select(Group);
            // Choosing Static for the vertical movement ends bindings editing and hides the view.
            ChooseVerticalMovement("Static");

            Assert.Equal(MovementType.Static, Group.Vertical);
            Assert.False(Workspace.IsEditingBindings);
            Assert.False(Bindings.IsVisible);
        }
    }
}
