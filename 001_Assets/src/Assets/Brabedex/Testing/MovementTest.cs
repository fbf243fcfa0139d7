/*
 * Tests moving, resizing, rotating, snapping and duplicating workspace items by driving the editor
 * with simulated input. Each test builds its scene with helpers inherited from BrabedexTest, such
 * as loading a saved document or creating rectangles and artboards. It then performs awaited
 * drags, key presses and undo steps, so each action finishes before the next, and checks the
 * outcome with exact or fuzzy assertions. The private helpers wrap the Control-held rotation
 * gesture and an Alt-drag duplicate; the duplicate helper returns its copy so calls can be
 * chained.
 */
using System;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Brabedex.Scripts;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;
using UnityEngine.UI;
using Assets.UnityTestTools.Mokus;
using ItemBase = Assets.Brabedex.Scripts.WorkspaceItems.ItemBase;
using Telriren.Utils;
using Assets.Brabedex.Scripts.UI.ArtboardParts;

namespace Assets.Brabedex.Testing
{
    public class MovementTest : BrabedexTest
    {
        [TestMethod]
        public async Task ResizeParentWithAnchor()
        {
            await LoadFromStreamingAssets("ResizeParentWithAnchor");

            var rectangle = SelectedArtboard.GetByName("Rectangle");
            var initialPosition = rectangle.PositionInArtboard;

            var group = SelectedArtboard.GetByName("Group");

            // Drags the group's top-left resize handle by (100, -100). The child must keep its
            // artboard position even though its parent changes size.
            await ResizeItem(group, Vector2.left + Vector2.up, new Vector2(100, -100));

            AssertFuzzyEquals(rectangle.PositionInArtboard, initialPosition, "Child should stay in place");
        }

        [TestMethod]
        public async Task TestRotate()
        {
            var rectangle = await CreateRectangleWithAltClick();
            // Drags the (1, 1) rotater by x = -200 with y left at 0. The resulting angle is passed
            // through Maths.SimplifyAngleDegrees before it is compared with 180 within 10 degrees.
            await Rotate(rectangle, Vector2.one, -200);
            AssertFuzzyEquals(Maths.SimplifyAngleDegrees(rectangle.Rotation), 180, 10, "Angle should change");
        }

        /// <summary>
        /// Drags a rotater around a closed square, so the pointer ends where it started after one
        /// turn. With direction 1 and offset -100 the legs are (0,-100), (-200,0), (0,200),
        /// (200,0), (0,-100), which sum to zero. A negative direction flips every vertical leg and
        /// picks the (1, -1) handle instead of (1, 1).
        /// </summary>
        private static async Task RotateFullCircle(Rectangle rectangle, float direction)
        {
            float offset = -100f;

            RotaterPoint rotater;
            ItemEditContainer editor;
            // The handle lookup and every drag leg happen inside this block, with Control pressed
            // throughout.
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await TestBehaviour.Wait();

                editor = rectangle.GetComponent<ItemEditContainer>();
                var rotatorDirection = direction > 0 ? Vector2.one : new Vector2(1, -1);
                // Matches the rotater whose Direction equals the chosen vector exactly.
                rotater = editor.FocusView.Get<RotaterPoint>(r => r.Direction == rotatorDirection);

                var dragger = new TestDragger(rotater);
                await dragger.StartDrag();
                await dragger.DragBy(0, direction * offset);
                await dragger.DragBy(offset * 2, 0);
                await dragger.DragBy(0, -direction * offset * 2);
                await dragger.DragBy(-offset * 2, 0);
                await dragger.DragBy(0, direction * offset);
            }
        }
        
