/*
 * UI-level tests that create rectangles, text items, artboards and symbol instances through
 * clicks, alt-clicks, hotkeys, the right-click context menu and alt-drags. Each test then checks
 * the new item's parent, stacking Index, selection or the artboard count. Most tests finish with
 * FullUndoRedo and repeat the same assertions, so every creation path has to survive a round trip
 * through the undo history with the same parent and order. CreateRectangleInGroup and
 * CreateObjectWithContextMenu are shared setup steps. The first leaves a rectangle selected inside
 * a group so later creation can be checked against it. The second drives the context menu and
 * checks where the created item lands.
 */
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Testing;
using Assets.Telriren.UnityUtils;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.UnityTestTools.Mokus;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Brabedex.Testing {
    public class ObjectsCreationTest : BrabedexTest {
        [TestMethod]
        public async Task NewFileEmptyTest() {
            // A rectangle is created first, so the zero-children check shows that NewFile really
            // clears existing content and does not pass on a preview that was already empty.
            await CreateRectangleDefault();
            await NewFile();
            AssertEquals(ArtboardPreview.ChildrenCount, 0, "Must be clear");
        }

        [TestMethod]
        public async Task CreateRectangleWithClick() {
            Rectangle rectangle = await CreateRectangleDefault();
            ItemBase previewRect = GetPreviewItem(rectangle);
            AssertNotNull(rectangle, "Rectangle should be created");
            AssertNotNull(previewRect, "Preview rectangle should exist");
            // A single Undo must remove the whole creation, leaving the artboard node with zero
            // children, so creating a rectangle has to count as one undo step.
            await Undo();
            AssertEquals(SelectedArtboard.Node.Children.Count,
                0,
                "Artboard should not have children");

            await FullRedo();
            // The item is compared with == against the instance returned before the undo, so redo
            // is expected to bring back that same rectangle object.
            AssertTrue(
                SelectedArtboard.Any(i => i == rectangle),
                "Artboard should contain rectangle");
            // The preview is looked up again instead of reusing the earlier reference, so this
            // checks that redo restores a preview counterpart for the rectangle.
            previewRect = GetPreviewItem(rectangle);
            AssertNotNull(previewRect, "Preview rectangle should exist");
        }

        [TestMethod]
        public async Task CreateRectangleWithAltClickTest() {
            Rectangle rectangle = await CreateRectangleWithAltClick();
            AssertNotNull(rectangle, "Rectangle should be created");
            await Undo();
            AssertEquals(SelectedArtboard.Node.Children.Count,
                0,
                "Artboard should not have children");
            await FullRedo();
            AssertTrue(
                SelectedArtboard.Any(i => i == rectangle),
                "Artboard should contain rectangle");
        }

        [TestMethod]
        public async Task CreateNestedRectangle() {
            Rectangle rectangle = await CreateRectangleInGroup();
            // The rectangle tool is armed through its button, then the artboard is clicked with a
            // (100, 0) offset. The new rectangle must share the grouped rectangle's parent and get
            // a higher Index, meaning it is stacked above it.
            await RectangleButton.SimulateAreaClick();
            await new TestClicker { Offset = new Vector2(100, 0) }
                .SimulateClick(SelectedArtboard);
            // The new rectangle is taken from the current selection, so this relies on creation
            // selecting the item it makes.
            ItemBase 
                newRect = Workspace.Selection.SelectedItems.First().Item;
            AssertEquals(rectangle.Parent, newRect.Parent, "Parent should be the same");
            AssertTrue(newRect.Index > rectangle.Index, "New rectangle should be on top");
            // The same assertions are repeated after the undo-redo round trip to show that parent
            // and order are restored, not only set at creation.
            await FullUndoRedo();
            AssertEquals(rectangle.Parent, newRect.Parent, "Parent should be the same");
            AssertTrue(newRect.Index > rectangle.Index, "New rectangle should be on top");
        }

        /// <summary>
        /// Creates a rectangle, groups it with the grouping hotkey, then Ctrl-clicks the rectangle
        /// so that the rectangle itself is selected inside the group. It returns the rectangle for
        /// the nested-creation tests.
        /// </summary>
        private async Task<Rectangle> CreateRectangleInGroup() {
            var rectangle = await CreateRectangleWithAltClick();
            await GroupSelectedByKeypress();

            // LeftControl is held only inside the using scope, so the key state does not carry
            // over into later steps.
            using (new TestsKeyPress(KeyCode.LeftControl)) {
                await rectangle.SimulateAreaClick();
            }
            AssertTrue(rectangle.Selectable.IsSelected, "Rectangle should be selected");
            return rectangle;
        }

        [TestMethod]
        public async Task CreateNestedRectangleWithAltClick() {
            Rectangle rectangle = await CreateRectangleInGroup();
            Rectangle newRect = await CreateRectangleWithAltClick();
            AssertEquals(rectangle.Parent, newRect.Parent, "Parent should be the same");
            AssertTrue(newRect.Index > rectangle.Index, "New rectangle should be on top");
            await FullUndoRedo();
            AssertEquals(rectangle.Parent, newRect.Parent, "Parent should be the same");
            AssertTrue(newRect.Index > rectangle.Index, "New rectangle should be on top");
        }
        
        [TestMethod]
        public async Task CreateRectangleWithHotkey() {
            // The hotkey only selects the tool, and a click on the artboard is still needed to
            // place the rectangle. The result is then found through the selection.
            await PressKey(ControlsConstants.CreateRectangle);
            await SelectedArtboard.SimulateAreaClick();
            var rectangle = FirstSelected as Rectangle;
            AssertNotNull(rectangle, "Rectangle should exist");
            await FullUndoRedo();
            // The selection is read again after the round trip, so this checks that a rectangle is
            // selected once redo has finished.
            rectangle = FirstSelected as Rectangle;
            AssertNotNull(rectangle, "Rectangle should exist");
        }

        [TestMethod]
        public async Task CreateNestedText() {
            Rectangle rectangle = await CreateRectangleInGroup();
            await TextButton.SimulateAreaClick();
            await new TestClicker { Offset = new Vector2(100, 0) }
                .SimulateClick(SelectedArtboard);
            TextItem text = FirstSelected as TextItem;
            AssertNotNull(text, "Text should exist");
            AssertEquals(text.Parent, rectangle.Parent, "Parent should be the same");
            AssertTrue(text.Index > rectangle.Index, "Text should be on top");
            await FullUndoRedo();
            AssertEquals(text.Parent, rectangle.Parent, "Parent should be the same");
            AssertTrue(text.Index > rectangle.Index, "Text should be on top");
        }
        [TestMethod]
        public async Task CreateTextWithHotkey() {
            await PressKey(ControlsConstants.CreateText);
            await SelectedArtboard.SimulateAreaClick();
            var text = FirstSelected as TextItem;
            AssertNotNull(text, "Text should exist");
            await FullUndoRedo();
            text = FirstSelected as TextItem;
            AssertNotNull(text, "Text should exist");
        }

        [TestMethod]
        public async Task CreateArtboardWithSelection() {
            // Starting with a rectangle selected inside a group checks that the new artboard still
            // goes under ArtboardsRoot and is not nested under the selection. The expected count
            // of 2 means the test starts with one artboard.
            await CreateRectangleInGroup();
            Artboard artboard = await CreateArtboard();
            AssertNotNull(artboard, "Artboard should exist");
            AssertEquals(Workspace.Current.ArtboardsCount, 2,  "Should be 2 artboards");
            AssertTrue(artboard.Parent is ArtboardsRoot, "Should be child of root");
            await FullUndoRedo();
            AssertEquals(Workspace.Current.ArtboardsCount, 2,  "Should be 2 artboards");
            AssertTrue(artboard.Parent is ArtboardsRoot, "Should be child of root");
        }

        [TestMethod]
        public async Task CreateArtboardWithHotkey() {
            // Unlike the rectangle and text hotkeys, no click follows here, because the count is
            // checked straight after the key press.
            await PressKey(ControlsConstants.CreateArtboard);
            AssertEquals(Workspace.Current.ArtboardsCount, 2,  "Should be 2 artboards");
            await FullUndoRedo();
            AssertEquals(Workspace.Current.ArtboardsCount, 2,  "Should be 2 artboards");
        }
        
        [TestMethod]
        public async Task CreateRectangleWithContextMenu() {
            await CreateObjectWithContextMenu<Rectangle>(Scripts.Texts.Messages.
                ContextMenu.Rectangle);
            await FullUndoRedo();
            var rectangle = FirstSelected as Rectangle;
            AssertNotNull(rectangle, "Rectangle should exist");
        }

        /// <summary>
        /// Tolerance, in artboard-local units, between the right-click position and the created
        /// item's PositionInArtboard.
        /// </summary>
        private float ContextMenuCreationOffset = 5f;

        /// <summary>
        /// Right-clicks the selected artboard and records the mouse position in the artboard's
        /// local space. It then hovers the Insert entry and clicks the entry whose Data.Name equals
        /// contextButtonText. Finally it requires the selection to be a TObject within
        /// ContextMenuCreationOffset of the recorded point.
        /// </summary>
        private async Task CreateObjectWithContextMenu<TObject>(string contextButtonText)
            where TObject : ItemBase {
            await new TestClicker { Button = MouseButton.Right }
                .SimulateClick(SelectedArtboard);
            Vector2 position = SelectedArtboard.RectTransform.GetLocalMousePosition();
            // Gives the UI time to show the context menu before IsVisible is checked.
            await TestBehaviour.Wait();
            AssertTrue(Workspace.ContextMenu.IsVisible, "Context menu should appear");
            // Entries are matched by Data.Name, and the ?. lets entries whose Data is null be
            // skipped instead of throwing.
            await Workspace.ContextMenu.Get<ContextMenuItem>(c => c.Data?.Name 
                                                                  == Scripts.Texts.Messages.ContextMenu.Insert)
                .MoveMouseToCenter();
            await Workspace.ContextMenu.Get<ContextMenuItem>(c => c.Data?.Name 
                                                                  == contextButtonText)
                .SimulateAreaClick();
            var rectangle = FirstSelected as TObject;
            AssertNotNull(rectangle, "Object should exist");
            AssertFuzzyEquals(position, rectangle.PositionInArtboard, ContextMenuCreationOffset, "Position should equal");
        }
        

        [TestMethod]
        public async Task CreateTextWithContextMenu() {
            await CreateObjectWithContextMenu<TextItem>(Scripts.Texts.Messages.ContextMenu.Text);
            await FullUndoRedo();
            var textItem = FirstSelected as TextItem;
            AssertNotNull(textItem, "Text should exist");
        }

        [TestMethod]
        public async Task CreateRectangleWithSelectedItemsOnOtherArtboard() {
            // Five rectangles go on the first artboard, then a second artboard is created and
            // becomes the selected one. Multiselecting the first artboard selects its rectangles
            // while SelectedArtboard stays the second.
            var firstArtboard = SelectedArtboard;
            await CreateRectangles(5);
            var rectangles = SelectedArtboard.Where(i => i is Rectangle).ToList();
            await CreateArtboard();
            var secondArtboard = SelectedArtboard;
            await MultiselectArtboard(firstArtboard);
            foreach (ItemBase r in rectangles) {
                AssertTrue(r.Selectable.IsSelected, "Should be selected by multiselection");
            }
            AssertEquals(SelectedArtboard, secondArtboard, "Second artboard should be selected");
            // With items selected on another artboard, alt-click creation must go to the artboard
            // that holds the selection.
            var item = await CreateRectangleWithAltClick();
            AssertEquals(item.Parent, firstArtboard, "Should be created on artboard with selected items");
            // Reselecting and multiselecting restores the same state, but default creation must
            // target SelectedArtboard. So alt-click and default creation choose different targets
            // from identical state.
            await SelectArtboard(secondArtboard);
            await MultiselectArtboard(firstArtboard);
            AssertEquals(SelectedArtboard, secondArtboard, "Second artboard should be selected");
            Rectangle secondArtboardRectangle = await CreateRectangleDefault();
            AssertEquals(secondArtboardRectangle.Parent, secondArtboard, "Should be created on selected artboard");
            await FullUndoRedo();
            AssertEquals(secondArtboardRectangle.Parent, secondArtboard, "Should be created on selected artboard");
        }

        /// <summary>
        /// Holds LeftAlt while dragging the item by (100, 100). Afterwards the selection must be a
        /// different object from the source, which is how the duplicate is detected.
        /// </summary>
        private async Task AltDragItem<TItem>(TItem item) where TItem : Item {
            using (new TestsKeyPress(KeyCode.LeftAlt)) {
                await item.SimulateDrag(new Vector2(100, 100));
            }
            var newItem = FirstSelected as TItem;
            AssertNotEquals(item, newItem, "AltDragItem:New item should be created");
        }
        [TestMethod]
        public async Task TestCreateWithAltDrag() {
            // The alt-drag check runs for a rectangle, a text item and a symbol instance. After
            // undo-redo, each original must still sit directly under the selected artboard.
            Rectangle rectangle = await this.CreateRectangleWithAltClick();
            await AltDragItem(rectangle);
            TextItem textItem = await this.CreateTextItemWithAltClick();
            await AltDragItem(textItem);
            await CreateRectangleSymbol("a", true);
            // The placed SymbolItem is found on the artboard by type, not taken from the helper's
            // result.
            var symbolItem = SelectedArtboard.Get<SymbolItem>();
            await AltDragItem(symbolItem);
            await FullUndoRedo();
            AssertEquals(symbolItem.Parent, SelectedArtboard, "Should be child of artboard");
            AssertEquals(textItem.Parent, SelectedArtboard, "Should be child of artboard");
            AssertEquals(rectangle.Parent, SelectedArtboard, "Should be child of artboard");
        }
    }
}
