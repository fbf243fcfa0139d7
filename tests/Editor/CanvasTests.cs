/*
 * Drives the editor's canvas the way a user would, with clicks, drags and key presses at screen
 * points of items, handles and artboard names. After each action it asserts on selection,
 * position, size, rotation, anchor, parent artboard and undo. Every test starts from the new
 * document that the base class opens, and AddRectangle leaves the new rectangle selected. Two
 * private helpers build the common setups: two selected rectangles, and a symbol instance.
 */
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.Transformations;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.ArtboardParts;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Editor
{
    public class CanvasTests : CanvasHost
    {
        [Fact]
        public void ClickSelectsAnItemAndDragMovesIt()
        {
            var rectangle = AddRectangle();
            // A point 200 to the left of the artboard lands on the background and clears the
            // selection that AddRectangle left.
            Click(At(Workspace.SelectedArtboard) - new Vector2(200, 0));
            Assert.False(rectangle.Selectable.IsSelected);

            Click(At(rectangle));
            Assert.True(rectangle.Selectable.IsSelected);
            var start = rectangle.PositionInArtboard;
            Drag(At(rectangle), new Vector2(30, -20));

            // The drag's screen offset carries over one to one into the position in the artboard.
            Assert.Equal(start + new Vector2(30, -20), rectangle.PositionInArtboard);
        }

        [Fact]
        public void AClickWhereADragStartedSelectsTheItemThereAsASingleClick()
        {
            // Both rectangles are made at the same spot; dragging the upper one 100 down leaves
            // the other under the drag's start point.
            var below = AddRectangle();
            var moved = AddRectangle();
            var start = At(moved);
            Drag(start, new Vector2(0, -100));

            // Soon after the drag, as quick as a double click, but the pointer went away in between.
            Click(start);

            // The click goes to the item now under the pointer and does not pair with the drag
            // into a double click.
            Assert.True(below.Selectable.IsSelected && !moved.Selectable.IsSelected);
        }

        [Fact]
        public void APressOnAnItemOfAnotherArtboardMakesThatArtboardTheSelectedOne()
        {
            var first = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();
            ClickTopPanel("ArtboardButton");
            // The top panel's ArtboardButton makes a new artboard and selects it.
            Assert.False(first == Workspace.SelectedArtboard);

            Click(At(rectangle));

            Assert.True(first == Workspace.SelectedArtboard);
            // The preview follows the selected artboard.
            Assert.Equal(first.ItemName, Workspace.Preview.Artboard.ItemName);
        }

        [Fact]
        public void ARectangleDraggedOntoAnotherArtboardMovesIntoIt()
        {
            var rectangle = AddRectangle();
            ClickTopPanel("ArtboardButton");
            var second = Workspace.SelectedArtboard;

            // The pointer rests over the other artboard before it lets go, and the rectangle lies under it.
            var dragger = new TestDragger(At(rectangle), At(second) - At(rectangle));
            // The pointer comes over the rectangle first, so the drag starts on it.
            MoveOver(At(rectangle));
            Run(dragger.StartDrag());
            Run(dragger.DoDrag());
            // Two frames pass with the pointer held over the second artboard before the drag ends.
            Step(2);
            Run(dragger.EndDrag());

            Assert.True(second == rectangle.ParentArtboard);
        }

        [Fact]
        public void TwoSelectedRectanglesAreDraggedTogether()
        {
            // Both are selected, so dragging one of them carries the other along.
            var (first, second) = SelectTwoRectangles();
            var starts = new[] { first.PositionInArtboard, second.PositionInArtboard };
            var offset = new Vector2(20, -30);

            Drag(At(second), offset);

            Assert.Equal(new[] { starts[0] + offset, starts[1] + offset }, new[] { first.PositionInArtboard, second.PositionInArtboard });
        }

        [Fact]
        public void MenuOfTwoSelectedRectanglesGroupsBoth()
        {
            var (first, second) = SelectTwoRectangles();

            Click(At(second), MouseButton.Right);
            ClickMenu(Messages.ContextMenu.Group);

            // The group takes the place of both rectangles, leaving it as the artboard's single
            // child.
            var group = Workspace.SelectedArtboard.EnumerateChildren().Single();
            Assert.True(first.Parent == group && second.Parent == group);
        }

        [Fact]
        public void AFrameDraggedAroundAnArtboardSelectsItAndItsItems()
        {
            var artboard = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();

            // From the background left of the artboard's name to beyond its bottom right corner.
            Drag(At(artboard) + new Vector2(-110, 160), new Vector2(220, -320));

            Assert.True(rectangle.Selectable.IsSelected && artboard.Selectable.IsSelected);
        }

        [Fact]
        public void AnItemSelectedWithItsArtboardIsDraggedOntoAnotherArtboard()
        {
            var first = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();
            ClickTopPanel("ArtboardButton");
            var second = Workspace.SelectedArtboard;
            // The frame selects the first artboard together with its rectangle before the
            // rectangle is dragged.
            Drag(At(first) + new Vector2(-110, 160), new Vector2(220, -320));

            Drag(At(rectangle), At(second) - At(rectangle));

            Assert.True(second == rectangle.ParentArtboard);
        }

        [Fact]
        public void HandleOfASelectedItemResizesItWithTheResizeCursor()
        {
            var rectangle = AddRectangle();
            var start = rectangle.PositionInArtboard;
            // A frame passes before the sizing handles are looked up for the new selection.
            Step();
            // The handle is picked by its Direction vector of (1, -1).
            var dragger = new TestDragger(Workspace.SizingElements.Get<SizingRect>(p => p.Direction == new Vector2(1, -1)), new Vector2(40, -30));
            Run(dragger.StartDrag());
            Run(dragger.DoDrag());
            Assert.Equal("ResizeHandleIconDiagLeftWhite", Cursor.CurrentTexture?.name);
            Run(dragger.EndDrag());

            // The 100 by 100 rectangle grows by the drag's 40 and 30 to 140 by 130, while its
            // position in the artboard stays where it was.
            Assert.Equal(new Vector2(140, 130), rectangle.RectTransform.rect.size);
            Assert.Equal(start, rectangle.PositionInArtboard);
        }

        [Fact]
        public void SideHandleDraggedPastTheOppositeSideFlipsTheItem()
        {
            var rectangle = AddRectangle();
            var left = rectangle.RectTransform.GetWorldCorner().x;
            Step();
            // The right side of a 100 wide item is dragged 150 to the left: 100 - 150 = -50.
            Drag(At(Workspace.SizingElements.Get<SizingRect>(p => p.Direction == Vector2.right)), new Vector2(-150, 0));

            // The right side now lies 50 left of where the left one stays.
            Assert.Equal(-50, rectangle.Width);
            Assert.Equal(left - 50, rectangle.RectTransform.GetWorldCorner(RectCorner.TopRight).x);
            Assert.Equal(left, rectangle.RectTransform.GetWorldCorner().x);
        }

        [Fact]
        public void CornerHandleOfAGroupResizesItAndItsItemsStay()
        {
            var rectangle = AddRectangle();
            var place = rectangle.RectTransform.position;
            // Control+G groups the selected rectangle, and the new group becomes the only selected
            // item.
            Press(KeyCode.LeftControl, KeyCode.G);
            var group = (Rectangle)Workspace.Selection.SelectedItems.Single().Item;
            // The handle with Direction (-1, 1) is dragged by (-40, 30), taking the group from 100
            // by 100 to 140 by 130, while the rectangle keeps its world position.
            Drag(At(Workspace.SizingElements.Get<SizingRect>(p => p.isActiveAndEnabled && p.Direction == new Vector2(-1, 1))), new Vector2(-40, 30));

            Assert.Equal(new Vector2(140, 130), group.SizeAbs);
            Assert.Equal(place, rectangle.RectTransform.position);
        }

        [Fact]
        public void CornerHandleOfASelectedArtboardResizesItAndUndoBringsItBack()
        {
            var artboard = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();
            var place = rectangle.RectTransform.position;
            // A click on the artboard's name selects the artboard itself, which brings up its own
            // sizing handles.
            Click(At(artboard.Container().FocusView.ArtboardName));
            Drag(At(artboard.Container().FocusView.Get<SizingRect>(p => p.Direction == new Vector2(-1, 1))), new Vector2(-40, 30));

            // The top left corner follows the handle, and the artboard's items with it.
            Assert.Equal("240 330", Field("WidthProperty").text + " " + Field("HeightProperty").text);
            // The corner handle is dragged by (-40, 30), which grows 200 by 300 to 240 by 330, and
            // the items move by the same offset.
            Assert.Equal(place + new Vector3(-40, 30), rectangle.RectTransform.position);
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal("200 300", Field("WidthProperty").text + " " + Field("HeightProperty").text);
            Assert.Equal(place, rectangle.RectTransform.position);
        }

        [Fact]
        public void AClickInTheSelectedArtboardLeavesItInPlace()
        {
            ClickTopPanel("ArtboardButton");
            var second = Workspace.SelectedArtboard;
            var rectangle = AddRectangle();
            var place = second.RectTransform.position;
            // The artboard is selected by its name first, so the click on the rectangle lands
            // while that artboard is selected.
            Click(At(second.Container().FocusView.ArtboardName));

            Click(At(rectangle));

            Assert.Equal(place, second.RectTransform.position);
        }

        [Fact]
        public void ArtboardDraggedByItsNameMovesAndUndoBringsItBack()
        {
            var artboard = Workspace.SelectedArtboard;
            var place = artboard.ArtboardPosition;
            // Dragging the artboard's name moves the whole artboard, and Control+Z puts it back.
            Drag(At(artboard.Container().FocusView.ArtboardName), new Vector2(100, 0));

            Assert.Equal(place + new Vector2(100, 0), artboard.ArtboardPosition);
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal(place, artboard.ArtboardPosition);
        }

        [Fact]
        public void APressElsewhereEndsTheArtboardNamesEditAndTheHotkeysWorkAgain()
        {
            var artboard = Workspace.SelectedArtboard;
            var name = artboard.Container().FocusView.ArtboardName.InputField;
            Click(At(name));
            // Text is set straight into the name field while it has focus, and the click on the
            // background afterwards commits it.
            name.text = "Home";
            Click(At(artboard) - new Vector2(200, 0));
            Assert.Equal("Home", artboard.ItemName);

            // Undo now reaches the editor rather than the field: it restores the default name, and
            // the rectangle hotkey makes the artboard's only child.
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal("Artboard", artboard.ItemName);
            Press(ControlsConstants.CreateRectangle);
            Assert.IsType<Rectangle>(artboard.EnumerateChildren().Single());
        }

        [Fact]
        public void RotateHandleOfASelectedItemRotatesIt()
        {
            var rectangle = AddRectangle();
            Step();
            // The rotate handle whose Direction is (1, 1).
            var handle = rectangle.GetComponent<ItemEditContainer>().FocusView.Get<RotaterPoint>(r => r.Direction == Vector2.one);
            // A quarter turn around the item's pivot.
            var arm = At(handle) - (Vector2)rectangle.RectTransform.position;
            // Turning the arm (x, y) to (-y, x) rotates it a quarter turn; for example, the arm
            // (50, 50) turns to (-50, 50), giving a drag of (-100, 0).
            var dragger = new TestDragger(handle, new Vector2(-arm.y, arm.x) - arm);
            Run(dragger.StartDrag());
            // The cursor shows the rotate icon for the handle's corner from the moment the drag
            // starts.
            Assert.Equal("RotateHandleIconTopRightWhite", Cursor.CurrentTexture?.name);
            Run(dragger.DoDrag());
            // The cursor turns with the handle.
            Assert.Equal("RotateHandleIconTopLeftWhite", Cursor.CurrentTexture?.name);
            Run(dragger.EndDrag());

            Assert.Equal(90, rectangle.Rotation, 1);
        }

        [Fact]
        public void RotateHandleDraggedAFullCircleTurnsTheItemBy360Degrees()
        {
            var rectangle = AddRectangle();
            Step();
            var handle = rectangle.GetComponent<ItemEditContainer>().FocusView.Get<RotaterPoint>(r => r.Direction == Vector2.one);
            var arm = At(handle) - (Vector2)rectangle.RectTransform.position;
            // No offset is given up front; the loop below moves the pointer step by step.
            var dragger = new TestDragger(handle);
            Run(dragger.StartDrag());
            // Around the item's pivot, a quarter turn at a time.
            for (var i = 0; i < 4; i++)
            {
                // Each pass turns the arm a further quarter turn and drags by the difference;
                // after four passes the pointer is back where it started.
                var next = new Vector2(-arm.y, arm.x);
                Run(dragger.DragBy(next - arm));
                arm = next;
            }
            Run(dragger.EndDrag());

            // The angle accumulates across the passes to 360 and does not wrap to 0.
            Assert.Equal(360, rectangle.Rotation, 1);
        }

        [Fact]
        public void PivotHandleDraggedWithControlMovesThePivotAndTheItemStaysAlsoAfterUndo()
        {
            var rectangle = AddRectangle();
            // The world corner from before the move; it is compared after the move and again after
            // the undo.
            var corner = rectangle.RectTransform.GetWorldCorner();
            Step();
            // At the top left corner: while Control is held, the resize handles step aside for the pivot handle;
            // Control also keeps the pivot from snapping.
            var handle = At(rectangle.GetComponent<ItemEditContainer>().FocusView.Get<AnchorDragAndDropper>());
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                Step();
                Drag(handle, new Vector2(30, -20));
            }

            // The anchor starts at (0, 1). Dragging 30 right and 20 down on a 100 by 100 item
            // gives 30/100 = 0.3 and 1 - 20/100 = 0.8.
            Assert.Equal("(0.3, 0.8)", ((Vector2)rectangle.Anchor).ToString());
            // The values are compared as their ToString text, at ToString's rounding.
            Assert.Equal(corner.ToString(), rectangle.RectTransform.GetWorldCorner().ToString());
            Press(KeyCode.LeftControl, KeyCode.Z);
            Assert.Equal("(0.0, 1.0)", ((Vector2)rectangle.Anchor).ToString());
            Assert.Equal(corner.ToString(), rectangle.RectTransform.GetWorldCorner().ToString());
        }

        [Fact]
        public void ArrowKeysMoveTheSelectedItemByTenWithShift()
        {
            var rectangle = AddRectangle();
            var start = rectangle.PositionInArtboard;
            // A bare arrow key moves the item by 1, and with Shift the move is 10, so the item
            // ends up at (1, -10) from its start.
            Press(KeyCode.RightArrow);
            Press(KeyCode.LeftShift, KeyCode.DownArrow);

            Assert.Equal(start + new Vector2(1, -10), rectangle.PositionInArtboard);
        }

        [Fact]
        public void SymbolInstanceMenuEditsTheSymbol()
        {
            // The right click opens the context menu, and its EditSymbol entry makes the symbol
            // Card the current document.
            Click(At(AddSymbolInstance()), MouseButton.Right);
            ClickMenu(Messages.ContextMenu.EditSymbol);

            Assert.Equal("Card", Workspace.Current.Name);
        }

        [Fact]
        public void DoubleClickOnASymbolInstanceEntersTheSymbol()
        {
            // A double click on the instance opens its symbol in the same way the menu does.
            Click(At(AddSymbolInstance()), clicks: 2);

            Assert.Equal("Card", Workspace.Current.Name);
        }

        [Fact]
        public void DoubleClickOnATextEditsIt()
        {
            AddRectangle();
            // The text hotkey makes a text, which becomes the single selected item.
            Press(ControlsConstants.CreateText);
            var text = (TextItem)Workspace.Selection.SelectedItems.Single().Item;

            Click(At(text), clicks: 2);

            // The double click puts that text into editing.
            Assert.Same(text, Workspace.EditingText);
        }

        [Fact]
        public void ATextLeftAfterEditingKeepsItsPlaceUnderTheItemsAboveIt()
        {
            AddRectangle();
            Press(ControlsConstants.CreateText);
            var text = (TextItem)Workspace.Selection.SelectedItems.Single().Item;
            // The second rectangle is made above the text, then moved 150 to the left, which
            // leaves the text free to be double clicked.
            var above = AddRectangle();
            Drag(At(above), new Vector2(-150, 0));

            Click(At(text), clicks: 2);
            Press(KeyCode.Escape);

            Assert.Null(Workspace.EditingText);
            // After Escape, the text's sibling index is still below that of the rectangle made
            // after it.
            Assert.True(text.transform.GetSiblingIndex() < above.transform.GetSiblingIndex());
        }

        // A rectangle moved left, a second one made beside it, both selected by Shift and a click.
        private (Rectangle, Rectangle) SelectTwoRectangles()
        {
            // The first rectangle is moved aside, so the second one, which is made and selected
            // next, does not cover it.
            var first = AddRectangle();
            Drag(At(first), new Vector2(-150, 0));
            var second = AddRectangle();
            using (new TestsKeyPress(KeyCode.LeftShift))
            {
                // With Shift held, the click adds the first rectangle to the selection, alongside
                // the second.
                Click(At(first));
            }
            return (first, second);
        }

        // A rectangle made a symbol named Card, from the top panel; its instance.
        private SymbolItem AddSymbolInstance()
        {
            AddRectangle();
            // The top panel's CreateSymbolButton opens the dialog, which is given the name Card.
            ClickTopPanel("CreateSymbolButton");
            var dialog = Object.FindObjectOfType<CreateSymbolDialog>();
            dialog.SetSymbolName("Card");
            Click(At(dialog.CreateButton));
            // The instance takes the rectangle's place as the artboard's single child.
            return (SymbolItem)Workspace.SelectedArtboard.EnumerateChildren().Single();
        }
    }
}
