/*
 * These tests check that resizing a parent rectangle leaves its nested child at the same artboard
 * position, whether the resize is plain or done with Alt or Shift held.
 */
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.UnityTestTools.Mokus;
using System;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;


namespace Assets.Brabedex.Testing
{
    public class SizingTest : BrabedexTest
    {
        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestChildrenOffset()
        {
            var rects = await CreateNestedRectangles();
            Vector2 initialPosition = rects.Item2.PositionInArtboard;

            // Handle direction (-1, 1) dragged by (-100, 100) resizes the outer rectangle at that
            // corner. The inner rectangle's artboard position, compared with fuzzy tolerance, must
            // not change.
            await ResizeItem(rects.Item1, new Vector2(-1, 1), new Vector2(-100, 100));
            AssertFuzzyEquals(rects.Item2.PositionInArtboard, initialPosition);

            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                // ResizeSelectedItem acts on the current selection, which is expected to still be
                // the outer rectangle from the previous resize. The same resize is repeated here
                // with Alt held.
                await ResizeSelectedItem(new Vector2(-1, 1), new Vector2(-100, 100));
            }

            AssertFuzzyEquals(rects.Item2.PositionInArtboard, initialPosition);

            using (new TestsKeyPress(KeyCode.LeftShift))
            {
                await ResizeSelectedItem(new Vector2(-1, 1), new Vector2(-100, 100));
            }

            AssertFuzzyEquals(rects.Item2.PositionInArtboard, initialPosition);
        }
    }
}
