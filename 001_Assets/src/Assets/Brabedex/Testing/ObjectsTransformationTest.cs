/*
 * Exercises the editor's transform tools on freshly created items by simulating clicks, drags and
 * held modifier keys, then asserting on color, anchor, rotation, size or position. Every UI step
 * is awaited so the editor can react before the next step or assertion. Modifier keys are held
 * only inside TestsKeyPress using blocks, and a TestBehaviour.Wait follows each press so the keys
 * are registered before any drag starts. AnchorDiff is the shared tolerance for anchor and
 * position comparisons.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.NewUIWidgetsAdditions.ColorPicker;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.UnityTestTools.Mokus;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class ObjectsTransformationTest : BrabedexTest
    {
        /// <summary>
        /// Tolerance for the fuzzy asserts that compare anchors and world positions.
        /// </summary>
        private const float AnchorDiff = 0.01f;

        [TestMethod]
        public async Task ColorPickerHex()
        {
            // Selects the rectangle, opens its color property and types a hex value; the artboard
            // click is the last step before the check, so white is only expected once that click
            // has happened.
            var rectangle = await CreateRectangleWithAltClick();
            await rectangle.SimulateAreaClick();
            await Get<ColorPropertyView>().ClickArea.SimulateAreaClick();
            Get<ColorPickerHex>().InputField.text = "ffffff";
            await SelectedArtboard.SimulateAreaClick();

            AssertEquals(rectangle.Color, Color.white);
        }

        [TestMethod]
        public async Task GroupAnchor()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await PressGroup();

            // The group is found by the name "Group" and cast, so the test requires the group item
            // to be a Rectangle; any other type throws InvalidCastException here.
            var group = (Rectangle) SelectedArtboard.GetByName("Group");
            await ResizeItem(group, 200, 300);

            // The child's world position is recorded before the group's pivot moves, because
            // moving a pivot must not shift content, both directly and after a full undo and redo.
            var initialPosition = rectangle.RectTransform.position;
            await MovePivot(group, new Vector2(100, 100));
            AssertFuzzyEquals(rectangle.RectTransform.position, initialPosition, AnchorDiff, "Should keep position");

            await FullUndoRedo();
            AssertFuzzyEquals(rectangle.RectTransform.position, initialPosition, AnchorDiff,
                "Should keep position after undo");
        }

        [TestMethod]
        public async Task AnchorAndShadow()
        {
            var item = await CreateRectangleWithAltClick();
            // Centers the anchor and zeroes the shadow offset and blur, so the shadow's world
            // corner should coincide with the item's own corner.
            item.Anchor = new Vector2(0.5f, 0.5f);
            item.IsShadowEnabled = true;
            item.ShadowX = 0;
            item.ShadowY = 0;
            item.ShadowBlur = 0;

            var mainPoint = item.RectTransform.GetWorldCorner();
            var shadowPoint = item.GetShadow().RectTransform.GetWorldCorner();

            AssertFuzzyEquals(mainPoint, shadowPoint, AnchorDiff, "Must be on the same position");
        }

        [TestMethod]
        public async Task TestMoveAnchor()
        {
            var item = await CreateRectangleWithAltClick();
            var initialAnchor = item.Anchor;

            await MovePivot(item, new Vector2(30, 0));
            AssertNotEquals(initialAnchor, item.Anchor, "Anchor should change");

            // The preview copy of the item must follow the new pivot and keep the same local
            // position as the edited item.
            var previewItem = GetPreviewItem(item);
            AssertFuzzyEquals(item.LocalPosition, previewItem.LocalPosition, "Preview should have the same position");
        }

        [TestMethod]
        public async Task TestRotateRectangle()
        {
            var item = await CreateRectangleWithAltClick();
            await TestRotateItem(item);
        }

        [TestMethod]
        public async Task TestRotateText()
        {
            var item = await CreateTextItemWithAltClick();
            await TestRotateItem(item);
        }

        private async Task TestRotateItem(Item item)
        {
            // Drags the (1, 1) corner rotater 200 units to the left; the result is accepted if it
            // lies within 10 degrees of 180.
            await RotateItem(item, new Vector2(1, 1), new Vector2(-200, 0));
            AssertFuzzyEquals(item.Rotation.SimplifyAngleDegrees(), 180, 10, "Angle should change");
        }

        [TestMethod]
        public async Task TestShiftRotate()
        {
            var item = await CreateRectangleWithAltClick();
            // With Ctrl and Shift held, rotation snaps, so the angle must be a whole multiple of
            // 45 degrees (remainder 0 after ModPositive(45)).
            using (new TestsKeyPress(KeyCode.LeftControl, KeyCode.LeftShift))
            {
                await TestBehaviour.Wait();
                await item.GetComponent<ItemEditContainer>().FocusView
                    .Get<RotaterPoint>(r => r.Direction == new Vector2(1, 1)).SimulateDrag(-200, 0);
                AssertFuzzyEquals(item.Rotation.ModPositive(45), 0, "Angle shoule divide by 45");
            }
        }

        [TestMethod]
        public async Task TestNoSnap()
        {
            var item = await CreateRectangleWithAltClick();
            Vector2 initialAnchor = item.Anchor;
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await TestBehaviour.Wait();
                var anchorPoint = item.GetFocusView().GetComponentInChildren<AnchorDragAndDropper>();
                // Drag offset is (Width/2 − 2, −Height/2 − 2); for a 100×100 item that is (48,
                // −52). Here the drag ends while Ctrl is still held, and the anchor must differ
                // from both its start and the center.
                var snapPoint =
                    new Vector2(item.Width / 2 - 2f, -item.Height / 2 - 2f);
                await anchorPoint.SimulateDrag(snapPoint);
            }

            AssertNotFuzzyEquals(item.Anchor, initialAnchor, AnchorDiff);
            AssertNotFuzzyEquals(item.Anchor, new Vector2(0.5f, 0.5f), AnchorDiff);
        }

        [TestMethod]
        public async Task TestSnapPivotToCenter()
        {
            var item = await CreateRectangleWithAltClick();
            TestDragger dragger;
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await TestBehaviour.Wait();
                var anchorPoint = item.GetFocusView().GetComponentInChildren<AnchorDragAndDropper>();
                var snapPoint =
                    new Vector2(item.Width / 2 - 2f, -item.Height / 2 - 2f);
                // Same offset as TestNoSnap, but the drag is split so that EndDrag runs only after
                // the Ctrl scope has closed and after WaitLonger; under these conditions the
                // anchor is expected to snap to (0.5, 0.5).
                dragger = new TestDragger(anchorPoint, snapPoint, wait: true);
                await dragger.StartDrag();
                await dragger.DoDrag();
            }

            await TestBehaviour.WaitLonger();
            await dragger.EndDrag();
            AssertFuzzyEquals(item.Anchor, new Vector2(.5f, .5f), AnchorDiff);
        }

        [TestMethod]
        public async Task TestMovePivotAndRotate()
        {
            var item = await CreateRectangleWithAltClick();
            // Moves the pivot a full width to the right, then rotates from the opposite (−1, 1)
            // corner by dragging 200 units right, still expecting about 180 degrees.
            await MovePivot(item, new Vector2(item.Width, 0));
            await RotateItem(item, new Vector2(-1, 1), new Vector2(200, 0));
            AssertFuzzyEquals(item.Rotation.SimplifyAngleDegrees(), 180, 10, "Angle should change");
        }

        [TestMethod]
        public async Task TestResizeToNegative()
        {
            var item = await CreateRectangleWithAltClick();
            // Dragging the right-edge handle (1, 0) 200 units to the left pulls it past the
            // opposite edge, so the width must become negative rather than stopping at zero.
            await ResizeItem(item, new Vector2(1, 0f), new Vector2(-200, 0));
            AssertTrue(item.Width < 0, "Size should be negative");
        }

        [TestMethod]
        public async Task TestResizeGroupToNegative()
        {
            var rectangles = await CreateRectanglesCircle(3);
            await MultiselectItems(rectangles, 2f);
            var group = await GroupSelectedByKeypress();

            // Positions are captured in artboard space before the group is resized to a width of
            // −100 at its current height; a zero offset means flipping the group leaves its
            // children where they were.
            var initialPositions = rectangles.Select(r => r.PositionInArtboard).ToList();

            await ResizeItem(group, new Vector2(-100, group.Height));
            AssertArtboardPositionOffset(rectangles, initialPositions, Vector2.zero);
        }

        [TestMethod]
        public async Task TestResizeArtboard()
        {
            await CreateArtboards(5);

            // Resizes one of five artboards while it is selected, then requires every artboard in
            // the root to report the new signed size within 3 units.
            var artboard = Workspace.Root.GetArtboard(3);

            await FitToScreen();
            await SelectArtboard(artboard);
            var size = new Vector2(300, 400);
            await ResizeArtboard(artboard, size);

            foreach (var artboard0 in Workspace.Current.Root.Artboards)
            {
                AssertFuzzyEquals(artboard0.SignedSize, size, 3, "Size should change");
            }
        }

        [TestMethod]
        public async Task ProportionalResize()
        {
            var rectangle = await CreateRectangleWithAltClick();
            // Starts from 50×100, then drags the (1, 1) corner by (50, 100) with the proportional
            // key held; the expected absolute size of 100×200 keeps the 1:2 ratio.
            await ResizeItem(rectangle, 50, 100);
            await ClearSelection();
            using (new TestsKeyPress(ControlsConstants.ProportionalResizeKeys.First()))
            {
                await ResizeItem(rectangle, Vector2.one, new Vector2(50, 100));
            }

            AssertFuzzyEquals(rectangle.SizeAbs, new Vector2(100, 200), 3, "Rectangle should keep proportions");
        }
        
        [TestMethod]
        public async Task ProportionalFromCenterResize()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await ResizeItem(rectangle, 50, 100);
            await ClearSelection();
            using (new TestsKeyPress(ControlsConstants.ProportionalResizeKeys.First()))
            {
                // With the proportional and symmetrical keys both held, only the width-to-height
                // ratio of 0.5 from the 50×100 start is checked, within 0.01, not the final size.
                using (new TestsKeyPress(ControlsConstants.SymmetricalResizeKeys.First()))
                {
                    await ResizeItem(rectangle, Vector2.one, new Vector2(100, 100));
                }
            }

            AssertFuzzyEquals(rectangle.Width / rectangle.Height, 0.5f, 0.01f, "Rectangle should keep proportions");
        }
    }
}
