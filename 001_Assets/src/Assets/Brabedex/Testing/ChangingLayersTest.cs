/*
 * Checks layer reordering and reparenting through simulated user input. Each test builds items
 * with the inherited helpers, selects them through the hierarchy, and then drags them onto other
 * items or moves them with key presses or top-panel buttons. Afterwards it asserts each item's
 * Parent or Index. Every step is awaited, so each assertion reads state only after the simulated
 * input has been handled.
 */
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.UnityTestTools.Mokus;
using UnityEngine;
using CollectionExtensions = Assets.Telriren.UnityUtils.Extensions.CollectionExtensions;

namespace Assets.Brabedex.Testing {
    public class ChangingLayersTest : BrabedexTest {

        [TestMethod]
        public async Task TestDragObjects() {
            var rect = await CreateRectangleWithAltClick();
            var text = await CreateTextItemWithAltClick();
            await CreateRectangleSymbol("a");
            // The symbol is not returned by CreateRectangleSymbol, so it is read back from the
            // selected artboard right after creation.
            var symbol = SelectedArtboard.Get<Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem.SymbolItem>();

            var artboard = await CreateArtboard();
            var rect2 = await CreateRectangleWithAltClick();
            var text2 = await CreateTextItemWithAltClick();
            await CreateRectangleSymbol("b");
            var symbol2 = SelectedArtboard.Get<Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem.SymbolItem>();

            var artboard2 = await CreateArtboard();


            await DragItems(rect, true, text2, symbol2, rect2);//not artboard
            await DragItems(artboard, true, text2, symbol2, rect2);//not artboard

            // Text and symbol items must never become parents of anything. An artboard must not
            // end up inside another artboard or inside a rectangle.
            await DragItems(text, false, text2, symbol2, rect2, artboard2);
            await DragItems(symbol, false, text2, symbol2, rect2, artboard2);
            await DragItems(artboard, false, artboard2);
            await DragItems(rect, false, artboard2);
        }

        /// <summary>
        /// Items are dragged one at a time in argument order. A successful drag persists, so later
        /// calls start from the parents set by earlier ones. A false result only asserts that the
        /// parent is not the target.
        /// </summary>
        private async Task DragItems(ItemBase target, bool result, params ItemBase[] items) {
            foreach (var item in items) {
                await DragButton(item, target);
                AssertEquals(item.Parent == target, result, $"Parent should be changed:{result}");
            }
        }

        [TestMethod]
        public async Task DragMultipleObjects()
        {
            var rectangles = await CreateRectangles(5);
            var group = await CreateRectangleWithAltClick();
            // Reuses the same five rectangles for the second call, so they are moved from the
            // rectangle onto the new artboard.
            await TestDragToParent(rectangles,group);

            var artboard = await CreateArtboard();
            await TestDragToParent(rectangles, artboard);
        }

        [TestMethod]
        public async Task DragMultipleToCurrentParent()
        {
            var rectangles = await CreateRectanglesCircle(5,80);
            await MultiselectItems(rectangles, 2);
            var group = await GroupSelectedByKeypress();

            // Precondition for the drop below: rectangles[0] starts beneath rectangles[4] inside
            // the group.
            AssertTrue(rectangles[0].Index < rectangles[4].Index,"Should be on bottom");

            //drag 0 to parent
            await ClearSelection();
            await AddToSelectionInHierarchy(rectangles[0], rectangles[1]);
            // Drops both selected rectangles onto the group they already belong to. The following
            // asserts expect this to restack them above rectangles[4] rather than leave the order
            // unchanged.
            await DragButton(rectangles[0], group);

            AssertTrue(rectangles[0].Index>rectangles[4].Index,"0 should be on top");
            AssertTrue(rectangles[1].Index>rectangles[4].Index,"1 should be on top");
        }

        private async Task TestDragToParent(System.Collections.Generic.List<Rectangle> rectangles, ItemBase parent) {
            await ClearSelection();
            await AddToSelectionInHierarchy(rectangles.ToArray());
            // Only the first rectangle is dragged, yet every selected rectangle is expected to
            // take the new parent.
            await DragButton(rectangles[0], parent);

            foreach (var rect in rectangles)
                AssertEquals(rect.Parent, parent, "Should change parent");
        }


