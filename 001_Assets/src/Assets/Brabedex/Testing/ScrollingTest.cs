/*
 * Checks scrolling and page transitions on the preview side of the editor. Each test either loads
 * a saved document from streaming assets or builds items with scroll settings, drags the preview
 * copy of an item, lets motion settle, and then compares preview positions with the edited items,
 * with other artboards or with artboard bounds. Preview items are reached through GetPreviewItem
 * or ArtboardPreview.GetCorrespondingItem, and positions are compared in artboard space. WaitTime
 * is the shared pause after drags whose outcome animates.
 */
using System;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.UnityTestTools.Mokus;
using Externals.Mokus.UnityUtils.Testing.Util;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.UI.ColorPicker;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class ScrollingTest : BrabedexTest
    {
        /// <summary>
        /// Pause passed to TestBehaviour.Wait after a drag, so transitions can finish before
        /// positions are read.
        /// </summary>
        private const float WaitTime = 0.5f;

        [TestMethod]
        public async Task DragToStatic()
        {
            // The loaded document holds two artboards, each with an item named "Rectangle";
            // dragging the preview 100 units right must move it to the second artboard's rectangle
            // position and reset its Content offset to zero.
            await LoadFromStreamingAssets("DragToStatic");
            var artboard = GetArtboard("Artboard");
            var artboard1 = GetArtboard("Artboard1");

            var artboardRectangle = artboard.GetByName("Rectangle");
            var artboard1Rectangle = artboard1.GetByName("Rectangle");

            await SelectItem(artboardRectangle);
            var previewRectangle = GetPreviewItem(artboardRectangle);
            
            await previewRectangle.SimulateDrag(100, 0);
            await TestBehaviour.Wait(WaitTime);
            AssertFuzzyEquals(previewRectangle.LocalPosition, artboard1Rectangle.LocalPosition, "Transition should execute");
            AssertFuzzyEquals(previewRectangle.Content.localPosition, Vector2.zero, "Content should return to zero");
        }

        [TestMethod]
        public async Task PageTransitions()
        {
            await LoadFromStreamingAssets("PageAnimations");
            var artboard = GetArtboard("Artboard");
            var rectangle = artboard.GetByName("Rectangle");
            var artboard1 = GetArtboard("Artboard1");
            var artboard1Rectangle = artboard1.GetByName("Rectangle");

            var group = artboard.GetByName("Group");
            // The drag distance is twice the group's height; after the drag the selected artboard
            // must switch to Artboard1, and the preview's y must equal that artboard's rectangle y
            // plus the same offset, within 3.
            var offset = group.Height * 2;

            await SelectArtboard(artboard);
            await GetPreviewItem(rectangle).SimulateDrag(0, offset);
            await TestBehaviour.WaitHalfSecond();
            AssertEquals(SelectedArtboard, artboard1, "Should transition to artboard1");


            var previewRectangle = GetPreviewItem(rectangle);
            AssertFuzzyEquals(previewRectangle.PositionInArtboard.y,
                artboard1Rectangle.PositionInArtboard.y + offset, 3, "Should scroll to page");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DragWithScroll()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await SetScroll(rectangle, Axis.X, MovementType.Drag);
            await SetScroll(rectangle, Axis.Y);
            var previewRectangle = (Rectangle) GetPreviewItem(rectangle);
            const int offset = 50;
            var dragOffset = new Vector2(offset, 0);
            // The 50-unit drag is applied in two halves with a frame between them, so the scroll
            // content gets intermediate drag events rather than one jump; the content must end 50
            // units right of the rectangle's X, within 3.
            var testDrag = new TestDragger(previewRectangle.Content, dragOffset, wait: true);
            await testDrag.StartDrag();
            await NextFrame();
            await testDrag.DragBy(testDrag.Offset / 2f);
            await NextFrame();
            await testDrag.DragBy(testDrag.Offset / 2f);
            await testDrag.EndDrag();

            var positionInArtboard = previewRectangle.Content.TransformZeroPoint(previewRectangle.ParentArtboard.RectTransform);
            AssertFuzzyEquals(positionInArtboard.x, rectangle.X + offset, 3, "Drag should work");
        }

        [TestMethod]
        public async Task NestedScrolling()
        {
            var rectangle = await CreateRectangleWithAltClick();
            // Alt-resizes the rectangle by (100, 100) from its (1, 1) corner before it is wrapped
            // in scroll groups.
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await ResizeSelectedItem(new Vector2(1, 1), new Vector2(100, 100));
            }

            // Wraps the rectangle in a vertical scroll group and then that group in a horizontal
            // one, giving nested scrolling.
            var rect = await PutInScrollGroup(rectangle, Axis.Y);
            await PutInScrollGroup(rect, Axis.X);
            // Renders once before sampling, so the screen pixel at the rectangle's center can be
            // compared with its color and confirm that the nested groups still show it.
            await Get<BrabedexCamera>().PostRender();
            var rectColor = ColorPickerPipette.GetScreenColor(rectangle.WorldBounds.center.CanvasToScreen());
            AssertEquals(rectColor, rectangle.Color, "Screen color should correspond to rectangle");

            var previewRectangle = (Rectangle) GetPreviewItem(rectangle);
            const int yOffest = 60;
            // A diagonal drag of (50, 60): the x position must stay unchanged while the y position
            // must change.
            await previewRectangle.SimulateDrag(50, yOffest);
            await TestBehaviour.WaitHalfSecond();

            AssertFuzzyEquals(previewRectangle.PositionInArtboard.x,
                rectangle.PositionInArtboard.x, "Must not srcoll horizontally");
            AssertNotFuzzyEquals(previewRectangle.PositionInArtboard.y,
                rectangle.PositionInArtboard.y, "Must srcoll vertically");
        }

        [TestMethod]
        public async Task TestScrollOffset()
        {
            var group = await CreateScrollGroup(Axis.Y);
            var rectangle = group.GetChild(0);
            var initialPosition = rectangle.PositionInArtboard;
            var previewGroup = ArtboardPreview.GetCorrespondingItem(group);
            var previewRectangle = ArtboardPreview.GetCorrespondingItem(rectangle);
            // Dragging 200 units up is expected to scroll only 100; a later 300-unit drag down
            // must leave the item 100 below its starting position.
            await previewRectangle.SimulateDrag(0, 200);
            await TestBehaviour.Wait(WaitTime);
            AssertFuzzyEquals(previewRectangle.PositionInArtboard.y - initialPosition.y, 100, 3,
                "Should be scrolled by 100 pixels");

            await previewRectangle.SimulateDrag(0, -300);
            await TestBehaviour.Wait(WaitTime);
            AssertFuzzyEquals(previewRectangle.PositionInArtboard.y - initialPosition.y, -100, 3,
                "Should be scrolled down by 100 pixels");
        }
        
        [TestMethod]
        public async Task TestMoveDragObject()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await SetScroll(rectangle, Axis.X, MovementType.Drag);
            // Dragging −500 must stop the content at x = 0 and +500 at artboard width minus
            // rectangle width; the same bounds are checked again after the edited rectangle is
            // moved 50 units.
            await AssertPreviewInBounds(rectangle, -500, 0);
            await AssertPreviewInBounds(rectangle, 500, SelectedArtboard.Width - rectangle.Width);
            await rectangle.SimulateDrag(50, 0);
            await AssertPreviewInBounds(rectangle, -500, 0);
            await AssertPreviewInBounds(rectangle, 500, SelectedArtboard.Width - rectangle.Width);
        }

        /// <summary>
        /// Drags the preview's Content horizontally, converts its zero point into the parent
        /// artboard's space and checks x against the target; the returned preview is not used by
        /// the callers in this class.
        /// </summary>
        private async Task<Rectangle> AssertPreviewInBounds(Rectangle rectangle, int dragOffset, float targetPosition)
        {
            var previewRectangle = (Rectangle) GetPreviewItem(rectangle);
            await previewRectangle.Content.SimulateDrag(dragOffset, 0);
            var positionInArtboard = previewRectangle.Content.TransformZeroPoint(previewRectangle.ParentArtboard.RectTransform);
            AssertFuzzyEquals(positionInArtboard.x, targetPosition, "Should be in bounds ");
            return previewRectangle;
        }
    }
}