        /// <summary>
        /// Optional x and y are the drag distance handed to SimulateDrag on the rotater that
        /// matches rotaterDirection.
        /// </summary>
        private static async Task Rotate(Rectangle rectangle, Vector2 rotaterDirection, float x = 0, float y = 0)
        {
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await TestBehaviour.Wait();

                var editor = rectangle.GetComponent<ItemEditContainer>();
                var rotater = editor.FocusView.Get<RotaterPoint>(r => r.Direction == rotaterDirection);
                await rotater.SimulateDrag(x, y);
            }
        }

        [TestMethod]
        public async Task TestClockwiseRotate()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await RotateFullCircle(rectangle, 1);
            // Expects -360 rather than 0, so a full clockwise circle must accumulate in Rotation
            // instead of wrapping. The counter-clockwise test expects +360 for the same reason.
            AssertFuzzyEquals(rectangle.Rotation, -360, 10, "Angle should change");
        }

        [TestMethod]
        public async Task TestCounterClockwiseRotate()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await RotateFullCircle(rectangle, -1);
            AssertFuzzyEquals(rectangle.Rotation, 360, 10, "Angle should change");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DragWithArtboard()
        {
            var artboard1 = SelectedArtboard;
            var artboard2 = await CreateArtboard();
            await SelectArtboard(artboard1);

            var rectangle = await CreateRectangleWithAltClick();
            
            // With artboard1 added to the selection, dragging the rectangle onto artboard2 must
            // still make artboard2 its parent.
            await MultiselectArtboard(artboard1);

            await rectangle.SimulateDrag(artboard2);
            
            AssertEquals(rectangle.Parent, artboard2, "Must be on artboard1");
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task DragToOtherArtboard()
        {
            var artboard = SelectedArtboard;
            
            var rectangle = await CreateRectangleDefault();
            // Captured before the move so the undo can be checked against it.
            var initialPosition = rectangle.LocalPosition;
            var artboard1 = await CreateArtboard();
            
            await rectangle.SimulateDrag(artboard1);
            AssertEquals(rectangle.ParentArtboard, artboard1, "Should be moved to artbaord1");
            
            // A single undo must restore both the original artboard and the local position.
            await Undo();
            AssertEquals(rectangle.ParentArtboard, artboard, "Should be moved to first artboard");
            AssertEquals(rectangle.LocalPosition, initialPosition, "position should be restored");
        }

        [TestMethod]
        public async Task TestSnapping()
        {
            var rectangle1 = await CreateRectangleWithAltClick();
            var offset = new Vector2(66, 0);
            await rectangle1.SimulateDrag(offset);
            
            var rectangle2 = await CreateRectangleWithAltClick();
            // Leaves the second rectangle SnapDistance - 2 short of the first one's offset, inside
            // snapping range. For a snap distance of 10 the drag is 58 against 66, which is 8
            // apart, and the rectangle should snap onto rectangle1.
            offset.x -= SnappingConstants.SnapDistance - 2;
            await rectangle2.SimulateDrag(offset);
            
            AssertFuzzyEquals(rectangle1.X, rectangle2.X, "X should be equal");
            AssertFuzzyEquals(rectangle1.Y, rectangle2.Y, "Y should be equal");
        }

        [TestMethod]
        public async Task TestDuplicateWithAnchorOffset()
        {
            var rectangle = await CreateRectangleWithAltClick();
            rectangle.SetAnchorKeepPosition(new Vector2(0.5f, 0.5f));

            // Duplicate yields the created items, and the last one is taken as the copy.
            var copied = (Rectangle) (await Duplicate()).Last();

            AssertNotEquals(rectangle, copied, "Rectangles should be different");
            AssertFuzzyEquals(rectangle.PositionInArtboard, copied.PositionInArtboard, "Position should be equal");
            AssertFuzzyEquals(rectangle.LocalPosition, copied.LocalPosition, "Anchor should be equal");
        }

        [TestMethod]
        public async Task TestMoveCopy()
        {
            var rectangle = await CreateRectangleWithAltClick();
            var position = rectangle.PositionInArtboard;
            // After pasting, FirstSelected is the pasted item, so only the copy is dragged and the
            // original must not move.
            Workspace.CopyPaste.Copy();
            await Workspace.CopyPaste.Paste();

            await FirstSelected.SimulateDrag(new Vector2(100, 100));

            AssertEquals(rectangle.PositionInArtboard, position, "Position should not change");
        }
        
        [TestMethod]
        public async Task TestChangeSizeSnaping()
        {
            var rectangle = await CreateRectangleWithAltClick();
            var newWidth = 187;
            var artboard = Workspace.SelectedContainer.Artboard;
            await ResizeArtboard(newWidth, artboard.Height);
            await ClearSelection();
            await TestBehaviour.Wait();
            // A local function, so Width and X are read when the drag is computed. The drag leaves
            // the right edge SnapDistance - 2 short of the new artboard edge. With width 100, X 20
            // and SnapDistance 10 it gives 187 - 100 - 20 - 10 + 2 = 59, putting the right edge at
            // 179, which should snap to 187.
            float GetDragAmount() => newWidth - rectangle.Width - rectangle.X - SnappingConstants.SnapDistance + 2;
            await rectangle.SimulateDrag(new Vector2(GetDragAmount(), 0));

            AssertFuzzyEquals(rectangle.X + rectangle.Width, artboard.Width, "Should snap to artboard");
        }
        
        [TestMethod]
        public async Task TestDuplicateDrag()
        {
            await ClosePreview();
            await ResizeArtboard(500, 500);
            await MoveWorkspace(-200, 200);
            await CreateRectangleWithAltClick();
            Rectangle rectangle1 = (Rectangle) FirstSelected;

           // The second call duplicates the copy made by the first, checking that an Alt-drag also
           // works on a duplicate.
           var rectangle2 = await TestDuplicateDrag(rectangle1);
           await TestDuplicateDrag(rectangle2);
        }
        
        [TestMethod]
        public async Task TestDuplicateDragAnotherArtboard()
        {
            await ClosePreview();
            await MoveWorkspace(-200, 0);
            var artboard1 = SelectedArtboard;
            await CreateArtboard();
            var artboard2 = SelectedArtboard;
            await CreateRectangleWithAltClick();
            Rectangle rectangle1 = (Rectangle) FirstSelected;

            // An Alt-drag onto artboard1 must leave the original on artboard2 and put the selected
            // copy on artboard1.
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await rectangle1.SimulateDrag(artboard1);
            }
            
            var item = FirstSelected;
            
            AssertEquals(rectangle1.ItemType, ItemType.Rectangle, "Should be rectangle");
            AssertEquals(rectangle1.Parent, artboard2, "Should stay on artboard");
            AssertEquals(item.Parent, artboard1, "Should be moved to first artboard");
        }
        
        /// <summary>
        /// Alt-drags the rectangle by (100, -100) and checks that a new, selected copy took the
        /// move while the source stayed put. It returns that copy.
        /// </summary>
        private async Task<Rectangle> TestDuplicateDrag(Rectangle rectangle)
        {
            var initialRectanglePosition = rectangle.LocalPosition;
            var offset = new Vector2(100, -100);
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await rectangle.SimulateDrag(offset);
            }
            
            // Selection must pass from the source to the copy.
            AssertFalse(rectangle.Selectable.IsSelected, "Rectangle 1 should not be selected");
            var rectangle2 = (Rectangle) FirstSelected;
            AssertNotEquals(rectangle, rectangle2, "New rectangle should be created");
            AssertTrue(rectangle2.Selectable.IsSelected, "New rectangle should be selected");
            AssertEquals(rectangle.LocalPosition, initialRectanglePosition, "Rectangle should stay in place");
            // Fuzzy comparison with a tolerance of 3 units, since the copy is compared against the
            // source's position plus the requested offset.
            AssertFuzzyEquals(rectangle.LocalPosition + offset, rectangle2.LocalPosition, 3, "Rectangle 2 should move by offset");
            return rectangle2;
        }
    }
}
