/*
 * End-to-end UI tests for transitions between artboards in the editor workspace. Each test drives
 * the editor through simulated clicks, drags, hotkeys, clipboard and undo/redo calls inherited
 * from TransitionTestBase, then checks which artboard is selected, how many actions or valid
 * transitions an item holds, or where preview items sit. All tests share the workspace state
 * exposed by the base class (SelectedArtboard, Workspace, Workspace.Preview), so the order of
 * steps inside a test matters: items are created, a transition is attached, the source artboard is
 * selected again, and only then is the preview clicked. Several tests undo and redo the same edit
 * to check that actions are removed and restored together with the items they belong to. The
 * private helpers at the end share the scroll-group setup, the scroll and static checks, and the
 * clicking of preview counterparts.
 */
using System.Linq;
using System.Threading.Tasks;
using Externals.Mokus.UnityUtils.Testing.Util;
using Assets.Brabedex.Scripts.Serialization.Items;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Brabedex.Scripts.UI.ActionParts.Transitions.Views.Lines;

using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;

using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList;
using Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Testing.Util;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UI;
using Assets.UnityTestTools.Mokus;
using UnityEngine;

using TestMethodAttribute = Assets.UnityTestTools.Mokus.TestMethodAttribute;

namespace Assets.Brabedex.Testing
{
    /// <summary>
    /// Every test is an async method that awaits each simulated input before the next step, so the
    /// editor has handled one action before the next one starts. The TestBehaviour waits give
    /// animated transitions time to finish before the selected artboard or positions are read.
    /// </summary>
    public class TransitionsTest : TransitionTestBase
    {
        /// <summary>
        /// Passed as the third argument of AssertFuzzyEquals in TestRectangleMovement, when the
        /// dragged rectangle's position is compared with the expected one. The later fuzzy checks
        /// in that method do not pass it.
        /// </summary>
        private const int PositionDiff = 10;

        [TestMethod]
        public async Task NonInteractableRectangle()
        {
            // Loads a saved document by name. Its artboards are then looked up by the names
            // "Artboard" and "Artboard1".
            await LoadFromStreamingAssets("NonInteractableRectangle");
            
            Artboard artboard1 = GetArtboard("Artboard");
            Artboard artboard2 = GetArtboard("Artboard1");

            AssertEquals(SelectedArtboard, artboard1, "Should be on a first artboard");
            // The click goes to the preview artboard as a whole. WaitLonger lets the transition
            // run to its end before the selection is compared.
            await Workspace.Preview.Artboard.SimulateAreaClick();
            await TestBehaviour.WaitLonger();

            AssertEquals(SelectedArtboard, artboard2, "Transition should change artboard");
        }

        [TestMethod]
        public async Task PasteTransitionFromClipboard()
        {
            // Fills the clipboard from a stored file that holds an artboard with a transition. The
            // paste then has to create "Artboard1" without any valid transition.
            ReadClipboardFromFile("ArtboardWithTransition");
            await PressPaste();

            Artboard artboard = GetArtboard("Artboard1");
            
            AssertEquals(artboard.Transitions.ValidTransitionsCount, 0, "Should not have transitions");
        }

