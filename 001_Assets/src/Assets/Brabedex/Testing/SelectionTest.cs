/*
 * UI-level tests of selection in the workspace. Each test builds items through the BrabedexTest
 * helpers, drives them with simulated clicks, double clicks, drags and held modifier keys, and
 * then checks IsSelected flags, positions or workspace counts. Several tests rely on the base
 * class providing SelectedArtboard. A modifier key is held by a TestsKeyPress object, and its
 * using block sets how long the key stays down.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using UnityEngine;

namespace Assets.Brabedex.Testing
{
    public class SelectionTest : BrabedexTest
    {
        /// <summary>
        ///     Drag locked item should be blocked
        /// </summary>
        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task DragLockedItem()
        {
            Rectangle rectangle = await CreateRectangleDefault();
            // The position is recorded before locking, so the equality at the end shows that the
            // 100-unit drag moved nothing.
            Vector2 position = rectangle.PositionInArtboard;

            // The item is locked through the hierarchy panel's toggle, as a user would lock it.
            // The IsLocked check that follows makes sure an unchanged position comes from the lock
            // and not from a click that missed.
            await GetHierarchyButton(rectangle).LockToggle.SimulateAreaClick();
            AssertTrue(rectangle.IsLocked);

            await rectangle.SimulateDrag(100, 0);

            AssertEquals(rectangle.PositionInArtboard, position);
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task SelectRectangleWithDoubleClick()
        {
            Rectangle rectangle = await CreateRectangleDefault();
            // Selecting the artboard first means the rectangle's IsSelected flag below can only
            // have been set by the double click.
            await SelectArtboard(SelectedArtboard);
            await rectangle.SimulateAreaDoubleClick();

            AssertTrue(rectangle.Selectable.IsSelected, "Rectangle should be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestMultiselection()
        {
            Rectangle originatedRectangle = await CreateRectangleWithAltClick();
            await originatedRectangle.SimulateDrag(100, 0);

            Rectangle insideRectangle = await CreateRectangleWithAltClick();
            Rectangle outsideRectangle = await CreateRectangleWithAltClick();

            // Moving this rectangle 200 units vertically puts it outside the marquee built below,
            // which is why it must stay unselected.
            await outsideRectangle.SimulateDrag(0, 200);
            // This is a 0.1-unit margin in world space. The start is the inside rectangle's
            // transform position moved 0.1 left and 0.1 up. The end is the originated rectangle's
            // bottom-right corner moved 0.1 right and 0.1 down. The dragged box therefore reaches
            // just past both.
            Vector2 dragDelta = new Vector2(0.1f, -0.1f);
            Vector2 dragFrom = (Vector2)insideRectangle.RectTransform.position - dragDelta;

            Vector2 dragTo = originatedRectangle.RectTransform.GetWorldRect().RightBottom() + dragDelta;

            // Multiselect
            await dragFrom.SimulateDragToInWorldCoords(dragTo);

            AssertTrue(originatedRectangle.Selectable.IsSelected, "Should be selected");
            AssertTrue(insideRectangle.Selectable.IsSelected, "Should be selected");
            AssertFalse(outsideRectangle.Selectable.IsSelected, "Should not be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestDeleteMultiselection()
        {
            Artboard artboard = await CreateArtboard();
            await CreateRectangleWithAltClick();
            await MultiselectArtboard(artboard);
            AssertTrue(artboard.Selectable.IsSelected, "Artboard should be selected");
            await PressDelete();
            // A count of 1 after the delete expects only the multiselected artboard to be removed
            // from the artboards present.
            AssertEquals(Workspace.Current.ArtboardsCount, 1, "Artboard should be deleted");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestMultipleItemsSelection()
        {
            await CreateRectangleWithAltClick();
            // Alt-click creation leaves the new rectangle as the first selected item, which is
            // read here. Duplicate then moves the selection to the copy, so the same read gives
            // the second rectangle.
            ItemBase firstRectangle = Workspace.Selection.SelectedItems.First().Item;

            Workspace.CopyPaste.Duplicate();
            ItemBase secondRectangle = Workspace.Selection.SelectedItems.First().Item;
            // This guards that Duplicate really changed the selection. If it had not, both
            // variables would refer to one item and the shift-click result would prove nothing.
            AssertNotEquals(firstRectangle, secondRectangle, "Rectangels must differ");

            Vector2 dragTo = new Vector2(100, -100);
            // Moving the copy by (100, -100) separates it from the original, so the click below
            // lands on the first rectangle only.
            await secondRectangle.SimulateDrag(dragTo);

            // Shift is held only inside the using block, which makes the click add the first
            // rectangle to the selection instead of replacing the copy.
            using (new TestsKeyPress(KeyCode.LeftShift))
            {
                await firstRectangle.SimulateAreaClick();
            }

            AssertTrue(firstRectangle.Selectable.IsSelected, "First rectangle should be selected");
            AssertTrue(secondRectangle.Selectable.IsSelected, "Second rectangle should be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestDifferentItems()
        {
            Rectangle rectangle = await CreateRectangleWithAltClick();
            TextItem text = await CreateTextItemWithAltClick();
            SymbolItem symbol = await CreateRectangleSymbol("a");

            // A single multiselect over the artboard must pick up all three item kinds: a
            // rectangle, a text item and a symbol.
            await MultiselectSelectedArtboardContent();
            AssertTrue(rectangle.Selectable.IsSelected, "Rectangle should be selected");
            AssertTrue(text.Selectable.IsSelected, "Text should be selected");
            AssertTrue(symbol.Selectable.IsSelected, "Symbol should be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestGroupDoubleclick()
        {
            Rectangle rectangle = await CreateRectangleWithAltClick();
            Rectangle group = await GroupSelectedByKeypress();

            // The double click targets the grouped child, so selection must go to the child and
            // not to the group that contains it.
            await rectangle.SimulateAreaDoubleClick();
            AssertTrue(rectangle.Selectable.IsSelected, "Rectangle should be selected");
            AssertFalse(group.Selectable.IsSelected, "Group should not be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestTextInGroupDoubleclick()
        {
            TextItem text = await CreateTextItemWithAltClick();
            Rectangle group = await GroupSelectedByKeypress();

            await text.SimulateAreaDoubleClick();
            AssertTrue(text.Selectable.IsSelected, "Text should be selected");
            AssertFalse(group.Selectable.IsSelected, "Group should not be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestTextOutsideGroupDoubleclick()
        {
            await ClosePreview(); // Previews will lock the double click shortcut

            TextItem text = await CreateTextItemWithAltClick();
            Rectangle group = await GroupSelectedByKeypress();

            // The first double click selects the text inside its group, so the 300-unit drag moves
            // the text alone. After the selection is cleared, the moved text must still be
            // reachable by double click without selecting the group.
            await text.SimulateAreaDoubleClick();
            await text.SimulateDrag(300, 0);

            await ClearSelection();
            await text.SimulateAreaDoubleClick();

            AssertTrue(text.Selectable.IsSelected, "Text should be selected");
            AssertFalse(group.Selectable.IsSelected, "Group should not be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestDeepSelection()
        {
            (_, Rectangle innerRectangle) = await CreateNestedRectangles();

            // The selection is cleared directly through the selection API and then checked, so the
            // control-click is what selects the inner rectangle.
            Workspace.Selection.ClearSelection();
            AssertFalse(innerRectangle.Selectable.IsSelected, "Should not be selected");
      
            // With Control held, a single click must select the nested inner rectangle directly,
            // where TestDoubleClickSelection uses a double click.
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await innerRectangle.SimulateAreaClick();
            }

            AssertTrue(innerRectangle.Selectable.IsSelected, "Should become selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestDoubleClickSymbol()
        {
            await CreateRectangleSymbol("a");
            // The symbol is read back as the artboard's child at index 0, because the result of
            // CreateRectangleSymbol is not kept.
            ItemBase symbol = SelectedArtboard.GetChild(0);

            //move symbol
            await symbol.SimulateDrag(100, 0);
            Rectangle rectangle = await CreateRectangleWithAltClick();
            await MakeParent(symbol, rectangle);
            AssertEquals(symbol.Parent, rectangle, "Parent should be set");

            // A click on the new parent is followed by two separate single clicks on the symbol.
            // After them, the nested symbol must be selected.
            await rectangle.SimulateAreaClick();
            await symbol.SimulateAreaClick();
            await symbol.SimulateAreaClick();
            AssertTrue(symbol.Selectable.IsSelected, "Symbol item should be selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestPasteText()
        {
            await CreateTextItemWithAltClick();
            Workspace.CopyPaste.Copy();
            await CreateArtboard();
            Workspace.CopyPaste.Paste();
            // The cast throws InvalidCastException if the first selected element is not an
            // ItemEditContainer, which fails the test before the visibility check.
            ItemEditContainer item = (ItemEditContainer) Workspace.Selection.SelectedItems.First();
            AssertTrue(item.FocusView.IsTransformVisible, "Should be visible");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestDoubleClickSelection()
        {
            (_, Rectangle innerRectangle) = await CreateNestedRectangles();

            Workspace.Selection.ClearSelection();
            AssertFalse(innerRectangle.Selectable.IsSelected, "Should not be selected");

            // The setup matches TestDeepSelection, but here a plain double click with no modifier
            // must reach the inner rectangle.
            await innerRectangle.SimulateAreaDoubleClick();

            AssertTrue(innerRectangle.Selectable.IsSelected, "Should become selected");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        [OldArtboardSize]
        public async Task TestDeleteWithTransition()
        {
            await MoveWorkspace(-200, 0);
            Artboard first = SelectedArtboard;
            Artboard second = await CreateArtboard();
            await ClosePreview();
            // The transition goes from the second artboard to the first and is stored in the
            // second artboard's Actions, as the count check right after confirms.
            await CreateTransition(second, first, ActionType.Click);

            AssertEquals(second.Actions.Count, 1, "Transition should be created");

            await SelectAll();
            await PressDelete();

            // After everything selected is deleted, one root element must remain and it must hold
            // no actions, so no transition survives the delete.
            AssertEquals(Workspace.Current.Root.Count, 1, "Should be one artboard");
            AssertEquals(Workspace.Current.Root.First().Actions.Count, 0, "Should not be any transition");
        }

        [Assets.UnityTestTools.Mokus.TestMethod]
        public async Task TestDragOfBackgroundItem()
        {
            Rectangle background = await CreateRectangleWithAltClick();
            Vector2 initialPosition = background.LocalPosition;
            Rectangle rect = await CreateRectangleWithAltClick();
            // The later rectangle is enlarged to 300 by 300 and shifted by (-100, 100), so it can
            // lie over the background rectangle.
            await ResizeItem(rect, new Vector2(300, 300));
            await rect.SimulateDrag(new Vector2(-100, 100));
            // The background is selected in code rather than by clicking, and a wait follows
            // before dragging. The 100-unit drag in x must then move the selected background even
            // though a larger item was created after it.
            Workspace.Select(background);

            await TestBehaviour.Wait();
            await background.SimulateDrag(100, 0);

            AssertNotFuzzyEquals(background.LocalPosition.x, initialPosition.x, "Rectangle should move");
        }
    }
}
