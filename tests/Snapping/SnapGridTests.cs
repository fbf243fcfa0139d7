/*
 * Checks SnapGrid on a 300 by 400 artboard holding a text item at X 10, Y -20 whose snap points
 * are added to the grid. The constructor attaches a stub ISnapContainer to the artboard, builds
 * and initializes the grid before the text is added, and then registers the text's points. Closest
 * returns the found point's coordinate along the requested axis, or null when no point is within
 * snapping reach. A test that moves or resizes an item must call TryRefresh before its points
 * follow.
 */
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Geometry;
using Brabedex.Tests.WorkspaceItems;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.Snapping
{
    public class SnapGridTests : EngineHost
    {
        // The artboard's edit container in the Main scene; showing guides needs its workspace.
        private class Container : MonoBehaviour, ISnapContainer
        {
            public ItemBase Item { get; set; }
            public SnapGrid SnapGrid { get; set; }
            public Workspace Workspace => null;
        }

        private readonly Artboard _artboard = TestItems.Artboard();
        private readonly TextItem _text = TestItems.Text();
        private readonly SnapGrid _grid;
        private readonly ItemSnapPoints _textPoints;

        public SnapGridTests()
        {
            // The artboard is resized before the grid is built, and its edges at 0, 300 and -400
            // are the grid's own points in the first test.
            _artboard.Resize(new Vector2(300, 400));
            var container = _artboard.gameObject.AddComponent<Container>();
            container.Item = _artboard;
            container.SnapGrid = _grid = new SnapGrid(_artboard, container);
            _grid.Initialize();
            _artboard.AddChild(_text);
            _text.X = 10;
            _text.Y = -20;
            _textPoints = new ItemSnapPoints(_text);
            _textPoints.AddToParent();
        }

        private float? Closest(float x, float y, Axis axis)
        {
            var point = _grid.GetClosestPoint(new Vector2(x, y), axis);
            return point == null ? (float?)null : axis == Axis.X ? point.PositionInParent.x : point.PositionInParent.y;
        }

        [Fact]
        public void TheClosestPointWithinSnapDistanceIsFound()
        {
            // The text spans 10 to 110, so 107 (3 away) finds the right edge at 110 and 64 finds
            // the middle at 60. At 2, x snaps to the artboard's left edge at 0, and at y -398 it
            // snaps to the bottom edge at -400. At 35, which is 25 from both 10 and 60, nothing is
            // found.
            var found = _grid.GetClosestPoint(new Vector2(107, 0), Axis.X);

            Assert.Same(_text, found.Owner);
            Assert.Equal(110f, found.PositionInParent.x);
            Assert.Equal(60f, Closest(64, 0, Axis.X));
            Assert.Equal(0f, Closest(2, 0, Axis.X));
            Assert.Equal(-400f, Closest(500, -398, Axis.Y));
            Assert.Null(Closest(35, 0, Axis.X));
        }

        [Fact]
        public void GridFollowsTheArtboardsSize()
        {
            // Setting Width through the property path moves the grid's right edge to 500, and
            // nothing is left near the old edge at 300.
            _artboard.SetPropertyValue("Width", 500f);

            Assert.Equal(500f, Closest(498, 0, Axis.X));
            Assert.Null(Closest(298, 0, Axis.X));
        }

        [Fact]
        public void ItemPointsAreFoundWhereTheItemIsUntilRemoved()
        {
            // After TryRefresh at X 150 the right edge is 250, so 248 finds it. Once the points
            // are removed, neither 250 nor the old edge at 110 is found.
            _text.X = 150;
            _textPoints.TryRefresh();
            var moved = Closest(248, 0, Axis.X);
            _textPoints.RemoveFromParent();

            Assert.Equal(250f, moved);
            Assert.Null(Closest(248, 0, Axis.X));
            Assert.Null(Closest(108, 0, Axis.X));
        }
    
        [Fact]
        public void FlippedItemSnapsOnTheSideItWasFlippedTo()
        {
            _text.X = 150;
            // The negative width is kept, so the item spans 110 to 150, left of its X: 112 snaps
            // to 110 and nothing is near 190.
            _text.SetPropertyValue("Width", -40f);
            _textPoints.TryRefresh();

            Assert.Equal(-40f, _text.Width);
            Assert.Equal(110f, Closest(112, 0, Axis.X));
            Assert.Null(Closest(188, 0, Axis.X));
        }
    }
}
