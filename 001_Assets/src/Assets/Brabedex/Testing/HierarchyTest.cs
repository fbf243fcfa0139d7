/*
 * Play-mode tests for the hierarchy panel. They drive it through simulated clicks, drags and key
 * presses on the hierarchy buttons that `GetHierarchyButton` returns for workspace items. They
 * then assert the resulting model state: hidden flags, selection, parent, sibling index and item
 * names. Each test builds its own items with helpers from `BrabedexTest` and awaits every
 * simulated input before it asserts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.UnityTestTools.Mokus;
using UnityEngine;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Brabedex.Testing
{
    public class HierarchyTest : BrabedexTest
    {
        [TestMethod]
        public async Task CreateHiddenItem()
        {
            var rectangles = await CreateNestedRectangles();
            var hierarchyViewComponent = GetHierarchyButton(rectangles.Item1);
            await hierarchyViewComponent.HiddenToggle.MoveMouseToCenter();

            await TestBehaviour.Wait();

            await hierarchyViewComponent.HiddenToggle.Toggle.SimulateAreaClick();

            AssertTrue(rectangles.Item1.IsHidden, "Should be hidden");

            await GetHierarchyButton(rectangles.Item2).SimulateAreaClick();

            AssertTrue(rectangles.Item2.Selectable.IsSelected, "Should be selected");

            var item = await CreateRectangleWithAltClick();

            AssertNotNull(item.GetFocusView().Resizer, "Should have a resizer");

            await FullUndoRedo();
            
            AssertTrue(rectangles.Item1.IsHidden, "Should be hidden");
        }

        [TestMethod]
        public async Task DragMultipleCheckOrder()
        {
            var rectangles = await CreateRectangles(5, new Vector2(50, 50));
            rectangles.RemoveAt(4);
            rectangles.RemoveAt(3);

            var artboard = SelectedArtboard.GetByName("Rectangle4");
            var button = GetHierarchyButton(artboard);
            await ClearSelection();
            var toSelect = rectangles.ToArray();
            await SelectItemsByShift(toSelect);
            var hierarchyItems = rectangles.Select(GetHierarchyButton).ToList();

            await hierarchyItems.First().SimulateDrag(button);
            
            foreach (var rectangle in rectangles)
            {
                AssertEquals(rectangle.Parent, artboard, $"Should be child of rectangle4");
            }

            for (var i = 0; i < rectangles.Count; i++)
            {
                var rectangle = rectangles[i];
                AssertEquals(rectangle.Index, i, $"Should have respective index {rectangle.Index} {i}");
            }
        }

        [TestMethod]
        public async Task FocusOnSelection()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await rectangle.SimulateDrag(200, 0);
            for (var i = 0; i < 10; i++)
            {
                await CreateRectangleWithAltClick();
            }

            for (var i = 0; i < 3; i++)
            {
                await SelectAll();

                using (new TestsKeyPress(ControlsConstants.MultiselectKeys.First()))
                {
                    Workspace.Selection.Select(rectangle.Selectable);
                }

                await PressCopyPaste();
            }

            var view = GetHierarchyButton(rectangle);

            AssertNull(view, "Button should be absent on screen");

            await SelectItem(rectangle);

            view = GetHierarchyButton(rectangle);

            AssertNotNull(view, "Button should be present on screen");
        }

        [TestMethod]
        public async Task DragItemsBetween()
        {
            var rectangles = await CreateRectangles(10);
            var testRectangle = await CreateRectangleWithAltClick();
            await TestDragBetween(testRectangle, rectangles[0], rectangles[1]);
            await TestDragBetween(testRectangle, rectangles[7], rectangles[8]);
            await TestDragBetween(testRectangle, rectangles[3], rectangles[4]);
            await TestDragBetween(testRectangle, rectangles[6], rectangles[7]);
            await TestDragBetween(testRectangle, rectangles[2], rectangles[3]);
        }

        /// <summary>
        /// The drop target is the midpoint of the two buttons' local positions. For example, y
        /// values of -30 and -60 give -45. Min and Max make the check independent of which item has
        /// the lower index once the drag has shifted indices.
        /// </summary>
        private async Task TestDragBetween(ItemBase dragItem, ItemBase between1, ItemBase between2)
        {
            var hierarchyItem = GetHierarchyButton(dragItem);
            var hierarchyA = GetHierarchyButton(between1);
            var hierarchyB = GetHierarchyButton(between2);
            var pos = (hierarchyA.transform.localPosition + hierarchyB.transform.localPosition) / 2;
            await hierarchyItem.SimulateDragTo(pos);
            var item1 = MathExtensions.Min(between1.Index, between2.Index);
            var item2 = MathExtensions.Max(between1.Index, between2.Index);
            AssertTrue(MathExtensions.IsBetween(dragItem.Index, item1, item2), "Index should be between items");
        }

        [TestMethod]
        public async Task TestDragItemToArtboard()
        {
            await CreateArtboards(5);
            await CreateRectangleWithAltClick();
            var rectangle = Workspace.Selection.SelectedItems.First().Item;
            await DragToArtboard(rectangle, "Artboard");
            await DragToArtboard(rectangle, "Artboard2");
            await DragToArtboard(rectangle, "Artboard3");
            await DragToArtboard(rectangle, "Artboard5");
        }

        /// <summary>
        /// The rectangle's hierarchy button is dropped on the artboard's button, which must make
        /// the artboard its direct parent.
        /// </summary>
        private async Task DragToArtboard(ItemBase rectangle, string artboardName)
        {
            var hierarchyRectangle = GetHierarchyButton(rectangle);
            var artboard = GetArtboard(artboardName);
            var hierarchyArtboard = GetHierarchyButton(artboard);
            await hierarchyRectangle.SimulateDrag(hierarchyArtboard);
            AssertTrue(rectangle.Parent == artboard, "Rectangle shouldBelong to " + artboard.ItemName);
        }

        [TestMethod]
        public async Task TestDragMultipleItems()
        {
            await CreateRectangles(5);

            var rectangle = GetOnSelectedArtboard("Rectangle");
            var rectangle1 = GetOnSelectedArtboard("Rectangle1");
            var rectangle2 = GetOnSelectedArtboard("Rectangle2");
            var rectangle3 = GetOnSelectedArtboard("Rectangle3");
            var rectangle4 = GetOnSelectedArtboard("Rectangle4");

            // A plain click on Rectangle and Control-clicks on three others select four items.
            // Dragging one of them onto Rectangle1 must reparent all four.
            await SimulateHierarchyClick(rectangle);

            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await SimulateHierarchyClick(rectangle2);
                await SimulateHierarchyClick(rectangle3);
                await SimulateHierarchyClick(rectangle4);
            }

            var hierarchy1 = GetHierarchyButton(rectangle1);
            await GetHierarchyButton(rectangle).SimulateDrag(hierarchy1);

            AssertTrue(rectangle.Parent == rectangle1, "Rectangle should change parent");
            AssertTrue(rectangle2.Parent == rectangle1, "Rectangle should change parent");
            AssertTrue(rectangle3.Parent == rectangle1, "Rectangle should change parent");
            AssertTrue(rectangle4.Parent == rectangle1, "Rectangle should change parent");
        }

        [TestMethod]
        public async Task TestNames()
        {
            var rectangle = await CreateRectangleWithAltClick();
            var rectangle1 = await CreateRectangleWithAltClick();
            AssertEquals(rectangle1.ItemName, "Rectangle1", "Name should equal Rectangle1");
            var rectangle99 = await CreateRectangleWithAltClick();
            rectangle99.Rename("Rectangle99");
            
            var rectangle100 = await CreateRectangleWithAltClick();
            AssertEquals(rectangle100.ItemName, "Rectangle100", "Name should equal Rectangle100");

            var newItems = await Duplicate();
            var rectangle101 = newItems.First();
            AssertEquals(rectangle101.ItemName, "Rectangle101", "Name should equal Rectangle101");

            rectangle.Rename("Rectangle99");

            AssertEquals(rectangle99.ItemName, "Rectangle102", "Name should equal Rectangle102");

            await CreateArtboard();
            var recOnArtboard = await CreateRectangleWithAltClick();
            recOnArtboard.Rename("Rectangle101");

            await DragToArtboard(rectangle101, "Artboard1");

            AssertEquals(rectangle101.ItemName, "Rectangle102", "Name should equal Rectangle102");
        }
    }
}
