/*
 * End-to-end tests of how the editor's selection responds to user input. Each test builds items
 * (rectangles, text, artboards, symbols, groups) through helpers inherited from BrabedexTest,
 * usually clears the selection, and then simulates clicks, double-clicks, drags, held keys,
 * layer-panel clicks, area multiselect or context-menu picks. The outcome is read back only
 * through each item's Selectable.IsSelected flag. Clearing the selection after creating items
 * matters, so that an assertion can only pass because of the simulated action. SelectedArtboard is
 * shared base-class state, read both as a container and as a selectable item.
 */
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.UnityTestTools.Mokus;
using Assets.Brabedex.Scripts.WorkspaceItems;
using System.Collections.Generic;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Brabedex.Scripts.UI.ArtboardParts;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Testing {
    /// <summary>
    /// Every test is an awaited async Task, so each simulated input finishes before the next step
    /// or assertion runs.
    /// </summary>
    public class ObjectsSelectionTest : BrabedexTest
    {
        
        [TestMethod]
        public async Task SelectRectangle() {
            var item = await CreateRectangleWithAltClick();
            await TestItemSelection(item);
        }
        
        /// <summary>
        /// Shared by the rectangle, text, artboard and symbol tests, so one plain area click must
        /// select each of these item kinds when nothing else is selected.
        /// </summary>
        private async Task TestItemSelection(ItemBase item) {
            await ClearSelection();
            
            await item.SimulateAreaClick();
            
            AssertTrue(item.Selectable.IsSelected, "Should be selected");
        }
        
        [TestMethod]
        public async Task SelectText() {
            var textItem = await CreateTextItemWithAltClick();
            
            await TestItemSelection(textItem);
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task SelectArtboard() {
            var artboard = await CreateArtboard();
            await TestItemSelection(artboard);
            var rectangle = await CreateRectangleWithAltClick();
            // Moves the new rectangle 100 units along x before the artboard is clicked.
            await rectangle.SimulateDrag(100, 0);
            
            await artboard.SimulateAreaClick();
            AssertFalse(artboard.Selectable.IsSelected, "Should not be selected");
            await artboard.SimulateAreaDoubleClick();
            AssertTrue(artboard.Selectable.IsSelected, "Should select on doubleclick");
        }
        
        [TestMethod]
        public async Task SelectArtboardByName()
        {
            var artboard = await CreateArtboard();
            await CreateRectangleWithAltClick();
            
            await ClearSelection();
            
            await artboard.Container().ArtboardName.SimulateAreaClick();
            
            AssertTrue(artboard.Selectable.IsSelected, "Should be selected");
        }
        
        [TestMethod]
        public async Task SelectSymbolItem() {
            await CreateRectangleSymbol("a");
            // The symbol instance is taken from the current artboard with Get<SymbolItem>, because
            // CreateRectangleSymbol's return value is not used.
            var symbolItem = SelectedArtboard.Get<SymbolItem>();
            await ClearSelection();
            
            await TestItemSelection(symbolItem);
        }
        
        [TestMethod]
        public async Task SelectOnLayerPanel() {
            var rectangle = await CreateRectangleWithAltClick();

            await ClearSelection();
            
            await ClickHierarchyButton(rectangle);

            AssertTrue(rectangle.Selectable.IsSelected);
        }
        
        [TestMethod]
        public async Task SelectWithShiftClick() {
            var rectangle = await CreateRectangleWithAltClick();
            await rectangle.SimulateDrag(-100, 0);
            var rectangle2 = await CreateRectangleWithAltClick();
            
            await ClearSelection();

            using (new TestsKeyPress(KeyCode.LeftShift)) {
                await rectangle.SimulateAreaClick();
                await rectangle2.SimulateAreaClick();
                AssertTrue(rectangle.Selectable.IsSelected && rectangle2.Selectable.IsSelected, "Should be selected");
                
                await rectangle.SimulateAreaClick();
                await rectangle2.SimulateAreaClick();
                AssertTrue(!rectangle.Selectable.IsSelected && !rectangle2.Selectable.IsSelected, "Should be deselected");
            }
        }

        [TestMethod]
        public async Task SelectWithHierarchyCtrlClick() {
            var rectangles = await CreateRectangles(5);
            await ClearSelection();
            
            // With 5 rectangles and indices 0, 1 and 4 clicked, the check loop also requires 2 and
            // 3 to stay unselected, so a Ctrl-click must add to the selection rather than replace
            // it.
            List<int> selectedIndices = new() {0, 1, 4};
            using (new TestsKeyPress(KeyCode.LeftControl)) {
                foreach (var index in selectedIndices) await ClickHierarchyButton(rectangles[index]);
            }
            
            for (var i = 0; i < rectangles.Count; i++) {
                var rectangle = rectangles[i];
                AssertEquals(rectangle.Selectable.IsSelected, selectedIndices.Contains(i), $"Rectangle {i} selection is wrong");
            }
        }
        
        [TestMethod]
        public async Task MultiselectObjects()
        {
            // Four rectangles are moved apart: [3] by -50 x, [2] by -50 y, [1] by +50 y and [0] by
            // +100 x. Only [1] to [3] are passed to MultiselectItems, and [0] must stay
            // unselected.
            var rectangles = await CreateRectangles(4, null);
            await rectangles[3].SimulateDrag(-50, 0);
            await ClearSelection();
            
            await rectangles[2].SimulateDrag(0, -50);
            await rectangles[1].SimulateDrag(0, 50);
            await rectangles[0].SimulateDrag(100, 0);
            
            await MultiselectItems(new[] {rectangles[1], rectangles[2], rectangles[3]});
        
            AssertTrue(rectangles[1].Selectable.IsSelected, "Should be selected");
            AssertTrue(rectangles[2].Selectable.IsSelected, "Should be selected");
            AssertTrue(rectangles[3].Selectable.IsSelected, "Should be selected");
            AssertFalse(rectangles[0].Selectable.IsSelected, "Should not be selected");
        }
        
        [TestMethod]
        public async Task MultiselectArtboard()
        {
            var artboard = await CreateArtboard();
            
            await ClearSelection();
            AssertFalse(artboard.Selectable.IsSelected, "Should not be selected");
            
            // The rectangle spans from the artboard's world centre to its left-top corner, which
            // is its upper-left quarter. Dragging over that region selects the empty artboard.
            var rect = new BoundsRect();

            rect.Add(artboard.RectTransform.GetWorldCenter());
            rect.Add(artboard.RectTransform.GetWorldBounds().LeftTop());
            await MultiselectArea(rect.ToRect());
            AssertTrue(artboard.Selectable.IsSelected, "Should be selected");
            
            // selecting artboard but also have another object
            await ClearSelection();
            await CreateRectangleWithAltClick();
            // The same region no longer selects the artboard once a rectangle has been added.
            await MultiselectArea(rect.ToRect());
            AssertFalse(artboard.Selectable.IsSelected, "Should not be selected");
        }
        
        [TestMethod]
        public async Task MultiselectArtboardWithItems()
        {
            var artboard = await CreateArtboard();
            await CreateRectangleWithAltClick();
            
            await ClearSelection();
            await MultiselectArtboard(artboard);
            
            AssertTrue(artboard.Selectable.IsSelected, "Artboard should be selected");
        }
        
        [TestMethod]
        public async Task SelectWithCtrlA()
        {
            // Captured before CreateArtboard, so it refers to the first artboard. The later
            // rectangles are checked on the new one.
            var firstArtboard = SelectedArtboard;
            var firstArtboardRectangles = await CreateRectangles(5);
            var newArtboard = await CreateArtboard();
            var newArtboardRectangles = await CreateRectangles(6);
            await ClearSelection();

            // The first SelectAll selects only the 6 rectangles on the new artboard and not the 5
            // on the first one.
            await PressKey(ControlsConstants.SelectAll);
            foreach (var rectangle in newArtboardRectangles)
                AssertTrue(rectangle.Selectable.IsSelected, "Should be selected");
            foreach (var rectangle in firstArtboardRectangles)
                AssertFalse(rectangle.Selectable.IsSelected, "Should not be selected");
            
            // A second SelectAll moves up a level: both artboards become selected, and all 11
            // rectangles are deselected.
            await PressKey(ControlsConstants.SelectAll);
            AssertTrue(newArtboard.Selectable.IsSelected, "Should be selected");
            AssertTrue(firstArtboard.Selectable.IsSelected, "Should be selected");
            foreach (var rectangle in firstArtboardRectangles)
                AssertFalse(rectangle.Selectable.IsSelected, "Should not be selected");
            foreach (var rectangle in newArtboardRectangles)
                AssertFalse(rectangle.Selectable.IsSelected, "Should not be selected");
        }
        
        [TestMethod]
        public async Task SelectGroupWithChildren()
        {
            var rectangles = await Create2RectanglesGroup();
            var group = rectangles[0].Parent;
            
            await group.SimulateAreaClick();
            
            AssertTrue(group.Selectable.IsSelected, "Should be selected");
        }
        
        [TestMethod]
        public async Task SelectOnTheSameLevel()
        {
            var rectangles = await Create2RectanglesGroup();
            
            await rectangles[1].SimulateAreaDoubleClick();
            
            AssertTrue(rectangles[1].Selectable.IsSelected, "Should be selected");
            
            await rectangles[0].SimulateAreaClick();
            AssertTrue(rectangles[0].Selectable.IsSelected, "Should be selected");
        }
        
        /// <summary>
        /// Makes two rectangles, moves the second 100 units along x, selects both and groups them,
        /// then clears the selection. Callers reach the group through rectangles[0].Parent.
        /// </summary>
        private async Task<List<Rectangle>> Create2RectanglesGroup() {
            List<Rectangle> rectangles = await CreateRectangles(2);
            
            await rectangles[1].SimulateDrag(100, 0);
            await MultiselectItems(rectangles.ToArray());
            await GroupSelectedByKeypress();

            await ClearSelection();
            return rectangles;
        }
        
        [TestMethod]
        public async Task SelectDeepChild()
        {
            var rectangles = await Create2RectanglesGroup();
            
            // Holding the first of the SelectChildItemKeys lets a single click select a rectangle
            // inside the group without a double-click.
            using (new TestsKeyPress(ControlsConstants.SelectChildItemKeys.First())) {
                await rectangles[0].SimulateAreaClick();
            }
            AssertTrue(rectangles[0].Selectable.IsSelected, "Should be selected");

            await rectangles[1].SimulateAreaDoubleClick();
            AssertTrue(rectangles[1].Selectable.IsSelected, "Should be selected");
        }
        
        [TestMethod]
        public async Task SelectParentWithEsc()
        {
            var rectangles = await Create2RectanglesGroup();
            var group = rectangles[0].Parent;

            await rectangles[0].SimulateAreaDoubleClick(); 
            AssertFalse(group.Selectable.IsSelected, "Group should not be selected");

            await PressKey(KeyCode.Escape);
            AssertTrue(group.Selectable.IsSelected, "Should be selected");
            
            await PressKey(KeyCode.Escape);
            AssertTrue(SelectedArtboard.Selectable.IsSelected, "Artobard should be selected");
            AssertFalse(group.Selectable.IsSelected, "Group should not be selected");
        }
        
        [TestMethod]
        public async Task DeselectWithMouse()
        {
            // Three rectangles are selected together. An area click on the artboard must then
            // deselect all of them.
            var rectangles = await CreateRectanglesCircle(3, 80);
            
            await MultiselectItems(rectangles.ToArray());
            
            await SelectedArtboard.SimulateAreaClick();

            foreach (var rectangle in rectangles)
                AssertFalse(rectangle.Selectable.IsSelected, "Should not be selected");
        }
        
        [TestMethod]
        public async Task SelectFromContextMenu()
        {
            // Ten rectangles are selected and grouped, and the loop confirms each one's Parent is
            // the new group.
            var rectangles = await CreateRectangles(10);
            var targetRectangle = rectangles[5];
            await ClearSelection();
            
            await MultiselectItems(rectangles.ToArray());
            
            foreach (var rectangle in rectangles)
                AssertTrue(rectangle.Selectable.IsSelected, "Should be selected");
            
            var group = await GroupSelectedByKeypress();
            
            foreach (var rectangle in rectangles) 
                AssertEquals(rectangle.Parent, group, "Should be child of the group");
            
            await ClearSelection();
            // The context menu is opened on rectangles[0] but picks rectangles[5] by its ItemName.
            await ClickContextMenu(rectangles[0],
                Messages.ContextMenu.PickItem,
                targetRectangle.ItemName
            );
            
            // Exactly one rectangle may be selected, the picked one. This holds even though it
            // sits inside a group and the menu was opened on a different child.
            foreach (var rectangle in rectangles) 
                AssertEquals(rectangle.Selectable.IsSelected, rectangle == targetRectangle,
                    $"{rectangle.ItemName} selection should be {rectangle == targetRectangle}");
        }
    }
}
