/*
 * Tests grouping and ungrouping rectangles through hotkey helpers, raw key presses and the context
 * menu. Each test creates rectangles, selects them, groups or ungroups, and then checks each
 * rectangle's Parent, its Index among siblings, or its global rotation. Several tests also run
 * FullUndoRedo or Undo and check that the resulting hierarchy still holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.UnityTestTools.Mokus;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class GroupingTest: BrabedexTest
    {
        [TestMethod]
        public async Task UngroupRotation()
        {
            Rectangle rectangle = await this.CreateRectangleWithAltClick();
            // Grouping a single freshly created rectangle, so the group holds only that rectangle.
            await this.PressKey(ControlsConstants.Group);
            // The new group is found on the artboard by the name "Group".
            Rectangle group = this.SelectedArtboard.GetByName("Group") as Rectangle;
            group.Rotation = 30;
            // The wait lets the group's rotation reach the child before its global rotation is
            // recorded.
            await TestBehaviour.Wait();
            float initialRotation = rectangle.GlobalRotation();
            await this.PressKey(ControlsConstants.Unroup);
            // The rotation the rectangle inherited from the group must be kept after it leaves the
            // group.
            AssertFuzzyEquals(rectangle.GlobalRotation(), initialRotation, "Rotation should stay");
        }
        
        [TestMethod]
        public async Task TestGroup()
        {
            Rectangle rectangle = await this.CreateRectangleWithAltClick();
            var rectangle2 = await this.CreateRectangleWithAltClick();
            await rectangle2.SimulateDrag(new Vector2(100, 0));
            // Holding Shift while clicking the first rectangle adds it to the current selection,
            // so both rectangles end up grouped.
            using (TestsKeyPress keyPress = new TestsKeyPress(KeyCode.LeftShift))
            {
                await rectangle.SimulateAreaClick();
            }
            
            // Ctrl+G is held for half a second and released when the using block disposes the key
            // press.
            using (TestsKeyPress keyPress = new TestsKeyPress(KeyCode.LeftControl, KeyCode.G))
            {
                await TestBehaviour.Wait(0.5f);
            }
            
            // The group is taken to be the first child node of the selected container's artboard.
            var group = Workspace.SelectedContainer.Artboard.Node.Children.First().Item as Rectangle;
            AssertEquals(rectangle.Parent, group, "Rectangle should belong to group");
            AssertEquals(rectangle2.Parent, group, "Rectangle1 should belong to group");
        }
        
        [TestMethod]
        public async Task TestGroupWithContextMenu()
        {
            // Three rectangles are created and multi-selected before grouping through the context
            // menu of the first one.
            var rectangles = await CreateRectanglesCircle(3);
            await MultiselectItems(rectangles);
            await this.ClickContextMenu(rectangles[0], Messages.ContextMenu.Group);
            var group = rectangles[0].Parent;
            // If grouping failed, the rectangles' parent would still be the artboard, so this
            // checks that a separate group exists.
            AssertNotEquals(group, this.SelectedArtboard, "Group should be created");
            foreach (var rectangle in rectangles)
            {
                AssertEquals(rectangle.Parent, group, "Rectangles should be in group");
            }
        }
        
        [TestMethod]
        public async Task TestUnroupWithHotkey()
        {
            var rectangles = await CreateRectanglesCircle(3);
            await MultiselectItems(rectangles);
            await this.GroupSelectedByKeypress();
            await TestBehaviour.Wait();
            await this.UngroupWithHotkey();
            foreach (var rectangle in rectangles)
            {
                AssertEquals(rectangle.Parent, this.SelectedArtboard, "Rectangle should be child of artboard");
            }
            // After a full undo/redo pass, the ungrouped state must come back with every rectangle
            // directly under the artboard.
            await FullUndoRedo();
            foreach (var rectangle in rectangles)
            {
                AssertEquals(rectangle.Parent, this.SelectedArtboard, "Rectangle should be child of artboard");
            }
        }
        
        [TestMethod]
        public async Task TestUnroupOrder()
        {
            // Ten rectangles are created in order, and the loop at the end expects their sibling
            // indices to rise in this creation order.
            List<Rectangle> rectangles = new List<Rectangle>();
            for (int i = 0; i < 10; i++)
            {
                Rectangle rect = await this.CreateRectangleWithAltClick();
                rectangles.Add(rect);
            }
            // Selection is set directly through Workspace.Selection rather than by clicks,
            // followed by a wait before grouping.
            Workspace.Selection.SelectItems(rectangles.Cast<ItemBase>().ToList());
            await TestBehaviour.Wait();
            await GroupSelectedByKeypress();
            AssertFalse(rectangles.First().Parent.ItemType == ItemType.Artboard, "Should not be child of artboard");
            // Ctrl+Shift+G is the raw key combination used here to ungroup.
            await this.SimulateKeysPress(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.G);
            await TestBehaviour.Wait();
            AssertEquals(rectangles.First().Parent.ItemType, ItemType.Artboard, "Should be child of artboard");
            // Each neighbouring pair is compared, 9 comparisons for 10 rectangles, so the creation
            // order must survive both grouping and ungrouping.
            for (int i = 0; i < rectangles.Count - 1; i++)
            {
                Rectangle first = rectangles[i];
                Rectangle second = rectangles[i+1];
                AssertTrue(first.Index < second.Index, "Rectangles should be ordered");
            }
        }

        [TestMethod]
        public async Task TestAddAfterUndo()
        {
            Rectangle firstRectangle = await this.CreateRectangleWithAltClick();
            await GroupSelectedByKeypress();
            // Undo reverts the grouping before the second rectangle is created.
            await Undo();
            Rectangle secondRectangle = await this.CreateRectangleWithAltClick();
            // The new rectangle must land at index 1 and above the first rectangle.
            AssertEquals(secondRectangle.Index, 1, "Should be second element");
            AssertTrue(secondRectangle.Index > firstRectangle.Index, "Should be on top of first rectangle");
        }
    }
}
