/*
 * Exercises the align and distribute buttons on a resized test hierarchy and checks each item's
 * artboard-space bounds after every click. For alignment, every item is compared against the first
 * item's bounds, since after a click they all share one edge or centre. For distribution, items
 * are sorted along the axis and each gap between neighbours is compared with the first gap, while
 * the union of all bounds must stay fixed. Both tests then run UndoRedo and check the final layout
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.Positioning;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;

namespace Assets.Brabedex.Testing
{
    public class AlignDistributeTest : BrabedexTest
    {
        [TestMethod]
        public async Task TestAlignLeftMiddleRightTop()
        {
            var structure = await CreateTestStructure();
            await structure.Resize();

            // The items come from different nesting levels (parent, child and grandchild), so
            // alignment is checked across the hierarchy.
            var itemsToAlign = new[]
            {
                structure.Parent1, structure.Child1_2, structure.GrandChild1_1_1, structure.Parent2
            };

            var artboard = await CreateArtboard();
            await DragButton(structure.Parent2, artboard);
            await SelectInHierarchy(itemsToAlign);

            // HorizontalAlignValue 0 picks the left button, 0.5 the middle and 1 the right,
            // matching the xMin, center.x and xMax checks that follow.
            await Get<AlignButton>(b => b.AlignHorizontal && b.HorizontalAlignValue.FuzzyEquals(0f))
                .SimulateAreaClick();

            // Bounds are re-read after each click because the first item may itself have moved.
            var bounds = itemsToAlign.First().ArtboardBounds;
            foreach (var item in itemsToAlign)
            {
                AssertFuzzyEquals(item.ArtboardBounds.xMin, bounds.xMin, "SHould align left");
            }

            await Get<AlignButton>(b => b.AlignHorizontal && b.HorizontalAlignValue.FuzzyEquals(0.5f))
                .SimulateAreaClick();

            bounds = itemsToAlign.First().ArtboardBounds;
            foreach (var item in itemsToAlign)
            {
                AssertFuzzyEquals(item.ArtboardBounds.center.x, bounds.center.x, "SHould align middle");
            }

            await Get<AlignButton>(b => b.AlignHorizontal && b.HorizontalAlignValue.FuzzyEquals(1f))
                .SimulateAreaClick();

            bounds = itemsToAlign.First().ArtboardBounds;
            foreach (var item in itemsToAlign)
            {
                AssertFuzzyEquals(item.ArtboardBounds.xMax, bounds.xMax, "SHould align right");
            }

            // VerticalAlignValue 1 is checked against yMax, so it is the top-align button.
            await Get<AlignButton>(b => b.AlignVertical && b.VerticalAlignValue.FuzzyEquals(1))
                .SimulateAreaClick();

            bounds = itemsToAlign.First().ArtboardBounds;
            foreach (var item in itemsToAlign)
            {
                AssertFuzzyEquals(item.ArtboardBounds.yMax, bounds.yMax, "SHould align top");
            }

            // Bounds were taken after the top align, which only moves items vertically, so both
            // the right and top alignment can be checked against them after UndoRedo.
            await UndoRedo(10);

            foreach (var item in itemsToAlign)
            {
                AssertFuzzyEquals(item.ArtboardBounds.xMax, bounds.xMax, "SHould align right");
            }

            foreach (var item in itemsToAlign)
            {
                AssertFuzzyEquals(item.ArtboardBounds.yMax, bounds.yMax, "SHould align top");
            }
        }

        [TestMethod]
        public async Task TestDistribute()
        {
            var structure = await CreateTestStructure();
            await structure.Resize();

            var itemsToDistribute = new[] {structure.Child1_1, structure.Child1_3, structure.GrandChild1_1_1, structure.Parent2};

            // This is the union of the items' bounds before distribution; distributing must keep
            // its min and max unchanged.
            var initialBounds = GetArtboardBounds(itemsToDistribute);
            
            await SelectInHierarchy(itemsToDistribute);

            await Get<DistributeButton>(b => b.Direction == DistributeDirection.Horizontal)
                .SimulateAreaClick();

            // Sorting by xMin after the click gives the neighbour order that CheckDistance walks.
            var horizontalList = itemsToDistribute.OrderBy(i => i.ArtboardBounds.xMin).ToList();

            CheckDistance(horizontalList, Axis.X);
            var newBounds = GetArtboardBounds(itemsToDistribute);
            AssertFuzzyEquals(initialBounds.min, newBounds.min, "Bounds min should not change");
            AssertFuzzyEquals(initialBounds.max, newBounds.max, "Bounds max should not change");


            await Get<DistributeButton>(b => b.Direction == DistributeDirection.Vertical)
                .SimulateAreaClick();

            var verticalList = itemsToDistribute.OrderBy(i => i.ArtboardBounds.yMin).ToList();

            CheckDistance(verticalList, Axis.Y);
            
            newBounds = GetArtboardBounds(itemsToDistribute);
            AssertFuzzyEquals(initialBounds.min, newBounds.min, "Bounds min should not change");
            AssertFuzzyEquals(initialBounds.max, newBounds.max, "Bounds max should not change");

            // The orderings captured earlier are reused, so after UndoRedo the horizontal gaps
            // must still be equal even though vertical distribution ran after them.
            await UndoRedo(10);
            CheckDistance(horizontalList, Axis.X);
            CheckDistance(verticalList, Axis.Y);
            
            newBounds = GetArtboardBounds(itemsToDistribute);
            AssertFuzzyEquals(initialBounds.min, newBounds.min, "Bounds min should not change");
            AssertFuzzyEquals(initialBounds.max, newBounds.max, "Bounds max should not change");
        }

        /// <summary>
        /// The gap between two neighbours is next.min minus prev.max on the axis. The first gap
        /// (items 0 and 1) is the reference for pairs (1,2), (2,3) and so on. For example, spans
        /// [0,10], [15,20] and [25,40] give gaps 5 and 5. A list with fewer than two items throws
        /// on itemsList[1].
        /// </summary>
        private void CheckDistance(List<Rectangle> itemsList, Axis axis)
        {
            var firstDistance = itemsList[1].ArtboardBounds.min.Get(axis) -
                                itemsList[0].ArtboardBounds.max.Get(axis);

            for (int i = 1; i < itemsList.Count - 1; i++)
            {
                var prev = itemsList[i];
                var cur = itemsList[i + 1];

                AssertFuzzyEquals(cur.ArtboardBounds.min.Get(axis) - prev.ArtboardBounds.max.Get(axis), firstDistance,
                    $"Should be distributed {prev.ItemName} {cur.ItemName} axis {axis}");
            }
        }

        /// <summary>
        /// Adds each item's ArtboardBounds into a BoundsRect and returns the result as a Rect. The
        /// tests use it as the group's overall extent.
        /// </summary>
        private UnityEngine.Rect GetArtboardBounds(IEnumerable<ItemBase> items)
        {
            BoundsRect rect = new BoundsRect();
            foreach (var rectangle in items)
            {
                rect.Add(rectangle.ArtboardBounds);
            }
            return rect.ToRect();
        }
    }
}