        [TestMethod]
        public async Task MoveLayerByKey() {
            var rectangles = await CreateRectangles(10);

            var toMove = new[] { rectangles[3], rectangles[5], rectangles[7] };

            await SelectInHierarchy(toMove);

            // Indices are captured before each key press. AssertRectanglesOrder can then require
            // every item to have moved while keeping its order relative to the others.
            var indices = toMove.Select(i => i.Index).ToList();
            var topRectangle = toMove.Last();

            //move up
            await PressKey(ControlsConstants.LayerUp);

            AssertRectanglesOrder(toMove, indices);


            // Example: if the selection sits at 3, 5 and 7, one LayerUp puts the top item at 8.
            // Two LayerDown presses from 8 then give 6.
            AssertEquals(topRectangle.Index, indices.Last()+ 1, "Top should move to top");

            //move down 2
            indices = toMove.Select(i => i.Index).ToList();
            await PressKey(ControlsConstants.LayerDown);
            await PressKey(ControlsConstants.LayerDown);

            AssertRectanglesOrder(toMove,indices);
            AssertEquals(topRectangle.Index, indices.Last() - 2, "Top should move bottom");

            //move to top
            await PressKey(ControlsConstants.LayerUpToEnd);
            // With ten rectangles, LayerUpToEnd puts the top selected item at index 9.
            AssertEquals(topRectangle.Index, rectangles.Count - 1, "Should move to top");

            //move to down all
            await PressKey(ControlsConstants.LayerDownToEnd);

            AssertEquals(toMove.First().Index,0,"Should move to bottom");
        }

        private void AssertRectanglesOrder(Rectangle[] toMove, System.Collections.Generic.List<int> indices) {
            for (int i = 0; i < toMove.Length; i++) {
                var rectangle = toMove[i];
                // Fails if any selected item kept its index, so a move that silently no-ops is
                // caught.
                AssertNotEquals(rectangle.Index, indices[i], "Should move");

                if (i < toMove.Length - 1)
                    AssertTrue(rectangle.Index < toMove[i + 1].Index, "Should keep order");
            }
        }

        [TestMethod]
        public async Task MoveLayerByPanelButton() {
            var rectangles = await CreateRectangles(10);
            var rectangle = rectangles[7];

            await SelectInHierarchy(rectangle);
            var index = rectangle.Index; 
            await Workspace.TopPanel.UpButton.SimulateAreaClick();
            AssertEquals(rectangle.Index,index+1,"Should move up");

            await Workspace.TopPanel.DownButton.SimulateAreaClick();
            await Workspace.TopPanel.DownButton.SimulateAreaClick();
            // One step up followed by two steps down leaves the rectangle one below where it
            // started.
            AssertEquals(rectangle.Index, index-1, "Should move down");

            // Holding the first LayerToEnd key during the click turns a one-step move into a jump
            // to the end. The using block limits the hold to that click.
            using (new TestsKeyPress(ControlsConstants.LayerToEnd.First())) {
                await Workspace.TopPanel.UpButton.SimulateAreaClick();
            }
            AssertEquals(rectangle.Index, rectangles.Count-1, "Should move to top");

            using (new TestsKeyPress(ControlsConstants.LayerToEnd.First())) {
                await Workspace.TopPanel.DownButton.SimulateAreaClick();
            }
            AssertEquals(rectangle.Index, 0, "Should move to bottom");
        }

        [TestMethod]
        public async Task MoveToAnotherArtboard() {
            var rectangles = await CreateRectanglesCircle(5,80);
            var toMove = new[] { rectangles[0], rectangles[2], rectangles[3] };

            // The original artboard is read before the second one is created. It is the expected
            // parent for the rectangles that were not moved.
            var parent = SelectedArtboard;
            var artboard2 = await CreateArtboard();

            await SelectInHierarchy(toMove);

            // Dragging only the first selected rectangle should move all three. The loop also
            // checks that rectangles 1 and 4 stay where they were.
            await DragButton(toMove.First(), artboard2);

            foreach (var rectangle in rectangles) {
                var expectedParent = toMove.Contains(rectangle) ? artboard2 : parent;
                AssertEquals(rectangle.Parent,expectedParent,"Parent should correspond");
            }
        }
    }
}
