/*
 * These tests cover snapping and measurement guides during drags. The snap tests drag an item to a
 * point a small distance short of a target edge and check that it lands exactly on that edge, or,
 * with Control held, that it does not. The measurement tests check that DashedLine guides appear
 * on Alt hover and during a drag, and vanish after the drag ends.
 */
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using Assets.UnityTestTools.Mokus;
using System;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;


namespace Assets.Brabedex.Testing
{
    public class SnappingTest : BrabedexTest
    {
        

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestSnapToObject()
        {
            Rectangle first = await CreateRectangleWithAltClick();

            Vector2 offset = new Vector2(66, 0);
            await first.SimulateDrag(offset);

            Rectangle second = await CreateRectangleWithAltClick();

            // The second drag is pulled short by SnapDistance - 2, so it ends 2 units inside snap
            // range of the first rectangle. For example, with a SnapDistance of 10 it moves 58
            // units and must snap across the remaining 8.
            offset.x -= SnappingConstants.SnapDistance - 2;
            await second.SimulateDrag(offset);

            AssertFuzzyEquals(first.X, second.X, "X should be equal");
            AssertFuzzyEquals(first.Y, second.Y, "Y should be equal");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestSnapToArtboard()
        {
            Vector2 artboardSize = new Vector2(400, 400);
            await ResizeArtboard(artboardSize);

            Rectangle rect = await CreateRectangleDefault();
            // The target is 2 units left of flush with the artboard's right edge. For example, a
            // 100-wide rectangle is sent to 298 and must snap to 300.
            float destX = artboardSize.x - rect.Width - 2;
            await rect.SimulateDragTo(new Vector2(destX, rect.Y));
            AssertFuzzyEquals(rect.X, SelectedArtboard.Width - rect.Width, "Rectangle should snap");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestNoSnapWithControl()
        {
            Rectangle rect = await CreateRectangleDefault();
            Vector2 initialPosition = rect.LocalPosition;

            // This uses the same near-edge target as TestSnapToArtboard, but on the artboard's
            // current width. With Control held, the rectangle must stop short of flush yet still
            // have moved from its start.
            float destX = SelectedArtboard.Width - rect.Width - 2;
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await rect.SimulateDragTo(new Vector2(destX, rect.Y));
            }

            AssertNotFuzzyEquals(rect.X, SelectedArtboard.Width - rect.Width, "Rectangle should not snap");
            AssertNotFuzzyEquals(rect.X, initialPosition.x, "Rectangle should move");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task MeasurementOnAlt()
        {
            Rectangle selected = await CreateRectangleWithAltClick();
            Rectangle right = await CreateRectangleWithAltClick();
            await right.SimulateDrag(new Vector2(100, 0));
            Rectangle bottom = await CreateRectangleWithAltClick();
            await bottom.SimulateDrag(new Vector2(0, -100));

            await selected.SimulateAreaClick();

            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                // While Alt is held and the first rectangle is selected, hovering the neighbour to
                // the right and then the one below must each show a DashedLine guide.
                await right.MoveMouseToPosition();
                await TestBehaviour.Wait();
                AssertVisible<DashedLine>("Guide should exist");

                await bottom.MoveMouseToPosition();
                AssertVisible<DashedLine>("Guide should exist");
            }
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task MeasurementOnDrag()
        {
            Rectangle rect = await CreateRectangleWithAltClick();
            
            // TestDragger splits the drag into start, move and end steps, so visibility can be
            // checked while the drag is still in progress and again after release.
            TestDragger dragger = new TestDragger(rect, new Vector2(50, 0));
            await dragger.StartDrag();
            await dragger.DoDrag();
            AssertVisible<DashedLine>("Guide should exist");
            await dragger.EndDrag();
            AssertNotVisible<DashedLine>("Guide should not exist");
        }
    }
}