        [TestMethod]
        public async Task DoubleGroupWithTransitionTest()
        {
            Rectangle rectangle = await CreateRectangleDefault();
            Artboard artboard = await CreateArtboard();
            ArtboardTransition transition = await CreateDefaultTransition(rectangle, artboard);
            await SelectItem(rectangle);
            // Grouping twice wraps the rectangle in two nested groups. The transition that starts
            // on the rectangle must keep its view visible through both wraps and through a full
            // undo and redo.
            await PressGroup();
            await PressGroup();

            AssertTrue(transition.View.IsVisible, "Transition should be visible");

            await FullUndoRedo();

            AssertTrue(transition.View.IsVisible, "Transition should be visible after undo");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DuplicateArtboardsWithTransitions()
        {
            Artboard artboard1 = SelectedArtboard;
            Artboard artboard2 = await CreateArtboard();
            await CreateDefaultTransition(artboard1, artboard2);

            // SelectAll is called twice before duplicating. The duplicated selection includes both
            // artboards and the transition between them.
            await SelectAll();
            await SelectAll();

            await PressDuplicate();

            // FindObjectsOfType counts active ArtboardTransitionView objects in the loaded scene.
            // One transition existed before the duplicate, and exactly two views are expected
            // after it.
            var transitions = Object.FindObjectsOfType<ArtboardTransitionView>();
            AssertEquals(transitions.Length, 2, "Should be 2 transitions");
        }

        [TestMethod]
        public async Task DeleteExternalArtboardAction()
        {
            await LoadFromStreamingAssets("DeleteExternalArtboardAction");
            var artboardToDelete = GetArtboard("ArtboardToDelete");

            await SelectArtboard(artboardToDelete);
            await PressDelete();
            // HasParent being false after the delete is the sign used here that the artboard left
            // the document.
            AssertFalse(artboardToDelete.HasParent, "Should be deleted");        
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task TestCreateSymbolWithTransitions()
        {
            await MoveWorkspace(-200, 0);
            Artboard firstArtboard = SelectedArtboard;
            var rectangle = await CreateRectangleWithAltClick();
            await SelectArtboard(firstArtboard);
            // Two duplicates of the first artboard produce the artboards looked up below as
            // "Artboard1" and "Artboard2".
            await Duplicate();
            await Duplicate();

            Artboard secondArtboard = Workspace.Current.Root.GetArtboard("Artboard1");
            Artboard thirdArtboard = Workspace.Current.Root.GetArtboard("Artboard2");
            
            // The same rectangle gets one Click and one Press transition to different artboards,
            // so it holds two actions.
            await CreateTransition(rectangle, secondArtboard, ActionType.Click);
            await CreateTransition(rectangle, thirdArtboard, ActionType.Press);
            AssertEquals(rectangle.Actions.Count, 2, "2 transitions should be created");

            // Both artboards are turned into one symbol, and the third artboard stays outside it.
            // The count check and the loss of transitions on firstArtboard show the artboards
            // stayed in the document while the transitions were removed.
            await ForceSelectItems(firstArtboard, secondArtboard);
            await CreateSymbol("a", false);
            
            AssertEquals(Workspace.Current.ArtboardsCount, 3, "Should still have 3 artboards");
            AssertEquals(firstArtboard.Transitions.ValidTransitionsCount, 0, "Should not have transitions");

            // A single undo reverts the symbol creation. Both actions must come back on the
            // rectangle and on the artboard's transition list together.
            await Undo();
            AssertEquals(rectangle.Actions.Count, 2, "Should have 2 transition");
            AssertEquals(firstArtboard.Transitions.ValidTransitionsCount, 2, "Artboard should have 2 transition");
        }

        [TestMethod]
        public async Task DefaultTransition()
        {
            await LoadFromStreamingAssets("DefaultTransition");
            var symbol = (SymbolItem)Workspace.Preview.Artboard.GetByName("ss");

            var isValid = false;
            // The handler runs on every transition start and overwrites isValid each time, so the
            // value reflects the last started transition. It must be subscribed before the click
            // below, or the start would be missed.
            symbol.InternalArtboard.Tweener.TransitionStartEvent += t => isValid = t.GetValidAction(a => a.ActionId.Type == ActionType.Default) != null;

            await symbol.SimulateAreaClick();
            // WaitSecond gives the symbol's internal artboard time to start its transition before
            // isValid is checked.
            await TestBehaviour.WaitSecond();
            AssertTrue(isValid, "Should have Default action");
        }

        [TestMethod]
        public async Task TransitionThumbClick()
        {
            await LoadFromStreamingAssets("TransitionThumbClick");
            
            // Takes an ItemToTransitionLine from the loaded document. Clicking its outgoing arrow
            // must open the transition actions popup.
            await Get<ItemToTransitionLine>().ArrowOut.SimulateAreaClick();

            AssertTrue(Workspace.Popups.TransitionActions.IsVisible, "Actions should appear");
        }

        [TestMethod]
        public async Task ChangeEasing()
        {
            await LoadFromStreamingAssets("ChangeEasing");
        
            // Clicking the visible transition view opens its property transitions in the
            // animations panel. This must happen before the panel lookup below.
            await Workspace.GetVisible<TransitionViewBase>()
                .SimulateAreaClick();

            // Only views that are active in the hierarchy and belong to "Rectangle1" match, so a
            // hidden view for the same item cannot be picked.
            var prop = Workspace.AnimationsPanel.Get<PropertyTransitionView>(v => v.gameObject.activeInHierarchy &&  v.Data.SourceItem.ItemName == "Rectangle1");
            // Clicking the handle opens the easing popup whose toggles are used next.
            await prop.Handle.SimulateAreaClick();

            await Workspace.Popups.Easing.GetToggle(EasingPreset.EaseInOut).SimulateAreaClick();

            // The presets are compared by GetName on both sides.
            AssertEquals(prop.Data.ProtpertyTransition.EasingData.Preset.Value.GetName(), EasingPreset.EaseInOut.GetName(), "Preset should change");
        }

        [TestMethod]
        public async Task InternalTransitionCopyPaste()
        {
            await LoadFromStreamingAssets("InternalActions");
            // This rectangle carries internal actions in the loaded document. After copying it
            // into another artboard, the pasted copy must have no actions.
            ItemBase rectangle = GetArtboard("Artboard").GetByName("Rectangle");
            await SelectItem(rectangle);
            await PressCopy();
            Artboard artboard1 = GetArtboard("Artboard1");
            // The target artboard is selected before pasting, so the copy lands in "Artboard1",
            // where it is found by name.
            await SelectArtboard(artboard1);
            await PressPaste();
            ItemBase pasted = artboard1.GetByName("Rectangle");
           
            AssertTrue(pasted.Actions.IsEmpty(), "Should be empty");
        }
        
        [TestMethod]
        public async Task DoubleAuto()
        {
            await LoadFromStreamingAssets("DoubleAutoAction");

            var firstArtboard = GetArtboard("Artboard");
            var secondArtboard = GetArtboard("Artboard1");

            // Only a mouse move into the preview and a half-second wait come before the check. The
            // transition to the second artboard has to start without any click.
            await SelectArtboard(firstArtboard);

            await Workspace.Preview.MoveMouseToCenter();
            await TestBehaviour.WaitHalfSecond();

            AssertEquals(SelectedArtboard, secondArtboard, "Transition should play");
        }

        [TestMethod]
        public async Task InternalTransition()
        {
            await LoadFromStreamingAssets("3ArtboardsSymbol");
            Artboard artboard = SelectedArtboard;
            var symbolItem = (SymbolItem) artboard.GetByName("a");
            Rectangle rectangle = await CreateRectangleWithAltClick();
            // Starts creating a Click transition from the rectangle and returns the action toggle
            // that the dragger then pulls.
            ActionToggle toggle = await StartCreateTransition(rectangle, new ActionId(ActionType.Click));
            
            var dragger = new TestDragger(toggle);
            // The drag has three phases. Pausing over the symbol for a second opens the symbol
            // popup, which must be visible before the drag can reach an artboard inside the
            // symbol. EndDrag then creates the transition.
            await dragger.StartDrag();
            await dragger.DragTo(symbolItem);

            await TestBehaviour.WaitSecond();
            
            AssertTrue(Workspace.SymbolPopup.IsVisible, "Symbol popup should show up");
            
            var targetArtboard = "Artboard2";
            // The drop target is "Artboard2" inside the symbol's definition, not an artboard of
            // the outer document.
            await dragger.DragTo(symbolItem.SymbolData.GetSymbol().GetArtboard(targetArtboard));
            await dragger.EndDrag();
            AssertTrue(!rectangle.Actions.IsEmpty(), "Transition should be created");

            // Clicking the rectangle's preview counterpart runs the internal transition. After
            // half a second, the symbol in the preview must have loaded "Artboard2".
            await GetPreviewItem(rectangle).SimulateAreaClick();
            await TestBehaviour.WaitHalfSecond();
            var symbol = (SymbolItem) GetPreviewItem(symbolItem);
            AssertEquals(symbol.LoadedArtboard.ItemName, targetArtboard, "Should change to Artboard2");

            await TestBehaviour.WaitHalfSecond();
        }


        [TestMethod]
        [OldArtboardSize]
        public async Task InteractableSymbol()
        {
            Artboard artboard = SelectedArtboard;
            Rectangle rectangle = await CreateRectangleWithAltClick();
            Artboard artboard2 = await CreateArtboard();
            await CreateDefaultTransition(rectangle, artboard2);

            await SelectArtboard(artboard);

            // The rectangle, which has a transition to artboard2, is turned into a symbol created
            // with true as the second argument. While the symbol's Interactable is true, a click
            // on it must not run the inner transition.
            SymbolItem rectangleSymbol = await CreateRectangleSymbol("a", true);
            
            await GetPreviewItem(rectangleSymbol).SimulateAreaClick();
            await TestBehaviour.WaitLonger();
            
            AssertEquals(SelectedArtboard, artboard, "Transition should not execute");

            // The flag is changed directly on the item, not through the UI.
            rectangleSymbol.Interactable = false;
            
            // Selecting artboard2 and then artboard makes artboard the selected one again, so the
            // final assertion can only pass if the click really switched to artboard2.
            await SelectArtboard(artboard2);
            await SelectArtboard(artboard);
            
            await GetPreviewItem(rectangleSymbol).SimulateAreaClick();
            await TestBehaviour.WaitLonger();
            
            AssertEquals(SelectedArtboard, artboard2, "Transition should execute");
        }
        
        [TestMethod]
        public async Task ExternalActionsCount()
        {
            var artboard = SelectedArtboard;
            SymbolItem symbolItem = await CreateRectangleSymbol("a", false);
            ItemBase innerRectangle = SelectedArtboard.GetByName("Rectangle");
            // Creates a Click external action on the rectangle inside the symbol. EditDocument
            // then returns to the document that holds the symbol instance.
            ExternalAction action = await CreateExternalAction(innerRectangle, ActionType.Click);
            await EditDocument();

            await SelectItem(symbolItem);
            await TestBehaviour.Wait();

            // Opens the actions list of the selected symbol instance, which should list the
            // external action as a symbol event.
            await Actions.ActionsIcon.gameObject.SimulateAreaClick();
            
            // GetTransition maps the external action to the symbol event that represents it. The
            // toggle filter must find exactly one toggle, so a duplicated entry fails the test.
            SymbolEvent symbolAction = symbolItem.Symbol.Events.GetTransition(action);
            var toggles = Actions.GetAll<ActionToggle>(t => t.ActionId.SymbolEvent == symbolAction);
            AssertEquals(toggles.Count, 1, "Should be one action");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task ExternalClick()
        {
            var artboard = SelectedArtboard;
            SymbolItem symbolItem = await CreateRectangleSymbol("a", false);
            ItemBase innerRectangle = SelectedArtboard.GetByName("Rectangle");
            ExternalAction action = await CreateExternalAction(innerRectangle, ActionType.Click);
            // The symbol event is fetched before leaving symbol editing and is used below to build
            // an ActionId for a transition from the symbol instance.
            SymbolEvent symbolAction = symbolItem.Symbol.Events.GetTransition(action);
            await EditDocument();

            Artboard artboard2 = await CreateArtboard();
            await SelectArtboard(artboard);
            await CreateTransition(symbolItem, artboard2, new ActionId(symbolAction));
            // The selection is checked right after the click with no wait, so the switch to
            // artboard2 must already be done when the click returns.
            await GetPreviewItem(symbolItem).SimulateAreaClick();
            AssertEquals(SelectedArtboard, artboard2, "Transition must change artboard");
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task SymbolClick()
        {
            SymbolItem symbolItem = await CreateRectangleSymbol("a", true);
            Artboard artboard2 = await CreateArtboard();
            await CreateTransition(symbolItem, artboard2, ActionType.Click);
            // The symbol instance is selected before its preview counterpart is clicked to run its
            // Click transition.
            await SelectItem(symbolItem);
            
            await GetPreviewItem(symbolItem).SimulateAreaClick();
            AssertEquals(SelectedArtboard, artboard2, "Must transition to artboard1");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DragHandleLeftBorder()
        {
            var rectangle = await CreateRectangleWithAltClick();
            await SelectArtboard(SelectedArtboard);
            // The duplicate becomes "Artboard1". Moving the rectangle 60 units right makes the X
            // property differ between the two artboards, so the transition has an X property
            // track.
            await Duplicate();
            await rectangle.SimulateDrag(60, 0);
            var artboard = GetArtboard("Artboard1");
            ArtboardTransition transition = await CreateDefaultTransition(rectangle, artboard);
            
            // Clicking the transition view shows its property handles in the animations panel. The
            // left border of the visible handle is then dragged 100 units right.
            await transition.View.SimulateAreaClick();
            await TestBehaviour.Wait();
            await Workspace.AnimationsPanel.GetVisible<PropertyTransitionHandle>().LeftBorder.SimulateDrag(100, 0);
            // The X track is looked up by the rectangle's name and the property name as a string.
            // Its duration, EndTime minus StartTime, is expected to be close to 0 after the border
            // drag.
            PropertyTransition prop = transition.GetPropertyTransition(rectangle.ItemName, ItemProperty.X.ToString());
            AssertFuzzyEquals(prop.EndTime - prop.StartTime, 0, "Duration should be 0");
        }
        
        [TestMethod]
        public async Task SymbolAutoTransition()
        {
            await CreateRectangleDefault();
            var symbolName = "a";
            // The symbol is created with true as the second argument, after which the rectangle is
            // looked up by name inside the symbol's artboard.
            await CreateSymbol(symbolName, true);
            ItemBase rectangle = SelectedArtboard.GetByName("Rectangle");
            
            await SelectArtboard(SelectedArtboard);
            // Duplicating the symbol's artboard adds a second state. The Auto transition goes from
            // the rectangle to that duplicate.
            await PressDuplicate();

            Artboard toArtboard = SelectedArtboard;
            await CreateTransition(rectangle, toArtboard, ActionType.Auto);

            // EditDocument leaves the symbol, and the symbol instance is found by name in the
            // outer artboard.
            await EditDocument();
            
            ItemBase symbol = SelectedArtboard.GetByName(symbolName);

            var symbolInPreview = (SymbolItem) GetPreviewItem(symbol);
            // Before any input, the preview instance shows state index 0. After the mouse enters
            // the preview and half a second passes, the Auto transition must have moved it to
            // index 1.
            AssertEquals(symbolInPreview.LoadedArtboard.Index, 0, "Should be on first artboard");
            
            await Workspace.Preview.MoveMouseToCenter();
            await TestBehaviour.WaitHalfSecond();
            
            AssertEquals(symbolInPreview.LoadedArtboard.Index, 1, "Auto transition should execute");
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task TestArtboardColor()
        {
            Artboard firstArtboard = SelectedArtboard;
            Artboard secondArtboard = await CreateArtboard();

            await SelectArtboard(firstArtboard);
            // The color change is made and checked on the first artboard before the transition is
            // created.
            await ChangeColor(Color.red);
            AssertEquals((Color)firstArtboard.Color, Color.red, "Color should change");

            await CreateDefaultTransition(firstArtboard, secondArtboard);
            // The awaiter is created before the click so it is in place when the transition
            // starts. CompletionTask is awaited to wait for the transition to secondArtboard.
            var checker = new TransitionAwaiter(this, secondArtboard);

            // run transition
            await Workspace.Preview.Artboard.SimulateAreaClick();
            await checker.CompletionTask;
        }
        
        [TestMethod]
        public async Task TestRectangleMovement()
        {
            await MoveWorkspace(-200, 0);

            Artboard firstArtboard = SelectedArtboard;
            Rectangle firstArtboardRectangle = await CreateRectangleWithAltClick();
            
            // The waits between these steps let the editor settle after each edit before the next
            // selection or duplicate.
            await TestBehaviour.Wait();
            
            await SelectItem(firstArtboard);
            await TestBehaviour.Wait();
            
            // Duplicates the selected first artboard through the copy-paste object directly. After
            // the selection is cleared, SelectedArtboard is read as the new artboard.
            Workspace.CopyPaste.Duplicate();
            await TestBehaviour.Wait();
            
            await ClearSelection();
            Artboard newArtboard = SelectedArtboard;

            Rectangle rectangle = newArtboard.Get<Rectangle>();
            // Vector2 is a struct, so position and initialPosition are separate copies of the
            // pre-drag position. position is moved by the offset to form the expected value, while
            // initialPosition keeps the start for the later check.
            Vector2 position = rectangle.LocalPosition;

            var initialPosition = rectangle.LocalPosition;

            await rectangle.SimulateAreaClick();
            await TestBehaviour.Wait();
            var offset = new Vector2(100, -100);
            await rectangle.SimulateDrag(offset);
            
            // The resize and the color change happen after the drag and before the check, so the
            // assertion covers the position after all three edits.
            await ResizeItem(rectangle, new Vector2(100, 100));
            await ChangeColor(Color.magenta);
            // Expected position after the drag. For example, a rectangle at (30, 40) is expected
            // at (130, -60) after the offset of (100, -100).
            position += offset;

            await TestBehaviour.Wait();
            AssertFuzzyEquals(position, rectangle.LocalPosition, PositionDiff, "Position should equal to position after drag");
            
            await CreateDefaultTransition(firstArtboardRectangle, newArtboard);
            // Clicking the source rectangle gives the editor a selection on the first artboard
            // before the preview is clicked to start the transition.
            await firstArtboardRectangle.SimulateAreaClick();
            var checker = new TransitionAwaiter(this, newArtboard);
            // run transition
            await TestBehaviour.Wait();
            await Workspace.Preview.Artboard.SimulateAreaClick();
            // Only one frame after the click the transition is expected to be mid-way. The preview
            // rectangle must differ from both its start and the target position.
            await NextFrame();
            
            Rectangle previewRectangle = Workspace.Preview.Artboard.Get<Rectangle>();
            AssertNotFuzzyEquals(initialPosition, previewRectangle.LocalPosition, "Position should differ from initial");
            AssertNotFuzzyEquals(rectangle.LocalPosition, previewRectangle.LocalPosition, "Position of rectangle should differ from target");

            // After WaitLonger the transition has to be finished. The preview rectangle is fetched
            // again and must match the rectangle on the target artboard.
            await TestBehaviour.WaitLonger();
            previewRectangle = Workspace.Preview.Artboard.Get<Rectangle>();

            AssertFuzzyEquals(rectangle.LocalPosition, previewRectangle.LocalPosition, "Position after transition should equal to position on target artboard");
            await TestBehaviour.Wait();
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task TestMovementChangingLayers()
        {
            Rectangle rectangle = await CreateRectangleWithAltClick();
            // Groups the selected rectangle. The returned group is the transition source below.
            Rectangle group = await GroupSelectedByKeypress();
            await SelectArtboard(SelectedArtboard);
            await PressDuplicate();

            Artboard artboard2 = SelectedArtboard;
            // On the duplicate, the rectangle's parent group is ungrouped and the rectangle is
            // moved by (100, 100). The two artboards then differ in nesting as well as in
            // position, and the transition has to animate across that change.
            ItemBase artboard2Rectangle = artboard2.GetCorrespondingItem(rectangle);
            ItemBase decorator = artboard2Rectangle.Parent;
            await SelectItem(decorator);
            await UngroupWithHotkey();
            await artboard2Rectangle.SimulateDrag(100, 100);
            await CreateDefaultTransition(group, artboard2);
            await group.SimulateAreaClick();
            
            // The awaiter is created before clicking, so it is already waiting when the transition
            // to artboard2 starts.
            var checker = new TransitionAwaiter(this, artboard2);
            await ClickCorrespondingPreviewItem(rectangle);
            await checker.CompletionTask;
        }
        
        /// <summary>
        /// Finds the preview item that corresponds to the given editor rectangle and clicks it.
        /// This starts that item's transitions in the preview instead of selecting the item in the
        /// editor.
        /// </summary>
        private async Task ClickCorrespondingPreviewItem(Rectangle rectangle)
        {
            await Workspace.Preview.Artboard.GetCorrespondingItem(rectangle).SimulateAreaClick();
        }

        [TestMethod]
        public async Task RotateWithChangedAnchor()
        {
            // The artboard is resized to 400 by 400 before the rectangle and its duplicate are
            // created.
            await ResizeArtboard(400, 400);
            await MoveWorkspace(-400, 0);
            Artboard artboard = SelectedArtboard;
            Rectangle rectangle = await CreateRectangleWithAltClick();
            
            await SelectArtboard(artboard);
            await PressDuplicate();
            await ClearSelection();
            Artboard artboard2 = GetArtboard("Artboard1");
            var artboard2Rectangle = (Rectangle)artboard2.GetCorrespondingItem(rectangle);
            
            await artboard2Rectangle.SimulateAreaClick();
            // On the duplicate only, the pivot is moved by (-20, 20) and the item is rotated. The
            // two artboards then differ in rotation around a moved anchor.
            await MovePivot(artboard2Rectangle, new Vector2(-20, 20));
            await RotateItem(artboard2Rectangle, new Vector2(50, 150));
            
            // Transitions run both ways, from the original rectangle to artboard2 and from its
            // copy back to artboard, so the test can go there and back.
            await CreateDefaultTransition(rectangle, artboard2);
            await CreateDefaultTransition(artboard2Rectangle, artboard);

            await rectangle.SimulateAreaClick();
            
            // GetFirstDifference returns null when the preview matches the editor artboard. Null
            // here confirms the preview starts on the first artboard.
            ItemDifference difference = TestItemsComparer.GetFirstDifference(artboard, Workspace.Preview.Artboard);
            AssertNull(difference, "Should be on first artboard");

            // First round trip to artboard2. After the awaiter completes and a short wait, a
            // second awaiter checks the rotated copy's transition back to artboard.
            var checker = new TransitionAwaiter(this, artboard2);
            await ClickCorrespondingPreviewItem(rectangle);
            await checker.CompletionTask;
            await TestBehaviour.Wait();
            
            checker = new TransitionAwaiter(this, artboard);
            await ClickCorrespondingPreviewItem(artboard2Rectangle);
            await checker.CompletionTask;
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task DeleteTransition()
        {
            Artboard firstArtboard = SelectedArtboard;
            Artboard secondArtboard = await CreateArtboard();
            await CreateDefaultTransition(firstArtboard, secondArtboard);

            // The transition is found through GetExistiongTransitionTo and selected by clicking
            // its view. Delete then removes it, leaving the source artboard with no actions.
            await firstArtboard.Transitions.GetExistiongTransitionTo(secondArtboard).View.SimulateAreaClick();
            await PressDelete();
            
            AssertTrue(firstArtboard.Actions.IsEmpty(), "Should be empty");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DeleteTransitionTarget()
        {
            Artboard fromArtboard = SelectedArtboard;
            Artboard toartboard = await CreateArtboard();
            await CreateDefaultTransition(fromArtboard, toartboard);
            // The target artboard, not the transition, is selected and deleted. The transition
            // must disappear with it, come back on undo and disappear again on redo.
            await toartboard.SimulateAreaClick();
            
            await PressDelete();
            AssertTrue(fromArtboard.Actions.IsEmpty(), "Should be empty");

            await Undo();
            AssertFalse(fromArtboard.Actions.IsEmpty(), "Should has transition");

            await Redo();
            AssertTrue(fromArtboard.Actions.IsEmpty(), "Should be empty on redo");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DeleteTransitionStart()
        {
            Artboard fromArtboard = SelectedArtboard;
            Rectangle rectangle = await CreateRectangleDefault();

            await SelectArtboard(fromArtboard);

            await PressDuplicate();
            Artboard toArtboard = GetArtboard("Artboard1");

            // DragEnd transition from the rectangle to the duplicated artboard.
            await CreateTransition(rectangle, toArtboard, ActionType.DragEnd);

            AssertFalse(rectangle.Actions.IsEmpty(), "Should have transition");

            // No assertion follows the delete, undo and redo, so this test only checks that the
            // sequence completes without throwing.
            await rectangle.SimulateAreaClick();
            
            await PressDelete();
            await Undo();
            await Redo();
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task DragWithTransitionToAnotherArtboard()
        {
            await MoveWorkspace(-300, 0);
            Artboard artboard1 = SelectedArtboard;
            Rectangle rectangle = await CreateRectangleDefault();

            await SelectArtboard(artboard1);

            await PressDuplicate();

            Artboard artboard2 = GetArtboard("Artboard1");
            await CreateDefaultTransition(rectangle, artboard2);

            AssertEquals(rectangle.Actions.Count, 1, "Should have transition");

            Artboard artboard3 = await CreateArtboard();
            
            // Dragging the rectangle onto artboard3 moves the transition's start. artboard1 must
            // then have no valid transitions and artboard3 exactly one.
            await rectangle.SimulateDrag(artboard3);
            AssertEquals(artboard1.Transitions.ValidTransitionsCount, 0, "Should not have transition");
            AssertEquals(artboard3.Transitions.ValidTransitionsCount, 1, "Should have start transition");
        }

        [TestMethod]
        public async Task DragWithTransitionToTargetArtboard()
        {
            await MoveWorkspace(-300, 0);
            Artboard artboard1 = SelectedArtboard;
            Rectangle rectangle = await CreateRectangleDefault();
            
            await SelectArtboard(artboard1);
            
            await PressDuplicate();
            Artboard artboard2 = GetArtboard("Artboard1");
            
            await CreateDefaultTransition(rectangle, artboard2);
            AssertEquals(rectangle.Actions.Count, 1, "Should have transition");

            // Dropping the rectangle on the artboard its transition points to must remove that
            // transition. Undo must bring it back.
            await rectangle.SimulateDrag(artboard2);
            
            AssertEquals(rectangle.Actions.Count, 0, "Transition shoul be deleted");
            await Undo();
            
            AssertEquals(rectangle.Actions.Count, 1, "Transition should be restored");
        }
        
        [TestMethod]
        public async Task TestPress()
        {
            var data = await CreateRectangleTransition(ActionType.Press, 100f, 0f);
            // Press fires on the press alone, so a press without release is used.
            // CheckTransitionExecuted then checks the result.
            await new TestClicker().SimulatePress(data.PreviewRectangle.gameObject);
            await data.CheckTransitionExecuted();
        }
        
        [TestMethod]
        public async Task TestRelease()
        {
            var data = await CreateRectangleTransition(ActionType.Release, 100f, 0f);
            // Release and LongPress use the same clicker with WaitTime 1. Which one fires depends
            // on the action type the transition was created with.
            await new TestClicker{WaitTime = 1}.SimulateClick(data.PreviewRectangle.gameObject);
            await data.CheckTransitionExecuted();
        }

        [TestMethod]
        public async Task TestDragRelease()
        {
            var data = await CreateRectangleTransition(ActionType.Release, 100f, 0f);
            // A drag of -100 on X ends with a release, which must also fire the Release
            // transition.
            await data.PreviewRectangle.SimulateDrag(-100, 0);
            await data.CheckTransitionExecuted();
        }
        
        [TestMethod]
        public async Task TestDoubleClick()
        {
            var data = await CreateRectangleTransition(ActionType.DoubleClick, 100f, 0f);
            await data.PreviewRectangle.SimulateAreaDoubleClick();
            await data.CheckTransitionExecuted();
        }
        
        [TestMethod]
        public async Task TestLongPress()
        {
            var data = await CreateRectangleTransition(ActionType.LongPress, 100f, 0f);
            await new TestClicker{WaitTime = 1}.SimulateClick(data.PreviewRectangle.gameObject);
            await data.CheckTransitionExecuted();
        }
        
        [TestMethod]
        public async Task ScrollBegin()
        {
            // The six scroll tests differ only in action type and movement type. They all go
            // through CheckScrollTransition.
            await CheckScrollTransition(ActionType.ScrollBegin, MovementType.Scroll);
        }
        
        [TestMethod]
        public async Task ScrollEnd()
        {
            await CheckScrollTransition(ActionType.ScrollEnd, MovementType.Scroll);
        }
        
        [TestMethod]
        public async Task ScrollRelease()
        {
            await CheckScrollTransition(ActionType.ScrollRelease, MovementType.Scroll);
        }

        [TestMethod]
        public async Task ScrollToStatic()
        {
            await MoveWorkspace(-200, 0);
            RectangleTransitionData data = await CreateScrollTransition(ActionType.ScrollBegin, MovementType.Scroll);

            // The group on the target artboard is set to Static on Y. The source artboard is
            // selected again so the drag below acts on the source preview.
            await SetScroll(data.Artboard1Rectangle, Axis.Y, MovementType.Static);
            await SelectArtboard(data.Artboard);
            await data.PreviewRectangle.SimulateDrag(0, 100);
            await data.CheckTransitionExecuted();
        }

        [TestMethod]
        public async Task ScrollToStaticByExternal()
        {
            await TransitionToStatic(MovementType.Scroll);
        }
        
        [TestMethod]
        public async Task PageToStaticByExternal()
        {
            await TransitionToStatic(MovementType.Page);
        }
        
        /// <summary>
        /// Builds a scrolling group, duplicates its artboard, and makes the copy's group Static.
        /// The transition to that copy comes from a separate rectangle, so the scroll state is
        /// changed by dragging and the transition is run by another item.
        /// </summary>
        private async Task TransitionToStatic(MovementType movementType)
        {
            await MoveWorkspace(-200, 0);
            Artboard to = SelectedArtboard;
            Rectangle group = await CreateScrollGroup(Axis.Y, movementType);
            Artboard toArtboard1 = await DuplicateArtboard(to);
            var toArtboard1Group = (Rectangle)toArtboard1.GetCorrespondingItem(group);
            // The duplicate is made the selected artboard only while its group is set to Static.
            // The original is then selected again so the new rectangle lands there.
            await SetSelectedArtboard(toArtboard1);
            await SetScroll(toArtboard1Group, Axis.Y, MovementType.Static);
            await SetSelectedArtboard(to);

            // The rectangle is offset (60, 0) and gets the Click transition to the duplicate.
            Rectangle simpleRectangle = await CreateRectangleWithOffset(new Vector2(60, 0));
            await CreateTransition(simpleRectangle, toArtboard1, ActionType.Click);
            
            ItemBase previewGroup = Workspace.Preview.Artboard.GetCorrespondingItem(group);
            ItemBase previewSimpleRectangle = Workspace.Preview.Artboard.GetCorrespondingItem(simpleRectangle);
            // The awaiter is created before the drag and the click, so it is waiting when the
            // transition to toArtboard1 starts.
            var awaiter = new TransitionAwaiter(this, toArtboard1);
            // The group is dragged by 100 on Y before the transition starts, so the transition
            // begins from a scrolled group.
            await previewGroup.SimulateDrag(0, 100);
            await previewSimpleRectangle.SimulateAreaClick();
            await awaiter.CompletionTask;
        }

        [TestMethod]
        public async Task PageScrollBegin()
        {
            await CheckScrollTransition(ActionType.ScrollBegin, MovementType.Page);
        }

        [TestMethod]
        public async Task PageScrollEnd()
        {
            await CheckScrollTransition(ActionType.ScrollEnd, MovementType.Page);
        }

        [TestMethod]
        public async Task PageScrollRelease()
        {
            await CheckScrollTransition(ActionType.ScrollRelease, MovementType.Page);
        }

        [TestMethod]
        public async Task HoverIn()
        {
            var data = await CreateRectangleTransition(ActionType.HoverIn, 100f, 0f);
            await data.PreviewRectangle.MoveMouseToCenter();
            await data.CheckTransitionExecuted();
        }

        [TestMethod]
        public async Task HoverOut()
        {
            var data = await CreateRectangleTransition(ActionType.HoverOut, 100f, 0f);
            await data.PreviewRectangle.MoveMouseToCenter();
            await data.PreviewRectangle.MoveMouseToPosition(new Vector2(200, 200));
            await data.CheckTransitionExecuted();
        }
        
        /// <summary>
        /// Shared by the scroll tests. A vertical drag of 100 on the preview group must run the
        /// transition, after which the selected artboard must be the target.
        /// </summary>
        private async Task CheckScrollTransition(ActionType type, MovementType movementType)
        {
            await MoveWorkspace(-200, 0);
            RectangleTransitionData data = await CreateScrollTransition(type, movementType);

            await data.PreviewRectangle.SimulateDrag(0, 100);
            await data.CheckTransitionExecuted();
            
            AssertEquals(SelectedArtboard, data.Artboard1, "Artboard should change");
        }

        /// <summary>
        /// The scroll group is made before the artboard is duplicated, so the target artboard
        /// contains a corresponding group. The transition with the given scroll event is then
        /// attached to the group.
        /// </summary>
        private async Task<RectangleTransitionData> CreateScrollTransition(ActionType scrollEvent, MovementType movementType)
        {
            Artboard fromArtboard = SelectedArtboard;
            Rectangle group = await CreateScrollGroup(Axis.Y, movementType);

            Artboard toArtboard = await DuplicateArtboard(fromArtboard);
            ArtboardTransition transition = await CreateTransition(group, toArtboard, scrollEvent);

            // The source artboard is clicked last so the preview shows it when the drag starts.
            await fromArtboard.SimulateAreaClick();

            // The nested initializer sets CheckArtboardsEquality on the Checker object the data
            // already holds instead of replacing it. This disables the artboard equality check for
            // every scroll test built here.
            return new RectangleTransitionData(this, fromArtboard, toArtboard, group, transition){Checker = {CheckArtboardsEquality = false}};
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task TestDeleteParent()
        {
            await MoveWorkspace(-100, 0);

            Artboard artboard1 = SelectedArtboard;
            Artboard artboard2 = await CreateArtboard();
            // The rectangle is created after artboard2, and the transition's view must disappear
            // once artboard2 is deleted. The test therefore expects the rectangle to be on
            // artboard2.
            Rectangle rectangle = await CreateRectangleWithAltClick();
            await CreateDefaultTransition(rectangle, artboard1);
            AssertEquals(rectangle.Actions.Count, 1, "Transition should be created");
            
            await SelectArtboard(artboard2);
            await PressDelete();
            // Get with false finds any TransitionViewBase left on stage. A null result means the
            // view went away with the deleted artboard.
            TransitionViewBase transition = Get<TransitionViewBase>(false);
            AssertNull(transition, "Should be no transition on stage");
            
            await Undo();
            AssertEquals(rectangle.Actions.Count, 1, "Transition should be restored");
            
            // After a full undo and redo the delete is in effect again. One more undo must again
            // restore the single action.
            await FullUndoRedo();
            await Undo();
            AssertEquals(rectangle.Actions.Count, 1, "After undo-redo transition should be restored");
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task TestAuto()
        {
            await OpenPreview();
            _ = SelectedArtboard;
            
            Rectangle firstArtboardRectangle = await CreateRectangleWithAltClick();

            await TestBehaviour.Wait();
            await CreateArtboard();
            Artboard secondArtboard = SelectedArtboard;
            await CreateRectangleWithAltClick();
            // First throws if the artboard has no children. Here it takes the first child,
            // expected to be the rectangle just created on the second artboard.
            ItemBase secondArtboardRectangle = secondArtboard.Node.Children.First().Item;

            await CreateArtboard();
            Artboard thirdArtboard = SelectedArtboard;

            await MoveWorkspace(-300, 0);
            // Auto from the second artboard's rectangle to the third, plus Click from the first
            // artboard's rectangle to the second. One click in the preview should run both, ending
            // on the third artboard.
            await CreateTransition(secondArtboardRectangle, thirdArtboard, ActionType.Auto);
            await CreateTransition(firstArtboardRectangle, secondArtboard, ActionType.Click);

            await firstArtboardRectangle.SimulateAreaClick();
            await Workspace.Preview.SimulateAreaClick();
            
            // Waits so the Click transition can finish and the Auto transition that follows can
            // run before the selection is checked.
            await TestBehaviour.Wait(1);
            AssertTrue(thirdArtboard == Workspace.SelectedArtboard, "Third artboard should be selected");
        }
        
        [TestMethod]
        [OldArtboardSize]
        public async Task TestLongPress2()
        {
            await MoveWorkspace(-200, 0);
            
            Artboard firstArtboard = SelectedArtboard;
            await TestBehaviour.Wait();
            await CreateArtboard();
            Artboard secondArtboard = SelectedArtboard;
            
            AssertNotEquals(firstArtboard, secondArtboard, "Artboards should differ");
            
            await CreateTransition(firstArtboard, secondArtboard, ActionType.LongPress);
            await firstArtboard.SimulateAreaClick();
            // An ordinary click must leave the first artboard selected. Only the long click that
            // follows may switch to the second.
            await Workspace.Preview.SimulateAreaClick();
            
            AssertTrue(SelectedArtboard == firstArtboard, "Artboard shouldn't change");
            await Workspace.Preview.SimulateLongAreaClick();
            AssertTrue(SelectedArtboard == secondArtboard, "Artboard should change");
        }
        
        [TestMethod]
        public async Task TestTextClick()
        {
            await MoveWorkspace(-200, 0);
            Artboard firstArtboard = SelectedArtboard;
            TextItem firstArtboardText = await CreateTextItemWithAltClick();
            await TestBehaviour.Wait();

            await SelectItem(firstArtboard);
            // Duplicates the first artboard, including its text item. SelectedArtboard is then
            // read as the copy.
            Workspace.CopyPaste.Duplicate();
            await TestBehaviour.Wait();
            Artboard secondArtboard = SelectedArtboard;
    
            await CreateDefaultTransition(firstArtboardText, secondArtboard);
            // Clicking the first artboard makes it the selected one before the preview text is
            // clicked. WaitLonger lets the transition finish.
            await firstArtboard.SimulateAreaClick();
            AssertEquals(SelectedArtboard, firstArtboard, "First artboard should be selected");
            await Workspace.Preview.Artboard.Get<TextItem>().SimulateAreaClick();
            await TestBehaviour.WaitLonger();
            AssertEquals(SelectedArtboard, secondArtboard, "Second artboard should be selected");
        }


        [TestMethod]
        [OldArtboardSize]
        public async Task CheckOwnTransitions()
        {
            Artboard artboard1 = SelectedArtboard;
            Rectangle rectangle = await CreateRectangleWithAltClick();

            await SelectArtboard(artboard1);
            await Duplicate();

            Artboard artboard2 = Workspace.Current.Root.GetArtboard("Artboard1");
            await CreateTransition(rectangle, artboard2, ActionType.Click);

            // Like TestCreateSymbolWithTransitions, but with one transition and only two
            // artboards, both of which go into the symbol.
            await ForceSelectItems(artboard1, artboard2);
            await CreateSymbol("a", false);
            
            AssertEquals(Workspace.Current.ArtboardsCount, 2, "Should still have 2 artboards");
            AssertEquals(artboard1.Transitions.ValidTransitionsCount, 0, "Should not have transitions");

            await Undo();
            AssertEquals(rectangle.Actions.Count, 1, "Should have 1 transition");
            AssertEquals(artboard1.Transitions.ValidTransitionsCount, 1, "Artboard should have 2 transition");
        }

        [TestMethod]
        [OldArtboardSize]
        public async Task CreateSymbolFromArtboards()
        {
            // Closes the preview before the transitions are created and the artboards are
            // multi-selected.
            await ClosePreview();
            Artboard artboard1 = SelectedArtboard;
            Artboard artboard2 = await CreateArtboard();
            await CreateTransition(artboard1, artboard2, ActionType.LongPress);
            AssertEquals(artboard1.Actions.Count, 1, "Should have a transition");
            await MultiselectItems(artboard1, artboard2);
            
            // Making a symbol from both artboards removes the LongPress transition between them.
            // Undo must restore it.
            await CreateSymbol("a", false);
            
            AssertEquals(artboard1.Actions.Count, 0, "transition should be removed");
            await Undo();
            AssertEquals(artboard1.Actions.Count, 1, "Transition should be restored");
        }
    }
}
