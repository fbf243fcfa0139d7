/*
 * Exercises the editor's symbol features through simulated user input: creating symbols from items
 * or artboards, entering and leaving them, duplicating, converting, breaking, deleting with undo,
 * nesting, and saving and reloading. Each test either loads a named fixture with
 * LoadFromStreamingAssets or builds its scene with creation helpers. It then drives clicks, drags,
 * key presses, context menus and dialogs, and asserts on Workspace, SelectedArtboard and the
 * symbol library. Steps are awaited one after another because later lookups depend on the UI state
 * left by the earlier step. Check2Symbols and CheckItemArtboard are shared check sequences used by
 * several tests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.UnityTestTools.Mokus;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.UI.ColorPicker;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace Assets.Brabedex.Testing
{
    /// <summary>
    /// Workspace, SelectedArtboard, the Assert helpers and the action helpers are not declared
    /// here, so they come from BrabedexTest. The tests in this class only combine those helpers and
    /// check the state they leave behind.
    /// </summary>
    public class SymbolsTest : BrabedexTest
    {
        /// <summary>
        /// Name used by TestCreateSymbol and TestSaveSymbol both to create the symbol and to find
        /// it again in the library by Name.
        /// </summary>
        private const string TestSymbolName = "Test";
        /// <summary>
        /// Save target for the round-trip checks in Check2Symbols and TestSaveSymbol; each run
        /// writes over the same file before reading it back.
        /// </summary>
        private const string FileName = "Test.brabedex";

#pragma warning disable 1998
        [TestMethod]
        public async Task EnterByRightClickAndExit()
        {
            await LoadFromStreamingAssets("EnterByRightClickAndExit");
            // The fixture must hold a symbol instance named "a" on the selected artboard; the cast
            // throws if the item found is of another type.
            var symbol = (SymbolItem) SelectedArtboard.GetByName("a");
            await ClickContextMenu(symbol, Messages.ContextMenu.EditSymbol);
            AssertInSymbol(symbol.SymbolName);
            // Double-clicking at a horizontal offset from the artboard is the exit gesture checked
            // here; ExitSymbolTest uses +200 with the same expected result.
            await SelectedArtboard.SimulateDoubleClickWithOffset(-200, 0);
            AssertInRoot();
        }

        [TestMethod]
        public async Task ConvertToNewSymbol()
        {
            await LoadFromStreamingAssets("DuplicateSymbol");
            var symbol = (SymbolItem) SelectedArtboard.GetByName("a");
            // Holding the first drag-duplicate key during the drag makes a copy instead of moving
            // the item; the copy is then looked up as "a1".
            using (new TestsKeyPress(ControlsConstants.DragDuplicateKeys.First()))
                await symbol.SimulateDrag(100, 0);
            var item = SelectedArtboard.GetByName("a1");
            await ClickContextMenu(item,Messages.ContextMenu.ConvertToNewSymbol);
            // The name is set directly on the dialog instead of typed, and the Create button click
            // applies it.
            Workspace.Dialogs.CreateSymbol.SymbolName = "b";
            await Workspace.Dialogs.CreateSymbol.CreateButton.SimulateAreaClick();
            // "a1" started as another instance of "a"; after conversion it must belong to the new
            // symbol "b", which Check2Symbols verifies.
            await Check2Symbols("a1");
        }

        [TestMethod]
        public async Task DuplicateSymbol()
        {
            await LoadFromStreamingAssets("DuplicateSymbol");
            var symbol = (SymbolItem) SelectedArtboard.GetByName("a");
            // The instance added here is looked up by the new symbol's name "b" on the next lines.
            await ClickContextMenu(symbol, Messages.ContextMenu.DuplicateAsNewSymbol);
            Workspace.Dialogs.CreateSymbol.SymbolName = "b";
            await Workspace.Dialogs.CreateSymbol.CreateButton.SimulateAreaClick();
            await ((SymbolItem) SelectedArtboard.GetByName("b")).SimulateDrag(100, 0);
            await Check2Symbols("b");
        }

        /// <summary>
        /// Shared check for ConvertToNewSymbol and DuplicateSymbol: enters the instance named
        /// secondItemName, adds a rectangle inside symbol "b", saves and reloads, and then requires
        /// exactly two library symbols, each instance bound to its own entry, and the added
        /// rectangle present only in "b". secondItemName is "a1" or "b", depending on the caller.
        /// </summary>
        private async Task Check2Symbols(string secondItemName)
        {
            var symbolItem = (SymbolItem) SelectedArtboard.GetByName(secondItemName);
            await symbolItem.SimulateAreaDoubleClick();
            AssertInSymbol("b");
            // The later checks expect an item named "Rectangle1" inside b and none inside a, so
            // this change must stay local to symbol b.
            await CreateRectangleWithAltClick();
            await ClickGotoDocument();
            // The separation is checked after a save and load, so it must survive serialization; a
            // and b are fetched again after the load rather than reused from before it.
            await Save(FileName);
            await LoadFile(FileName);
            AssertEquals(Workspace.Symbols.Symbols.Count, 2, "Should be 2 symbols");
            var symbolA = Workspace.Symbols.FindByName(("a"));
            AssertNotNull(symbolA, "Symbol a should exist");
            var symbolB = Workspace.Symbols.FindByName("b");
            AssertNotNull(symbolB, "Symbol b should exist");

            var a = (SymbolItem) SelectedArtboard.GetByName("a");
            var b = (SymbolItem) SelectedArtboard.GetByName(secondItemName);
            AssertNotNull(a, "a should exist");
            // Each instance's SymbolData must equal the library entry found by its name, so "a"
            // and the second instance point at different symbols.
            AssertEquals(a.SymbolData, symbolA, "Symbol should match");
            AssertNotNull(b, "b should exist");
            AssertEquals(b.SymbolData, symbolB, "Symbol should match");

            await a.SimulateAreaDoubleClick();
            AssertInSymbol("a");
            AssertNull(SelectedArtboard.GetByName("Rectangle1"), "No rectangle1 in a");

            // a and b were fetched from the root artboard, so the document is opened again before
            // b can be double-clicked.
            await ClickGotoDocument();
            await b.SimulateAreaDoubleClick();
            AssertInSymbol("b");
            AssertNotNull(SelectedArtboard.GetByName("Rectangle1"), "Rectangle1 should be in" +
                                                                   " b");
        }


        [TestMethod]
        public async Task NonInteractableSymbol()
        {
            await LoadFromStreamingAssets("NonInteractableSymbol");
            var a1 = GetArtboard("Artboard");
            var a2 = GetArtboard("Artboard1");
            
            AssertEquals(SelectedArtboard, a1, "Should be on a first artboard");
            await Workspace.Preview.Artboard.SimulateAreaClick();
            // WaitLonger gives the transition time to finish before the selected artboard is
            // compared with Artboard1.
            await TestBehaviour.WaitLonger();
            AssertEquals(SelectedArtboard, a2, "Transition should change artboard");
        }

        [TestMethod]
        public async Task CreateSymbolFromArtboards()
        {
            // One more artboard is added, SelectAll is issued twice, and the selection is turned
            // into symbol "a" with the true flag; both artboards of Workspace.Current must then be
            // laid out without overlap.
            await CreateArtboard();
            await SelectAll();
            await SelectAll();
            
            await CreateSymbol("a", true);

            var a1 = Workspace.Current.GetArtboard(0);
            var a2 = Workspace.Current.GetArtboard(1);
            // GetWorldRect compares the two artboards in world coordinates, so the check does not
            // depend on each one's parent transform.
            AssertFalse(a1.RectTransform.GetWorldRect().Overlaps(a2.RectTransform.GetWorldRect()), "Artboards should not overlap");

        }

        [TestMethod]
        public async Task BreakSymbolInSymbol()
        {
            // The fixture nests instance "a" inside symbol "b"; breaking "b" must leave "a" as a
            // direct item on the selected artboard.
            await LoadFromStreamingAssets("SymbolInSymbol");
            var item = SelectedArtboard.GetByName("b");
            await ClickContextMenu(item, Messages.ContextMenu.BreakSymbol);
            var a = SelectedArtboard.GetByName("a");
            AssertNotNull(a, "a should be on artboard");
        }

        [TestMethod]
        public async Task BreakSymbolChangeLayer()
        {
            await LoadFromStreamingAssets("BreakSymbolChangeLayer");
            var item = SelectedArtboard.GetByName("a");
            // Breaking "a" leaves its Rectangle on the artboard; dragging that item's hierarchy
            // button onto the artboard's button must make the artboard its parent.
            await ClickContextMenu(item, Messages.ContextMenu.BreakSymbol);
            var rectangle = SelectedArtboard.GetByName("Rectangle");
            var rectangleView = GetHierarchyButton(rectangle);
            var artboardView = GetHierarchyButton(SelectedArtboard);
            await rectangleView.SimulateDrag(artboardView);
            AssertEquals(rectangle.Parent,SelectedArtboard, "Should be child of artboard");
        }

        [TestMethod]
        public async Task InternalSymbolChange()
        {
            await LoadFromStreamingAssets("InternalSymbolChange");
            // EnterSymbol opens symbol "a"; the rectangle moved inside it must reappear at the
            // same local position in the instance "b" once the editor is back in the document.
            await EnterSymbol("a");

            var rectangle = SelectedArtboard.GetByName("Rectangle");
            await rectangle.SimulateDrag(100, 0);
            var position = rectangle.LocalPosition;
            // The exit gesture comes after the position is read, so the recorded value is the one
            // set while editing inside the symbol.
            await SelectedArtboard.SimulateDoubleClickWithOffset(200, 0);
            var newRectangle = SelectedArtboard.GetByName("b").Get<Rectangle>();
            // A tolerance of 3 is allowed; a recorded 100,0 passes if the instance's rectangle is
            // between 97 and 103 on each axis.
            AssertFuzzyEquals(position, newRectangle.LocalPosition, 3, "Position should match");
        }

        [TestMethod]
        public async Task PasteSymbolWithActions()
        {
            // Transitions are switched on before the paste; the last assertion expects an
            // ArtboardTransitionView to exist.
            Workspace.TopPanel.IsTransitionsOn = true;
            // The clipboard is filled from a stored file, so the paste brings in symbol "a" with
            // its action data without any prior copy.
            ReadClipboardFromFile("SymbolWithActionClipboard");
            await PressPaste();
            await SelectedArtboard.GetByName("a").SimulateAreaDoubleClick();
            var rectangle = GetArtboard("Artboard").GetByName("Rectangle");
            // After entering "a", its Rectangle must keep exactly one action from the pasted data.
            AssertEquals(rectangle.Actions.Count, 1, "Must have an action");
            var internalTransition = Get<ArtboardTransitionView>(false);
            AssertNotNull(internalTransition, "Transtion should be visible");
        }

        [TestMethod]
        public async Task DeleteTransitionSymbol()
        {
            await LoadFromStreamingAssets("InternalTransition");

            // The fixture must start with an InternalTransitionView present; deleting instance "a"
            // must remove it, and Undo must restore it.
            var transitionView = Get<InternalTransitionView>(false);
            AssertNotNull(transitionView, "Should be visible");
            var item = SelectedArtboard.GetByName("a");
            await SelectItem(item);

            AssertTrue(item.Selectable.IsSelected, "a should be selected");
            await PressDelete();
            // A null ParentArtboard is the sign that the item has been detached from the document.
            AssertNull(item.ParentArtboard, "Item should be removed");

            transitionView = Get<InternalTransitionView>(false);
            AssertNull(transitionView, "Should not be visible");
            await Undo();
            transitionView = Get<InternalTransitionView>(false);
            AssertNotNull(transitionView, "Should be restored");
        }
        
        [TestMethod]
        public async Task CropSymbol()
        {
            await LoadFromStreamingAssets("CropSymbol");
            var item = (SymbolItem) SelectedArtboard.GetByName("a");
            // PostRender is awaited so the frame is drawn before screen pixels are read.
            await Get<BrabedexCamera>(false).PostRender();
            // The sample point is 10 units beyond the item's width, at minus half its height; for
            // Width 100 and Height 50 it is (110, -25) in item space. White there means symbol
            // content past the instance bounds is not drawn.
            var screenColor = ColorPickerPipette.GetScreenColor(item.GetScreenPosition(new Vector2(item.Width + 10, -item.Height / 2)));
            AssertEquals(screenColor, Color.white, "Symbol should be croped");
        }

        [TestMethod]
        public async Task NestedArtboardReload()
        {
            await LoadFromStreamingAssets("NestedSymbolsSelectedArtboard");
            // SaveToTempFile returns the path that LoadFile then reads, so the check runs on
            // reloaded data.
            var temp = Workspace.FileManager.SaveToTempFile();
            await LoadFile(temp);
            // InternalArtboard of "b" gives access to the nested instance "a" without entering the
            // symbol.
            var a = (SymbolItem) ((SymbolItem) SelectedArtboard.GetByName("b")).InternalArtboard
                .GetByName("a");
            // The nested instance must keep its choice of Artboard1 through the save and reload.
            AssertEquals(a.SelectedArtboardReference.ArtboardName, "Artboard1", "Artboard1 should be selected");
        }
        
        [TestMethod]
        public async Task ClickSymbolAndChild()
        {
            await LoadFromStreamingAssets("ClickSymbolAndChild");
            var artboard = GetArtboard("Artboard");
            var nextArtboard = GetArtboard("Artboard1");
            await SelectArtboard(artboard);
            var rectangle = artboard.GetByName("a");
            // GetPreviewItem maps the document item to its counterpart in the preview; the click
            // is sent to that counterpart.
            var previewA = (SymbolItem) GetPreviewItem(rectangle);
            await previewA.SimulateAreaClick();
            AssertEquals(SelectedArtboard, nextArtboard, "Should be on artboard1");
            // One click must move the document to Artboard1 and also switch the instance's own
            // loaded artboard to Artboard1.
            AssertEquals(previewA.LoadedArtboard.ItemName, "Artboard1", "Symbol should be on artboard1");
        }

        [TestMethod]
        public async Task ExitSymbolTest()
        {
            var symbol = await CreateRectangleSymbol("a",true);
            // A new artboard is added after the symbol exists; exiting the symbol must return to
            // "Artboard", which holds the instance, and not to the one created last.
            await CreateArtboard();
            await symbol.SimulateAreaDoubleClick();
            AssertInSymbol("a");
            await SelectedArtboard.SimulateDoubleClickWithOffset(200, 0);
            AssertInRoot();
            AssertEquals(SelectedArtboard.ItemName, "Artboard", "Should be in artboard");
        }

        [TestMethod]
        public async Task NestedNonRootedSymbols()
        {
            await LoadFromStreamingAssets("NestedNonRootedSymbol");
            await ShowLibrary();
            // The library list entry whose Data.Name is "a" is found, and its icon is
            // double-clicked to open the symbol from the library rather than from an instance.
            var view = Get<SymbolListViewItem>(i => i.Data.Name == "a", false);
            await view.Icon.SimulateAreaDoubleClick();
            AssertInSymbol("a");
            var item = SelectedArtboard.GetByName("b");
            await item.SimulateAreaDoubleClick();
            AssertInSymbol("b");
            // Exit from "b" uses TestClicker with ClickCount 2 and offset (-200, 0), the same
            // gesture as SimulateDoubleClickWithOffset.
            await new TestClicker
            {
                ClickCount = 2,
                Offset = new Vector2(-200, 0)
            }.SimulateClick(SelectedArtboard);
        }

        [TestMethod]
        public async Task NestedSymbols()
        {
            await LoadFromStreamingAssets("NestedSymbols");
            var item1 = (SymbolItem) SelectedArtboard.GetByName("b");
            var item2 = (SymbolItem) SelectedArtboard.GetByName("b1");
            var item3 = (SymbolItem) SelectedArtboard.GetByName("b2");

            // Each of the three instances holds a nested instance "a"; the assertions require each
            // nested "a" to show a different artboard (Artboard, Artboard1, Artboard2), so the
            // three keep separate artboard choices.
            var a0Item = (SymbolItem) item1.InternalArtboard.GetByName("a");
            var a1Item = (SymbolItem) item2.InternalArtboard.GetByName("a");
            var a2Item = (SymbolItem) item3.InternalArtboard.GetByName("a");

            AssertEquals(a0Item.LoadedArtboard.ItemName, "Artboard", "should be on artboard");
            AssertEquals(a1Item.LoadedArtboard.ItemName, "Artboard1", "should be on artboard1");
            AssertEquals(a2Item.LoadedArtboard.ItemName, "Artboard2", "should be on artboard2");
        }

        [TestMethod]
        public async Task CopyInsideItself()
        {
            var symbol = await CreateRectangleSymbol("a",true);
            // Symbol "a" is copied while its instance is selected and pasted while editing "a"
            // itself; the paste must be refused with the error dialog, which is then closed with
            // Cancel.
            await PressCopy();
            await symbol.SimulateAreaDoubleClick();
            AssertInSymbol("a");
            await PressPaste();
            AssertTrue(Workspace.Dialogs.ErrorDialog.IsVisible, "Should show error");
            await Workspace.Dialogs.ErrorDialog.CancelButton.SimulateAreaClick();
        }

        [TestMethod]
        public async Task DeleteSymbolArtboardCheckItem()
        {
            await LoadFromStreamingAssets("3ArtboardsSymbol");
            var item1 = SelectedArtboard.GetByName("a1");
            var item = (SymbolItem) SelectedArtboard.GetByName("a2");
            // The fixture symbol has three artboards, and instance "a2" shows the last one, index
            // ArtboardsCount - 1 = 2. Instance "a1" is only used to enter the symbol.
            AssertEquals(item.SelectedArtboardReference.Index, item.SymbolData.ArtboardsCount - 1, "Should be on third artboard");

            await item1.SimulateAreaDoubleClick();
            var a1 = GetArtboard("Artboard2");
            await SelectArtboard(a1);
            AssertTrue(a1.Selectable.IsSelected, "Artboard2 should be selected");
            // Deleting Artboard2 inside the symbol removes the artboard that "a2" shows, so the
            // instance must fall back to index 0.
            await PressDelete();
            await EditDocument();
            AssertEquals(item.LoadedArtboard.Index,0, "Should switch to first artboard");
            await FullUndo();
            // After FullUndo the symbol must have three artboards again, and "a2" must point at
            // index 2 again.
            AssertEquals(item.SymbolData.ArtboardsCount, 3, "Should have 3 artboards");
            AssertEquals(item.SelectedArtboardReference.Index, item.SymbolData.ArtboardsCount - 1, "Should get back to third artboard");
        }

        [TestMethod]
        public async Task DistanceBetweenArtboards()
        {
            var a1 = SelectedArtboard;
            var a2 = await CreateArtboard();
            // The x gap between the two artboards is recorded before the first one's content
            // becomes a symbol and must be the same afterwards; 700 before must stay about 700.
            var distance = a2.RectTransform.position.x - a1.RectTransform.position.x;
            await SelectArtboard(a1);
            await CreateRectangleSymbol("a", true);
            AssertFuzzyEquals(a2.RectTransform.position.x - a1.RectTransform.position.x, distance, "Should keep the same distance");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DeleteExternalArtboard()
        {
            await MoveWorkspace(-200, 0);
            var artboard = SelectedArtboard;
            var artboard1 = await CreateArtboard();
            // Transitions run both ways between the two artboards; once both become symbol "a",
            // the document artboards keep no actions.
            await CreateDefaultTransition(artboard, artboard1);
            await CreateDefaultTransition(artboard1, artboard);
            await MultiselectItems(new ItemBase[] {artboard,artboard1});
            var symbolName = "a";
            await CreateSymbol(symbolName, false);
            AssertEquals(artboard.Actions.Count, 0, "Must have 0 transition");
            AssertEquals(artboard1.Actions.Count, 0, "Artboard1 must have 0 transition");
            await SelectArtboard(artboard1);
            // Deleting Artboard1 in the document must not affect the symbol: inside it, Artboard
            // and Artboard1 must each still have one transition.
            await PressDelete();
            await artboard.GetByName(symbolName).SimulateAreaDoubleClick();
            AssertInSymbol(symbolName);
            var newArtboard = Workspace.Current.GetArtboard("Artboard");
            var artboard1New = Workspace.Current.GetArtboard("Artboard1");
            AssertEquals(newArtboard.Actions.Count, 1, "Must have 1 transition");
            AssertEquals(artboard1New.Actions.Count, 1, "Artboard 1 must have 1 transition");
        }

        [OldArtboardSize]
        [TestMethod]
        public async Task ArtboardOrder()
        {
            var artboard0 = SelectedArtboard;
            var item0 = await CreateRectangleDefault();
            await CreateArtboard();
            var artboard1 = SelectedArtboard;
            var item1 = await CreateRectangleDefault();
            // One rectangle from each of two artboards is multiselected and made into one symbol,
            // which gives one instance per artboard.
            await MultiselectItems(new ItemBase[] {item0,item1});
            await CreateSymbol("a", false);
            var symbol0 = artboard0.Get<SymbolItem>();
            var symbol1 = artboard1.Get<SymbolItem>();
            // The instance taken from the first artboard must show symbol artboard 0, and the one
            // from the second must show artboard 1.
            await CheckItemArtboard(symbol0, 0);
            await CheckItemArtboard(symbol1, 1);
        }

        /// <summary>
        /// Clears the selection and selects only this item, so the properties panel shows its
        /// settings. It then requires both SelectedArtboardReference.Index and the combo box text
        /// to match the symbol's artboard at artboardIndex.
        /// </summary>
        private async Task CheckItemArtboard(SymbolItem item, int artboardIndex)
        {
            await ClearSelection();
            await SelectItem(item);
            var propertyView = Properties.Get<SelectedArtboardPropertyView>();
            AssertEquals(item.SelectedArtboardReference.Index, artboardIndex, $"Should be on {artboardIndex} artboard");
            AssertEquals(propertyView.ArtboardComboBox.SelectedItem, item.SymbolData.GetSymbol().GetArtboard(artboardIndex).ItemName, "Property should be on same artboard");
        }

        [TestMethod]
        public async Task TestPath()
        {
            var symbolNames = new[] {"a", "b", "c"};
            await CreateRectangleDefault();
            await CreateNestedSymbols(symbolNames);
            // The names are entered in reverse, c then b then a, so c is the outer symbol on the
            // root artboard and a is the innermost.
            foreach (var s in symbolNames.Reverse())
                await SelectedArtboard.GetByName(s).SimulateAreaDoubleClick();
            
            // Each Undo steps out one level (a, then b, then c, then root), so entering a symbol
            // is recorded in the undo history.
            AssertInSymbol("a");
            await Undo();
            
            AssertInSymbol("b");
            await Undo();
            
            AssertInSymbol("c");
            await Undo();
            
            AssertInRoot();
        }

        [TestMethod]
        public async Task OpenCorrespondingArtboard()
        {
            var rootArtboard = SelectedArtboard;
            var item = await CreateRectangleWithAltClick();
            await CreateArtboard();
            var artboardItem = await CreateRectangleWithAltClick();
            // Rectangles from two artboards become one symbol; the instance on the root artboard
            // must open the symbol's first artboard, index 0.
            await MultiselectItems(new ItemBase[] {item,artboardItem});
            var symbolName = "huj";
            await CreateSymbol(symbolName, false);
            var artboard1Symbol = (SymbolItem) rootArtboard.GetByName(symbolName);
            await artboard1Symbol.SimulateAreaDoubleClick();
            AssertEquals(artboard1Symbol.LoadedArtboard.Index, 0, "Should be on first artboard");
            var symbolData = Workspace.Symbols.FindByName(symbolName);
            // After entering, Workspace.Current.Data must be the library entry of that name, and
            // its selected artboard must be index 0.
            AssertEquals(Workspace.Current.Data,symbolData, "Should enter symbol");
            AssertEquals(SelectedArtboard.Index, 0, "Should be on first artboard");
        }

        [TestMethod]
        public async Task CreateSymbolFrom2Artboards()
        {
            var artboard1 = await CreateArtboard();
            var artboard2 = await CreateArtboard();
            await MultiselectItems(new ItemBase[] {artboard1,artboard2});
            await CreateSymbol("hujna", false);
            // The initial artboard plus the two created here make three, and the count must still
            // be three after the two are turned into a symbol.
            AssertEquals(Workspace.Current.ArtboardsCount, 3, "Should be 3 artboards");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task CreateSymbolOnMultipleArtboards()
        {
            await MoveWorkspace(-200,0);
            await CreateRectangleWithAltClick();
            // Duplicate is called twice with the artboard selected, and three Rectangle items are
            // expected afterwards, one from the start and two from the copies.
            await SelectArtboard(SelectedArtboard);
            await Duplicate();
            await Duplicate();
            var rectangles = Workspace.Current.Root.Where<ItemBase>(i => i is Rectangle).ToList();
            await MultiselectItems(rectangles, 2);
            await CreateSymbol("a", false);
            var symbols = Workspace.Current.Root.Where<ItemBase>(i => i is SymbolItem).ToList();
            // Three SymbolItem instances must result, the same number as the rectangles selected.
            AssertEquals(symbols.Count, 3, "Should be 3 symbol instances");
        }

        [TestMethod]
        public async Task CopyPasteSymbol()
        {
            var symbolName = "huj";
            await CreateRectangleSymbol(symbolName, true);
            // Undoing the paste must not drop the symbol from the library; a second paste from the
            // same clipboard brings the artboard to two items.
            await PressCopyPaste();
            await Undo();
            AssertTrue(Workspace.Symbols.Contains(symbolName), "Symbol should be in library");
            await PressPaste();
            AssertTrue(Workspace.Symbols.Contains(symbolName), "Symbol should be in library");
            AssertEquals(SelectedArtboard.ChildrenCount, 2, "Should be 2 items on artboard");
        }

        [TestMethod]
        public async Task TestCreateSymbol()
        {
            await CreateRectangleWithAltClick();
            await CreateRectangleSymbol(TestSymbolName, false);
            await ClickGotoDocument();
            // After returning to the document, the library must hold a symbol named
            // TestSymbolName.
            var symbol = Workspace.Symbols.Symbols.Find(s => s.Name == TestSymbolName);
            AssertNotNull(symbol, null);
        }

        [TestMethod]
        public async Task TestDeleteItemAndSymbol()
        {
            await CreateRectangleWithAltClick();
            await CreateSymbol("a", false);
            var item = SelectedArtboard.GetChild(0);
            await SelectItem(item);
            // The instance is deleted first and the symbol second, which leaves the library and
            // the artboard empty.
            await PressDelete();
            await ShowLibrary();
            await SelectInLibrary("a");
            await PressDelete();
            AssertTrue(Workspace.Symbols.Symbols.IsEmpty(), "Library should be empty");
            AssertTrue(!SelectedArtboard.HasChildren, "Artobard should be empty");
            // The two Undo calls reverse the library deletion and the item deletion; afterwards
            // both the symbol and the item must be back.
            await Undo();
            await Undo();
            AssertFalse(Workspace.Symbols.Symbols.IsEmpty(), "Symbol should be restored");
            AssertTrue(SelectedArtboard.HasChildren, "Item should be restored");
        }

        [TestMethod]
        public async Task TestCreateSymbolInsideResizedGroup()
        {
            var size = new Vector2(200, 300);
            var rectangle1 = await CreateRectangleWithAltClick();
            await ResizeItem(rectangle1, size);
            var rectangle2 = await CreateRectangleWithAltClick();
            await ResizeItem(rectangle2, size);
            rectangle1.PositionInArtboard = Vector2.zero;
            // Both rectangles are 200 by 300; rectangle2 is placed one width left of rectangle1,
            // at (-200, 0).
            rectangle2.PositionInArtboard = new Vector2(-size.x, 0);
            await SelectAll();
            var group = await GroupSelectedByKeypress();
            // After the group is resized with Vector2.left and (150, 0), rectangle2's position on
            // the artboard is recorded.
            await ResizeItem(group, Vector2.left, new Vector2(150,0));
            var position = rectangle2.PositionInArtboard;
            // SelectDeepItem picks rectangle2 inside the group, and the symbol made from it must
            // keep the recorded artboard position.
            await SelectDeepItem(rectangle2);
            AssertTrue(rectangle2.Selectable.IsSelected, "Should be selected");
            await CreateSymbol("a", false);
            var symbolItem = SelectedArtboard.Get<SymbolItem>();
            AssertFuzzyEquals(position, symbolItem.PositionInArtboard, "Position should be the same");
        }

        [TestMethod]
        public async Task TestSaveSymbol()
        {
            await CreateRectangleWithAltClick();
            await CreateRectangleSymbol(TestSymbolName, false);
            await ClickGotoDocument();
            // The file is saved, a new file is opened, and the saved file is loaded, so the symbol
            // must come from disk rather than from memory.
            await Save(FileName);
            await NewFile();
            await Workspace.FileManager.LoadFile(FileName);
            await ShowSymbol(TestSymbolName);
            var item = SelectedArtboard.GetChild(0);
            // The rectangle inside the symbol is dragged 100, 100, saved and reloaded again, and
            // its new position must survive.
            await item.SimulateDrag(new Vector2(100, 100));
            var position = item.PositionInArtboard;
            await Save(FileName);
            await NewFile();
            await Workspace.FileManager.LoadFile(FileName);
            await ShowSymbol(TestSymbolName);
            item = SelectedArtboard.GetChild(0);
            AssertFuzzyEquals(item.PositionInArtboard, position, "New position should be saved");
        }

        [TestMethod]
        public async Task TestResizeSymbol()
        {
            var symbolName = "a";
            await CreateRectangleSymbol(symbolName, false);
            var newSize = new Vector2(300, 300);
            // While inside the symbol, its artboard is resized to 300 by 300; the instance in the
            // document must match within 5 units.
            await ResizeArtboard(newSize);
            await ClickGotoDocument();
            var item = SelectedArtboard.GetByName(symbolName);
            AssertFuzzyEquals(item.SizeAbs, newSize, 5, "Size should change");
        }

        [TestMethod]
        public async Task TestDeleteParent()
        {
            var symbols = new[] {"a", "b", "c"};
            await CreateRectangleWithAltClick();
            foreach (var s in symbols)
            {
                // Each round selects everything and wraps it in a new symbol, so "a" holds the
                // rectangle, "b" holds "a", and "c" holds "b" and is the only item left on the
                // root artboard.
                Workspace.Selection.SelectAll();
                await CreateSymbol(s, false);
            }
            foreach (var s in symbols)
            {
                var symbol = Workspace.Symbols.FindByName(s);
                AssertNotNull(symbol, "Symbol should exist");
            }
            
            // ReverseForEach enters c, then b, then a, each with a two-click area click.
            foreach (var s in symbols.ReverseForEach())
            {
                await SelectedArtboard.GetByName(s).SimulateAreaClick(2);
            }

            await ShowLibrary();
            await SelectInLibrary("c");
            await PressKey(KeyCode.Delete);
            // Deleting "c" from the library while inside "a" must leave SymbolsContoller.Path with
            // length 2.
            AssertEquals(Workspace.SymbolsContoller.Path.PathLength, 2, "Should be inside symbol a");
            await ClickGotoDocument();
            // "c" was the only item on the root artboard, so deleting it from the library must
            // leave the artboard empty.
            AssertTrue(SelectedArtboard.Node.Children.IsEmpty(), "Artboard should be empty because c was deleted");
        }

        [TestMethod]
        public async Task TestDeleteExisting()
        {
            await CreateRectangleSymbol("a", false);
            await ClickGotoDocument();
            // A second symbol named "a" is created with the delete-existing choice; one item named
            // "a" must remain, and FullUndoRedo must end in the same state.
            await CreateRectangleSymbolDeleteExisting("a");
            AssertEquals(SelectedArtboard.Node.Children.Count,1, "Other item should get deleted");
            AssertEquals(SelectedArtboard.GetChild(0).ItemName, "a", "Name should correspond to symbol name");
            await FullUndoRedo();
            AssertEquals(SelectedArtboard.Node.Children.Count,1, "Other item should get deleted");
            AssertEquals(SelectedArtboard.GetChild(0).ItemName, "a", "Name should revert to symbol name");
        }

        [TestMethod]
        public async Task TestReplaceExisting()
        {
            await CreateRectangleSymbol("a", false);
            await ClickGotoDocument();
            // With the replace-existing choice, both items must stay and share one SymbolData,
            // before and after FullUndoRedo.
            await CreateRectangleSymbolReplaceExisting("a");
            AssertEquals(SelectedArtboard.Node.Children.Count,2, "Other item should not get deleted");
            var symbol1 = (SymbolItem) SelectedArtboard.GetChild(0);
            var symbol2 = (SymbolItem) SelectedArtboard.GetChild(1);
            AssertEquals(symbol1.SymbolData, symbol2.SymbolData, "Should be the same symbols");
            await FullUndoRedo();
            AssertEquals(SelectedArtboard.Node.Children.Count,2, "Other item should not get deleted");
            symbol1 = (SymbolItem) SelectedArtboard.GetChild(0);
            symbol2 = (SymbolItem) SelectedArtboard.GetChild(1);
            AssertEquals(symbol1.SymbolData, symbol2.SymbolData, "Should be the same symbols");
        }

        [TestMethod]
        public async Task TestCreateWithArtboard()
        {
            var symbols = new[] {"a", "b", "c"};
            await CreateRectangleWithAltClick();
            foreach (var symbolName in symbols)
            {
                // Each round issues SelectAll twice, awaits TestBehaviour.Wait, and then creates
                // the symbol with the true flag; all three names must then be in the library.
                Workspace.Selection.SelectAll();
                Workspace.Selection.SelectAll();
                await TestBehaviour.Wait();
                await CreateSymbol(symbolName, true);
            }

            foreach (var s in symbols)
            {
                var symbol = Workspace.Symbols.FindByName(s);
                AssertNotNull(symbol, "Symbol should exist");
            }
        }

        [TestMethod]
        public async Task TestCreateSymbolWithRectangleAndText()
        {
            await CreateRectangleWithAltClick();
            await CreateTextItemWithAltClick();
            await SelectAll();
            // After creating the symbol with the true flag from a rectangle and a text item, the
            // selected artboard must contain both a Text item and a Rectangle item.
            await CreateSymbol("a", true);
            AssertTrue(SelectedArtboard.Any(i => i.ItemType == ItemType.Text), "Should contain text");
            AssertTrue(SelectedArtboard.Any(i => i.ItemType == ItemType.Rectangle), "Should contain rectangle");
        }
#pragma warning restore 1998
    }
}
