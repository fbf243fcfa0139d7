/*
 * Tests that moving items by drag, by dragging onto another artboard and by arrow keys shifts
 * their LocalPosition by the expected amount or changes their parent. The multi-object tests build
 * rectangles in a circle, multiselect them and move only one. Their assertions therefore check
 * that the move applies to the whole selection. TestMoveItem is the shared single-item check for
 * rectangles, text items and symbol instances.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Testing;
using Assets.Telriren.UnityUtils;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.UnityTestTools.Mokus;
using UnityEngine;

namespace Assets.Brabedex.Testing {
    public class ObjectsMovementTest : BrabedexTest {
        [TestMethod]
        public async Task MoveRectangle() {
            Rectangle rectangle = await this.CreateRectangleWithAltClick();
            await TestMoveItem(rectangle);
        }

        [TestMethod]
        public async Task MoveText() {
            TextItem textItem = await CreateTextItemWithAltClick();
            await TestMoveItem(textItem);
        }

        [TestMethod]
        public async Task MoveSymbol() {
            await CreateRectangleSymbol("a", true);
            var symbolItem = SelectedArtboard.Get<SymbolItem>();
            await TestMoveItem(symbolItem);
        }

        [TestMethod]
        public async Task MoveMultipleObjects() {
            List<Rectangle> rectangles 
                = await CreateRectanglesCircle(3, 80);
            // Positions are captured before selecting and dragging, so the offset assertion
            // compares against the state before the move.
            var initialPositions = rectangles.Select(r => r.LocalPosition).ToList();
            await MultiselectItems(rectangles, 2);
            var offset = new Vector2(50, 0);
            // Only the first rectangle is dragged, but every selected rectangle must shift by the
            // same (50, 0).
            await rectangles[0].SimulateDrag(offset);
            AssertLocalPositionOffset(rectangles, initialPositions, offset);
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task MoveToAnotherArtboard() {
            List<Rectangle> rectangles 
                = await CreateRectanglesCircle(3, 80);
            Artboard newArtboard = await this.CreateArtboard();
            await MultiselectItems(rectangles, 2);
            // The drag target is the new artboard itself, not an offset. All three rectangles must
            // be reparented to it, both right away and after undo-redo.
            await rectangles[0].SimulateDrag(newArtboard);
            foreach (Rectangle r in rectangles) {
                AssertEquals(r.Parent, newArtboard, "Artboard should change");
            }
            await FullUndoRedo();
            foreach (Rectangle r in rectangles) {
                AssertEquals(r.Parent, newArtboard, "Artboard should change");
            }
        }

        [TestMethod]
        public async Task MoveWithKeyboard() {
            List<Rectangle> rectangles 
                = await CreateRectanglesCircle(3, 50);
            await MultiselectItems(rectangles, 2);
            var initialPositions = rectangles.Select(r => r.LocalPosition).ToList();
            const int offset = 5;
            // Each arrow press moves by one unit, so five RightArrow presses give an expected
            // offset of (5, 0).
            await PressKey(KeyCode.RightArrow, offset);
            AssertLocalPositionOffset(rectangles, initialPositions, new Vector2(offset, 0));
        }

        [TestMethod]
        public async Task MoveWithShiftKeyboard() {
            List<Rectangle> rectangles 
                = await CreateRectanglesCircle(3, 50);
            await MultiselectItems(rectangles, 2);
            var initialPositions = rectangles.Select(r => r.LocalPosition).ToList();
            const int offset = 3;
            using (new TestsKeyPress(KeyCode.LeftShift)) {
                await PressKey(KeyCode.LeftArrow, offset);
            }
            // Holding Shift makes each step ten units, so three LeftArrow presses expect (-30, 0).
            AssertLocalPositionOffset(rectangles, initialPositions, new Vector2(-offset * 10, 0));
        }

        private async Task TestMoveItem(Item item) {
            var initialPosition = item.LocalPosition;
            Vector2 offset = new Vector2(100, 100);
            await item.SimulateDrag(offset);
            // A tolerance of 3 units allows a small difference between the simulated (100, 100)
            // drag and the resulting LocalPosition.
            AssertFuzzyEquals(item.LocalPosition, initialPosition + offset, 3f, "Item should move");
        }
    }
}
