/*
 * Drives the editor's main scene through simulated clicks, drags and key presses so UI tests can
 * build and inspect documents. Awake chooses the scene and switches off update checks and the
 * multi-window setting. Initialize caches scene objects into fields, and Setup resets the editor
 * to a fresh document before each test. Most helpers perform a UI action, wait, then read the
 * result back from Workspace, often through Workspace.LastCommand or the current selection, so
 * they must run straight after the action that produced that command. Larger helpers such as
 * transitions, scroll groups and TestStructure are built from the smaller select, resize and drag
 * helpers, and the assertion helpers compare floats, vectors and colors within tolerances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Symbols.List;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Exceptions;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Brabedex.Scripts.Commands.RectangleCommands;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.CopyPaste.Commands;
using Assets.Brabedex.Scripts.EditPath;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.UndoRedo.Actions;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Mokus.UnityUtils.Testing.Util;
using Externals.Mokus.UnityUtils.Utils;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.FileMenu;
using Telriren.Utils;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using Rect = UnityEngine.Rect;

namespace Assets.Brabedex.Testing
{
    /// <summary>
    /// Holds cached scene references and async helpers; the protected members are the helper API
    /// that subclasses call, and the public ones are reachable from outside as well.
    /// </summary>
    public class BrabedexTest : TestBehaviour
    {
        /// <summary>
        /// Largest absolute per-channel difference, on the 0–1 Color scale, that
        /// AssertFuzzyEquals(Color, Color) accepts. For example, a red channel of 0.55 against 0.5
        /// passes, while 0.65 against 0.5 fails.
        /// </summary>
        private const float ColorDelta = 0.1f;
        /// <summary>
        /// Subfolder of the streaming assets folder that LoadFromStreamingAssets and
        /// ReadClipboardFromFile read test documents and clipboard text from.
        /// </summary>
        private const string TestDocumentsFolder = "Test";

        protected GameObject ScrollContainer { get; private set; }
        private GameObject _fileToggle;
        private FileContextMenu _fileMenu;
        protected GameObject ArtboardButton { get; private set; }
        protected GameObject RectangleButton { get; private set; }
        private GameObject _createSymbolButton;
        private CreateSymbolDialog _createSymbolDialog;
        protected LibraryView Library { get; private set; }
        private Button _saveButton;
        private Button _saveAsButton;
        private Button _undoButton;
        private Button _redoButton;
        private GameObject _bindingsThumb;
        private ColorPicker _colorPicker;
        private Button _bindButton;
        public Workspace Workspace { get; private set; }
        protected GameObject TextButton { get; private set; }
        protected Actions Actions { get; private set; }
        private Toggle _libraryToggle;
        /// <summary>
        /// These two properties read Workspace on every access, so they return the current selected
        /// artboard and preview artboard rather than the ones present when Initialize ran.
        /// </summary>
        protected Artboard SelectedArtboard => Workspace.SelectedArtboard;
        protected ArtboardPreview ArtboardPreview => Workspace.Preview.Artboard;
        /// <summary>
        /// Looked up by object name on every access instead of being cached in Initialize.
        /// </summary>
        private ColorPropertyView ColorProperty => Get<ColorPropertyView>("ColorProperty", false);
        private DocumentPathView _documentPath;
        protected PropertiesView Properties { get; private set; }
        protected HierarchyAndLibrary HierarchyAndLibrary { get; private set; }

        /// <summary>
        /// Size that Setup applies to the selected artboard for test methods marked with
        /// OldArtboardSizeAttribute.
        /// </summary>
        private static readonly Vector2 OldArtboardSize = new Vector2(200, 300);

        protected override void Awake()
        {
            // Assigned before base.Awake is called, so SceneName is already set while the base
            // setup runs.
            SceneName = BrabedexConstants.MainScene;
            base.Awake();
            if (Debug.isDebugBuild)
            {
                // Changed only in debug builds, so release test runs leave
                // DebugConstants.IsUpdatesEnabled untouched.
                DebugConstants.IsUpdatesEnabled = false;
            }
            // Sets the public static IsMultiWindow field through reflection; for a static field
            // the target argument of SetValue is ignored. If the field is missing, GetField
            // returns null and this line throws a NullReferenceException.
            typeof(PlatformSettings).GetField("IsMultiWindow", BindingFlags.Static | BindingFlags.Public).SetValue(typeof(PlatformSettings), false);
        }

        /// <summary>
        /// Resolves every cached reference once. Later helpers use these fields without looking
        /// them up again, so they depend on this having run. FindObjectOfType returns the first
        /// active object of that type, or null if there is none.
        /// </summary>
        protected override void Initialize()
        {
            ScrollContainer = Get("ScrollableContainer");
            _fileToggle = Get("FileToggle");
            _fileMenu = Get<FileContextMenu>("FileMenu");
            RectangleButton = Get("RectangleButton");
            _createSymbolButton = Get("CreateSymbolButton");
            ArtboardButton = Get("ArtboardButton");
            _createSymbolDialog = Get<CreateSymbolDialog>();
            _documentPath = Get<DocumentPathView>();
            Workspace = Get<Workspace>();
            Actions = Get<Actions>();
            _bindButton = Get<Button>("BindButton");
            _bindingsThumb = Get("DragPanel");
            _colorPicker = Get<ColorPicker>("ColorPicker");
            _saveButton = Get<Button>("SaveButton");
            _saveAsButton = Get<Button>("SaveAsButton");
            _undoButton = Get<Button>("UndoButton");
            _redoButton = Get<Button>("RedoButton");
            Library = Get<LibraryView>();
            _libraryToggle = Get<Toggle>("LibraryToggle");
            TextButton = Get("TextButton");
            Properties = Get<PropertiesView>();
            HierarchyAndLibrary = FindObjectOfType<HierarchyAndLibrary>();
        }

        /// <summary>
        /// Runs before each test in a fixed order. It dismisses the update dialog if shown, forces
        /// the preview into its Window state, hides dialogs, waits, and starts a new file,
        /// discarding unsaved work. Only then can the old-size resize act on the fresh file's
        /// selected artboard.
        /// </summary>
        public override async Task Setup(MethodInfo testMethod)
        {
            if (Workspace.Dialogs.UpdateInstalled.IsVisible)
            {
                await Workspace.Dialogs.UpdateInstalled.CancelButton.SimulateAreaClick();
            }
            Workspace.Preview.States.CurrentState = PreviewState.Window;
            Workspace.Dialogs.Hide();
            await WaitLonger();
            await NewFile();
            await Wait();
            // GetCustomAttributes is the reflection extension on MethodInfo. For marked tests, the
            // selected artboard is resized to 200×300 and the workspace is panned by −200 on y.
            if (testMethod.GetCustomAttributes().Any(a => a is OldArtboardSizeAttribute))
            {
                await ResizeArtboard(OldArtboardSize);
                await MoveWorkspace(y: -200);
            }
        }

        protected async Task LoadFromStreamingAssets(string fileName)
        {
            // Builds streamingAssets/Test/<fileName> and applies the first registered document
            // extension. ChangeExtension replaces an existing extension, so "Sample.txt" becomes
            // "Sample" with the document extension.
            string path = Path.ChangeExtension(
                Path.Combine(Application.streamingAssetsPath, TestDocumentsFolder, fileName),
                BrabedexFileConstants.BrabedexFilesExtensions.First());
            await LoadFile(path);
            await Wait();
        }

        protected async Task LoadFile(string file)
        {
            await Workspace.FileManager.LoadFile(file);
            await Wait();
        }

        /// <summary>
        /// Switches to the library tab, double-clicks the icon of the symbol whose Data.Name
        /// matches, and switches back to the document tab. The final assertion checks that the
        /// workspace is now editing that symbol. Items without Data are skipped by the
        /// null-conditional check.
        /// </summary>
        public async Task EnterSymbol(string symbolName)
        {
            await HierarchyAndLibrary.LibraryToggle.SimulateAreaClick();
            await Workspace.Library.Get<SymbolListViewItem>(i => i.Data?.Name == symbolName).Icon.SimulateAreaDoubleClick();
            await HierarchyAndLibrary.DocumentToggle.SimulateAreaClick();
            AssertInSymbol(symbolName);
        }

        protected void AssertInRoot()
        {
            AssertEquals(Workspace.Current, Workspace.Root, "Should be in Root");
        }

        protected void AssertInSymbol(string symbolName)
        {
            // Passes when the workspace's current container holds the same data object that
            // Symbols.FindByName returns for this name.
            AssertEquals(Workspace.Current.Data, Workspace.Symbols.FindByName(symbolName), $"Should be in {symbolName}");
        }

        /// <summary>
        /// Used right after the alt-click creation helpers and grouping, which leave the new item
        /// as the first selected entry.
        /// </summary>
        protected ItemBase FirstSelected => Workspace.Selection.SelectedItems.FirstOrDefault().Item;

        protected Artboard GetArtboard(string artboardName) => Workspace.Current.Root.FindByName(artboardName);

        protected ItemBase GetPreview(string itemName)
        {
            return GetItem(Workspace.Preview.Artboard, itemName);
        }

        protected T GetPropertyEditor<T>(ItemProperty property) where T : EditorPropertyBase
        {
            return Get<T>(e => e.PropertyName == property.ToString(), false);
        }

        /// <summary>
        /// Converts both rects to screen space and returns true only when the item's whole rect
        /// lies inside the workspace background's rect. Partial overlap returns false.
        /// </summary>
        protected bool IsFullyVisible(RectTransform transform)
        {
            var t = Workspace.Background.RectTransform.GetScreenBounds();
            return t.Contains(transform.GetScreenBounds());
        }

        /// <summary>
        /// Clicks the preview's CloseButton only when the preview is visible, so calling this when
        /// the preview is already closed does nothing.
        /// </summary>
        protected async Task ClosePreview()
        {
            if (Workspace.Preview.States.IsVisible)
            {
                await Workspace.Preview.RectTransform.FindDeepChild("CloseButton", true).SimulateAreaClick();
                await Wait();
            }
        }

        /// <summary>
        /// Mirror of ClosePreview: clicks the top panel's preview toggle only when the preview is
        /// hidden, so it never toggles an open preview shut.
        /// </summary>
        protected async Task OpenPreview()
        {
            if (!Workspace.Preview.States.IsVisible)
            {
                await Workspace.TopPanel.PreviewToggle.SimulateAreaClick();
                await Wait();
            }
        }

        protected ItemBase GetItem(string artboardName, string itemName)
        {
            Artboard artboard = GetArtboard(artboardName);
            return GetItem(artboard, itemName);
        }

        /// <summary>
        /// Uses the artboard of Workspace.SelectedContainer, not SelectedArtboard, so it searches
        /// whichever artboard that container currently refers to.
        /// </summary>
        protected ItemBase GetOnSelectedArtboard(string itemName)
        {
            return GetItem(Workspace.SelectedContainer.Artboard, itemName);
        }

        protected ItemBase GetItem(Artboard artboard, string itemName)
        {
            return artboard.GetByName(itemName);
        }

        protected HierarchyViewComponent GetArtboardButton(string artboardName)
        {
            return GetHierarchyButton(GetArtboard(artboardName));
        }

        protected HierarchyViewComponent GetHierarchyButton(ItemBase item)
        {
            return Workspace.Hierarchy.Get<HierarchyViewComponent>(c => c.WorkspaceItem == item);
        }

        /// <summary>
        /// Drags one item's hierarchy row onto another's; TestStructure uses this to reparent
        /// items.
        /// </summary>
        protected async Task DragButton(ItemBase item, ItemBase to)
        {
            var from = GetHierarchyButton(item);
            var target = GetHierarchyButton(to);
            await from.SimulateDrag(target, MouseButton.Left);
            await Wait();
        }

        /// <summary>
        /// Returns SelectedArtboard after clicking the artboard button, so it relies on the newly
        /// created artboard becoming the selected one.
        /// </summary>
        protected async Task<Artboard> CreateArtboard()
        {
            await ArtboardButton.SimulateAreaClick();
            return SelectedArtboard;
        }

        /// <summary>
        /// Sets the target path directly on FileManager before saving, so no save dialog is
        /// involved.
        /// </summary>
        protected async Task Save(string fileName)
        {
            Workspace.FileManager.SetCurrentFile(fileName);
            await Workspace.FileManager.Save();
        }

        protected async Task ClearSelection()
        {
            Workspace.Selection.ClearSelection();
            await Wait();
        }

        protected async Task SelectAll()
        {
            Workspace.Selection.SelectAll();
            await Wait();
        }

        protected async Task FitToScreen()
        {
            await PressKey(ControlsConstants.FitToScreen);
            await WaitLonger();
        }

        protected async Task SelectArtboard(Artboard artboard)
        {
            await ClickOnArtboardName(artboard);
        }

        /// <summary>
        /// Artboards are selected by clicking the name input field of their focus view rather than
        /// their body.
        /// </summary>
        private async Task ClickOnArtboardName(Artboard artboard)
        {
            await artboard.Container().FocusView.ArtboardName.InputField.SimulateAreaClick();
        }

        protected async Task ImportFile(string fileName)
        {
            String path = Path.Combine(Application.streamingAssetsPath, fileName);
            await Workspace.ImportFile.ImportFiles(new[] { path });
            await Wait();
        }

        /// <summary>
        /// Selects the artboard by clicking its name, then clears its Selectable flag directly
        /// instead of through another click.
        /// </summary>
        protected async Task SetSelectedArtboard(Artboard artboard)
        {
            await SelectArtboard(artboard);
            artboard.Selectable.IsSelected = false;
            await Wait();
        }

        /// <summary>
        /// Selects the content of the parent artboard of the selected artboard, not the selected
        /// artboard itself.
        /// </summary>
        protected async Task MultiselectSelectedArtboardContent()
        {
            await MultiselectArtboardContent(SelectedArtboard.ParentArtboard);
        }

        protected async Task MultiselectArtboardContent(Artboard artboard)
        {
            await MultiselectArtboard(artboard, SelectContentOffset);
        }

        protected async Task MultiselectArtboard(Artboard artboard)
        {
            await MultiselectArtboard(artboard, ArtboardMultiselectOffset);
        }

        /// <summary>
        /// TransformVector of a local unit x vector gives the world length of one local unit, which
        /// is then used as the pixel scale for the offset. For example, a scale of 0.5 with offset
        /// 10 expands the world bounds by 5, and with offset −2 shrinks them by 1.
        /// </summary>
        private async Task MultiselectArtboard(Artboard artboard, int pixelOffset)
        {
            float pixelToCanvasScale = artboard.RectTransform.TransformVector(new Vector3(1, 0, 0)).x;
            await MultiselectArea(artboard.WorldBounds.Expand(pixelToCanvasScale * pixelOffset));
        }

        protected const float GlobalPositionDelta = 0.01f;
        /// <summary>
        /// Negative, so the marquee shrinks inside the artboard bounds for content selection;
        /// ArtboardMultiselectOffset is positive and widens the marquee so it takes in the artboard
        /// itself.
        /// </summary>
        private const int SelectContentOffset = -2;
        private const int ArtboardMultiselectOffset = 10;

        protected Task MultiselectItems(params ItemBase[] items)
        {
            return MultiselectItems(items, ItemMultiselectOffset);
        }

        /// <summary>
        /// Also used as the tolerance when PutInScrollGroup checks the group's shrunken size.
        /// </summary>
        public const float ItemMoveDelta = 3f;

        private const int ItemMultiselectOffset = 2;
        /// <summary>
        /// Treats the two lists as parallel: initialPositions[i] belongs to rectangles[i] and must
        /// exist for every index, or indexing throws ArgumentOutOfRangeException. Example: an
        /// initial position of (10, 5) with offset (3, 0) expects a LocalPosition of (13, 5).
        /// </summary>
        protected void AssertLocalPositionOffset(List<Rectangle> rectangles, List<Vector2> initialPositions,
            Vector2 offset)
        {
            for (var i = 0; i < rectangles.Count; i++)
            {
                Rectangle rectangle = rectangles[i];
                AssertFuzzyEquals(rectangle.LocalPosition, initialPositions[i] + offset,
                    $"Offset should be {offset}");
            }
        }

        /// <summary>
        /// Same parallel-list check as AssertLocalPositionOffset, but compares PositionInArtboard
        /// instead of LocalPosition.
        /// </summary>
        protected void AssertArtboardPositionOffset(List<Rectangle> rectangles, List<Vector2> initialPositions,
            Vector2 offset)
        {
            for (var i = 0; i < rectangles.Count; i++)
            {
                Rectangle rectangle = rectangles[i];
                AssertFuzzyEquals(rectangle.PositionInArtboard, initialPositions[i] + offset,
                    $"Offset should be {offset}");
            }
        }

        /// <summary>
        /// Clears the selection, merges the world corners of all items into one bounds, and expands
        /// it by additionalBounds pixels converted with the workspace's world pixel size. It then
        /// drags a marquee over that area. The default margin of 2 pixels grows the box slightly
        /// around the items.
        /// </summary>
        protected async Task MultiselectItems(IEnumerable<ItemBase> items, float additionalBounds = ItemMultiselectOffset)
        {
            await ClearSelection();
            var bounds = new BoundsRect();
            foreach (ItemBase item in items)
            {
                bounds.AddWorldCorners(item.RectTransform);
            }
            float pixelToCanvasScale = ((RectTransform)Workspace.transform).GetWorldPixelSize();
            var expandedBounds = bounds.ToRect().Expand(pixelToCanvasScale * additionalBounds);
            await MultiselectArea(expandedBounds);
        }

        /// <summary>
        /// Converts the world rect's left-top and right-bottom corners to screen points and
        /// left-drags between them to draw a selection marquee.
        /// </summary>
        protected async Task MultiselectArea(Rect worldArea)
        {
            var from = worldArea.LeftTop().CanvasToScreen();
            var to = worldArea.RightBottom().CanvasToScreen();
            await from.SimulateDragTo(to, MouseButton.Left);
        }

        /// <summary>
        /// Clicks undo while the button is interactable. The counter check runs after each click
        /// and before interactable is read again, so the exception is raised on the click that
        /// brings count to MaxUndoCount.
        /// </summary>
        protected async Task FullUndo()
        {
            var count = 0;
            while (_undoButton.interactable)
            {
                await _undoButton.SimulateAreaClick();
                count++;
                if (count >= TestConstants.MaxUndoCount)
                    throw new TestException("Exceeded max undo count");
            }
        }

        /// <summary>
        /// Unlike FullUndo, this loop has no click cap.
        /// </summary>
        protected async Task FullRedo()
        {
            while (_redoButton.interactable)
            {
                await Redo();
            }
        }

        /// <summary>
        /// Undoes steps actions and then redoes the same number, so a correct history ends in the
        /// starting state.
        /// </summary>
        protected async Task UndoRedo(int steps)
        {
            await Undo(steps);
            await Redo(steps);
        }

        protected async Task FullUndoRedo()
        {
            await FullUndo();
            await FullRedo();
        }

        /// <summary>
        /// Does nothing when steps is zero or negative; Redo(int) below follows the same rule.
        /// </summary>
        protected async Task Undo(int steps)
        {
            var i = 0;
            while (i < steps)
            {
                await Undo();
                i++;
            }
        }

        protected async Task Redo(int steps)
        {
            var i = 0;
            while (i < steps)
            {
                await Redo();
                i++;
            }
        }

        protected async Task Undo()
        {
            await _undoButton.SimulateAreaClick();
        }

        protected async Task Redo()
        {
            await _redoButton.SimulateAreaClick();
        }

        /// <summary>
        /// If the save-changes dialog appears after New, Don't Save is chosen, so unsaved edits are
        /// discarded.
        /// </summary>
        protected async Task NewFile()
        {
            await ClickFileMenu(Messages.FileMenu.New);
            await Wait();
            if (Workspace.Dialogs.SaveChanges.gameObject.activeInHierarchy)
            {
                await Workspace.Dialogs.SaveChanges.DontSaveButton.Button.SimulateAreaClick();
            }
        }

        /// <summary>
        /// Opens the file menu with its toggle, then clicks the item whose Data.Name equals the
        /// given label.
        /// </summary>
        protected async Task ClickFileMenu(string button)
        {
            await _fileToggle.SimulateAreaClick();
            await _fileMenu.Get<BrabedexContextMenuItem>(m => m.Data?.Name == button).SimulateAreaClick();
        }

        /// <summary>
        /// Arms the rectangle tool, then clicks the selected artboard at centerOffset through
        /// TestClicker's Offset, and reads the result from the last command.
        /// </summary>
        protected async Task<Rectangle> CreateRectangleWithOffset(Vector2 centerOffset)
        {
            await RectangleButton.SimulateAreaClick();
            await new TestClicker { Offset = centerOffset }.SimulateClick(SelectedArtboard);
            return GetCreatedRectangle();
        }

        protected async Task<Rectangle> CreateRectangleDefault()
        {
            await RectangleButton.SimulateAreaClick();
            await Wait();
            await SelectedArtboard.SimulateAreaClick();
            await Wait();
            return GetCreatedRectangle();
        }

        /// <summary>
        /// Casts Workspace.LastCommand to AddRectangleCommand, so it throws InvalidCastException if
        /// any other command ran last. It then asserts the item exists and is enumerated by
        /// SelectedArtboard.
        /// </summary>
        private Rectangle GetCreatedRectangle()
        {
            var command = (AddRectangleCommand)Workspace.LastCommand;
            var rectangle = (Rectangle)command.Item;
            AssertNotNull(rectangle, "Rectangle should be created");
            AssertTrue(SelectedArtboard.Any(i => i == rectangle), "GetCreatedRectangle: Artboard contains created rectangle");
            return rectangle;
        }

        /// <summary>
        /// Holds LeftAlt while clicking the rectangle button; the value of FirstSelected is read
        /// before the key press is disposed.
        /// </summary>
        protected async Task<Rectangle> CreateRectangleWithAltClick()
        {
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await RectangleButton.SimulateAreaClick();
                return (Rectangle)FirstSelected;
            }
        }

        protected async Task<TextItem> CreateTextItemWithAltClick()
        {
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await TextButton.SimulateAreaClick();
                return (TextItem)FirstSelected;
            }
        }

        /// <summary>
        /// Holds LeftControl and waits one frame before dragging the AnchorDragAndDropper in the
        /// item's focus view by offset.
        /// </summary>
        protected async Task MovePivot(Item item, Vector2 offset)
        {
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await Wait();
                await item.GetFocusView().GetComponentInChildren<AnchorDragAndDropper>().SimulateDrag(offset, MouseButton.Left);
            }
        }

        /// <summary>
        /// Presses Ctrl+G and treats the first selected item as the new group, cast to Rectangle.
        /// </summary>
        protected async Task<Rectangle> GroupSelectedByKeypress()
        {
            await SimulateKeysPress(KeyCode.LeftControl, KeyCode.G);
            var result = (Rectangle)Workspace.Selection.SelectedItems.First().Item;
            return result;
        }

        protected async Task UngroupWithHotkey()
        {
            await SimulateKeysPress(KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.G);
        }

        /// <summary>
        /// isEmpty is captured before the create click, because the selection changes afterwards.
        /// The new symbol is entered by double-click only when something was selected beforehand,
        /// entering was requested, and the first selected item is a SymbolItem; the as-cast yields
        /// null otherwise.
        /// </summary>
        protected async Task<SymbolItem> CreateSymbol(string symbolName, bool enterCreatedSymbol)
        {
            var isEmpty = Workspace.Selection.IsEmpty;
            await _createSymbolButton.SimulateAreaClick();
            await ProcessSymbolNameDialog(symbolName);
            var symbolItem = Workspace.Selection.SelectedItems.FirstOrDefault()?.Item as SymbolItem;
            if (!isEmpty && enterCreatedSymbol && symbolItem != null)
            {
                await symbolItem.SimulateAreaDoubleClick();
            }

            return symbolItem;
        }

        protected async Task ProcessSymbolNameDialog(string symbolName)
        {
            _createSymbolDialog.SetSymbolName(symbolName);
            await _createSymbolDialog.CreateButton.SimulateAreaClick();
        }

        /// <summary>
        /// stayInDocument is inverted into CreateSymbol's enterCreatedSymbol flag, so passing false
        /// enters the new symbol.
        /// </summary>
        protected async Task<SymbolItem> CreateRectangleSymbol(string symbolName, bool stayInDocument = true)
        {
            Rectangle rectangle = await CreateRectangleWithAltClick();
            Workspace.Selection.SelectItems(new ItemBase[] { rectangle }.ToList());
            SymbolItem result = await CreateSymbol(symbolName, !stayInDocument);
            await Wait();
            return result;
        }

        protected async Task CreateRectangleSymbolDeleteExisting(string symbolName)
        {
            await CreateRectangleSymbolWithDialog(symbolName, ReplaceSymbolAction.Delete);
        }

        protected async Task CreateRectangleSymbolReplaceExisting(string symbolName)
        {
            await CreateRectangleSymbolWithDialog(symbolName, ReplaceSymbolAction.Replace);
        }

        /// <summary>
        /// Cancel is rejected because this flow must confirm the replace dialog. Creating a
        /// rectangle symbol under an existing name is expected to open ReplaceSymbol, where the
        /// Delete or Replace toggle is picked before Yes.
        /// </summary>
        private async Task CreateRectangleSymbolWithDialog(string symbolName, ReplaceSymbolAction action)
        {
            if (action == ReplaceSymbolAction.Cancel)
                throw new Exception("Invalid action type");
            await CreateRectangleSymbol(symbolName, false);
            ReplaceSymbolDialog dialog = Workspace.Dialogs.ReplaceSymbol;
            AssertTrue(dialog.gameObject.activeInHierarchy, null);
            await (action == ReplaceSymbolAction.Delete ? dialog.DeleteToggle : dialog.ReplaceToggle).Background.SimulateAreaClick();
            await dialog.YesButton.Button.SimulateAreaClick();
            // CreateRectangleSymbol was called with false and may have entered the new symbol, so
            // editing returns to the document here.
            Workspace.SymbolsContoller.EditDocument();
            await Wait();
        }

        /// <summary>
        /// Clicks path part 0 of the symbols controller's path, which EditDocument treats as the
        /// document root.
        /// </summary>
        protected async Task EditDocument()
        {
            await Workspace.SymbolsContoller.Path.GetPathPart(0).SimulateAreaClick();
        }

        /// <summary>
        /// Creates one TestsKeyPress per key in the given order, keeps them all alive across one
        /// Wait, then disposes them through ReverseForEach.
        /// </summary>
        protected async Task SimulateKeysPress(params KeyCode[] key)
        {
            List<TestsKeyPress> testPressList = key.Select(k => new TestsKeyPress(k)).ToList();
            await Wait();
            foreach (TestsKeyPress keyPress in testPressList.ReverseForEach())
            {
                keyPress.Dispose();
            }
        }

        protected async Task PressDuplicate()
        {
            await PressKey(ControlsConstants.Duplicate);
        }

        protected async Task PressCopyPaste()
        {
            await PressCopy();
            await PressPaste();
        }

        protected async Task PressCopy()
        {
            await PressKey(ControlsConstants.Copy);
        }

        protected async Task PressGroup()
        {
            await PressKey(ControlsConstants.Group);
        }

        protected async Task PressPaste()
        {
            await PressKey(ControlsConstants.Paste);
        }

        protected async Task PressDelete()
        {
            await PressKey(ControlsConstants.DeleteKeys.First());
        }

        /// <summary>
        /// Builds the list with the main key first, then Alt, Shift, Ctrl and Command in that
        /// order. For example, a combination of Z with Shift and Ctrl on gives [Z, LeftShift,
        /// LeftControl]. All keys are held together for one Wait.
        /// </summary>
        protected async Task PressKey(KeyCombination key)
        {
            var keys = new List<KeyCode>();
            keys.Add(key.Key);
            if (key.Alt == KeyState.On)
            {
                keys.Add(KeyCode.LeftAlt);
            }
            if (key.Shift == KeyState.On)
            {
                keys.Add(KeyCode.LeftShift);
            }
            if (key.Ctrl == KeyState.On)
            {
                keys.Add(KeyCode.LeftControl);
            }
            if (key.Command == KeyState.On)
            {
                keys.Add(KeyCode.LeftCommand);
            }
            await SimulateKeysPress(keys.ToArray());
        }

        /// <summary>
        /// Adds an extra Wait after each press, so repeated presses are spread across separate
        /// frames.
        /// </summary>
        protected async Task PressKey(KeyCode key, int times)
        {
            var i = 0;
            while (i < times)
            {
                await PressKey(key);
                await Wait();
                i++;
            }
        }

        /// <summary>
        /// The key stays held only for the single Wait inside the using block.
        /// </summary>
        protected async Task PressKey(KeyCode key)
        {
            using (new TestsKeyPress(key))
            {
                await Wait();
            }
        }

        /// <summary>
        /// Clicks part 0 of the DocumentPathView cached in Initialize, unlike EditDocument, which
        /// uses the symbols controller's path.
        /// </summary>
        protected async Task ClickGotoDocument()
        {
            await _documentPath.GetPathPart(0).SimulateAreaClick();
        }

        protected async Task ShowLibrary()
        {
            await _libraryToggle.SimulateAreaClick();
        }

        protected async Task ClickHierarchyButton(Rectangle rectangle)
        {
            await GetHierarchyButton(rectangle).SimulateAreaClick();
        }

        /// <summary>
        /// Shows the library and double-clicks the symbol icon to open that symbol.
        /// </summary>
        protected async Task ShowSymbol(string symbolName)
        {
            await ShowLibrary();
            await GetSymbolButton(symbolName).Icon.SimulateAreaClick(MouseClickType.Double);
            await Wait();
        }

        /// <summary>
        /// Clears the selection first, so only the given items end up selected.
        /// </summary>
        protected async Task SelectInHierarchy(params ItemBase[] items)
        {
            await ClearSelection();
            await AddToSelectionInHierarchy(items);
        }

        protected async Task AddToSelectionInHierarchy(params ItemBase[] items)
        {
            // Holds the first HierarchyMultiselectOneByOne key while clicking each item's
            // hierarchy row, so every click adds to the selection.
            using (new TestsKeyPress(ControlsConstants.HierarchyMultiselectOneByOne.First()))
            {
                await Wait();
                foreach (var item in items)
                {
                    await GetHierarchyButton(item).SimulateAreaClick();
                }
            }
        }

        protected async Task<SymbolListViewItem> SelectInLibrary(string symbolName)
        {
            await ShowLibrary();
            var button = GetSymbolButton(symbolName);
            await button.Icon.SimulateAreaClick();
            return button;
        }

        /// <summary>
        /// Only active list items are matched. Unlike EnterSymbol, Data is not null-checked here.
        /// </summary>
        private SymbolListViewItem GetSymbolButton(string symbolName)
        {
            return Workspace.Library.Get<SymbolListViewItem>(i => i.gameObject.activeSelf && i.Data.Name == symbolName);
        }

        /// <summary>
        /// Selects start, then drags the actions icon onto the target artboard; the transition is
        /// then read back from the last command.
        /// </summary>
        protected async Task<ArtboardTransition> CreateDefaultTransition(ItemBase start, Artboard target)
        {
            await SelectItem(start);
            AssertTrue(start.Selectable.IsSelected, "BrabedexTest:CreateDefaultTransition start should be selected");
            await Actions.ActionsIcon.gameObject.SimulateDrag(target.gameObject, MouseButton.Left);
            await Wait();
            return GetLastCommandTransition();
        }

        /// <summary>
        /// Expects the last command's action to be a ToArtboardItemAction; any other type throws
        /// InvalidCastException.
        /// </summary>
        private ArtboardTransition GetLastCommandTransition()
        {
            return (ArtboardTransition)((ToArtboardItemAction)GetLastCommandAction()).GetTransition();
        }

        private ItemActionBase GetLastCommandAction()
        {
            // Requires the last command to be an AddActionCommand, otherwise the cast throws.
            return ((AddActionCommand)Workspace.LastCommand).ItemAction;
        }

        /// <summary>
        /// Holds the first multiselect key while selecting each item, and each SelectItem waits one
        /// frame.
        /// </summary>
        protected async Task SelectItemsByShift(params ItemBase[] items)
        {
            using (new TestsKeyPress(ControlsConstants.MultiselectKeys[0]))
            {
                foreach (ItemBase item in items)
                {
                    await SelectItem(item);
                }
            }
        }

        /// <summary>
        /// Writes the selection directly, with no simulated clicks.
        /// </summary>
        protected async Task ForceSelectItems(params ItemBase[] items)
        {
            Workspace.Selection.SelectItems(items);
            await Wait();
        }

        /// <summary>
        /// Resets the focus manager's click count before clicking. Artboards are then routed to a
        /// click on their name field, and other items are clicked on their area.
        /// </summary>
        protected async Task SelectItem(ItemBase start)
        {
            Workspace.FocusManager.ResetClickCount();
            if (start.ItemType == ItemType.Artboard) await SelectArtboard((Artboard)start);
            else await start.SimulateAreaClick();
            await Wait();
        }

        /// <summary>
        /// Pans by middle-dragging the workspace background by (x, y).
        /// </summary>
        protected async Task MoveWorkspace(float x = 0, float y = 0)
        {
            await Workspace.Background.SimulateDrag(new Vector2(x, y), MouseButton.Middle);
        }

        /// <summary>
        /// The public overload takes the target before the action id and forwards to the private
        /// overload, where the Artboard serves as the drag target component.
        /// </summary>
        protected async Task<ArtboardTransition> CreateTransition(ItemBase start, Artboard target, ActionId id)
        {
            return await CreateTransition(start, id, target);
        }

        protected async Task<ArtboardTransition> CreateTransition(ItemBase start, Artboard target, ActionType type)
        {
            return await CreateTransition(start, new ActionId(type), target);
        }

        /// <summary>
        /// External actions are dropped on Workspace.ExternalActionView instead of an artboard, and
        /// the action's Transition is cast to an external transition.
        /// </summary>
        protected async Task<ArtboardExternalTransition> CreateExternalTransition(ItemBase start, ActionId id)
        {
            return (ArtboardExternalTransition)((ExternalAction)await CreateAction(start, id, Workspace.ExternalActionView)).Transition;
        }

        protected async Task<ArtboardExternalTransition> CreateExternalTransition(ItemBase start, ActionType type)
        {
            return await CreateExternalTransition(start, new ActionId(type));
        }

        protected async Task<ExternalAction> CreateExternalAction(ItemBase start, ActionType type)
        {
            return (ExternalAction)await CreateAction(start, new ActionId(type), Workspace.ExternalActionView);
        }

        private async Task<ArtboardTransition> CreateTransition(ItemBase start, ActionId id, Component dragTarget)
        {
            return (ArtboardTransition)((ToArtboardItemAction)await CreateAction(start, id, dragTarget)).GetTransition();
        }

        /// <summary>
        /// Drags the action toggle returned by StartCreateTransition onto dragTarget. The assertion
        /// confirms an AddActionCommand was recorded before its action is returned.
        /// </summary>
        private async Task<ItemActionBase> CreateAction(ItemBase start, ActionId id, Component dragTarget)
        {
            await (await StartCreateTransition(start, id)).SimulateDrag(dragTarget, MouseButton.Left);
            AssertTrue(Workspace.LastCommand is AddActionCommand, "CreateTransition: Transition should be created");
            return GetLastCommandAction();
        }

        /// <summary>
        /// Clears the selection, selects start, asserts it is selected, and opens the actions menu.
        /// It returns the toggle whose ActionId equals id without clicking it.
        /// </summary>
        protected async Task<ActionToggle> StartCreateTransition(ItemBase start, ActionId id)
        {
            await ClearSelection();
            await SelectItem(start);
            AssertTrue(start.Selectable.IsSelected, "CreateTransition: Start should be selected");
            await Wait();
            await Actions.ActionsIcon.gameObject.SimulateAreaClick();
            return Actions.Get<ActionToggle>(t => t.ActionId == id);
        }

        protected async Task CreateArtboards(int count)
        {
            var i = 0;
            while (i < count)
            {
                await CreateArtboard();
                i++;
            }
        }

        /// <summary>
        /// The movement property view is chosen by axis, DragHorizontalProperty for X and
        /// DragVerticalProperty otherwise, and set to type, with Scroll as the default.
        /// </summary>
        protected async Task SetScroll(Rectangle rectangle, Axis axis, MovementType type = MovementType.Scroll)
        {
            await SelectItem(rectangle);
            string propertyName = axis == Axis.X ? "DragHorizontalProperty" : "DragVerticalProperty";
            Get<DragPropertyView>(propertyName).SetValue(type);
            await Wait();
        }

        /// <summary>
        /// Each rectangle is alt-created and then dragged offset units in a direction that steps by
        /// 360/count degrees. For count 8 the angles are 0°, 45°, and so on up to 315°. A count of
        /// 0 returns an empty list before any division.
        /// </summary>
        protected async Task<List<Rectangle>> CreateRectanglesCircle(int count, float offset = 80)
        {
            var result = new List<Rectangle>();
            var i = 0;
            while (i < count)
            {
                Rectangle rectangle = await CreateRectangleWithAltClick();
                result.Add(rectangle);
                float degree = 360f / count * i;
                Vector2 moveVector = VectorUtil.ToVector(offset, degree.DegreesToRadians());
                await rectangle.SimulateDrag(moveVector, MouseButton.Left);
                i++;
            }
            return result;
        }

        /// <summary>
        /// Rectangle i is dragged by offset × i, so the first stays in place, the second moves by
        /// offset and the third by twice offset. With a null offset no rectangle is moved.
        /// </summary>
        protected async Task<List<Rectangle>> CreateRectangles(int count, Vector2? offset = null)
        {
            var result = new List<Rectangle>();
            var i = 0;
            while (i < count)
            {
                Rectangle rectangle = await CreateRectangleWithAltClick();
                result.Add(rectangle);
                if (offset != null)
                {
                    await rectangle.SimulateDrag(offset.Value * i, MouseButton.Left);
                }

                i++;
            }
            return result;
        }

        protected async Task ResizeArtboard(float x, float y)
        {
            await ResizeArtboard(SelectedArtboard, new Vector2(x, y), null, false);
        }

        protected async Task ResizeArtboard(Vector2 newSize)
        {
            await ResizeArtboard(SelectedArtboard, newSize, null, false);
        }

        /// <summary>
        /// Drags the bottom-right sizing handle by default, since right plus down is (1, −1). The
        /// drag is the size change times the zoom, with y negated so that added height produces a
        /// negative y drag. Example: 400×300 to 200×300 at zoom 2 gives (−400, 0).
        /// </summary>
        protected async Task ResizeArtboard(Artboard artboard, Vector2 newSize, Vector2? direction = null, bool isSymmetrical = false)
        {
            await SelectArtboard(artboard);
            Vector2 resizeDirection = direction ?? Vector2.right + Vector2.down;
            await Wait();
            var resizeItem = Get<SizingRect>(r => r.Direction == resizeDirection && r.gameObject.activeInHierarchy, false);
            Vector2 worldOffset = (newSize - artboard.SizeAbs) * Workspace.ScrollableContainer.Zoom;
            worldOffset.y = -worldOffset.y;
            if (isSymmetrical)
            {
                // Holds the first symmetrical-resize key so the drag resizes around the center.
                using (new TestsKeyPress(ControlsConstants.SymmetricalResizeKeys.First()))
                {
                    await resizeItem.gameObject.SimulateDrag(worldOffset, MouseButton.Left);
                }
            }
            else
            {
                await resizeItem.gameObject.SimulateDrag(worldOffset, MouseButton.Left);
            }
        }

        /// <summary>
        /// Drags the (1, −1) handle by the width change and the negated height change, with no zoom
        /// factor, unlike ResizeArtboard. Example: 100×50 to 150×80 drags by (50, −30).
        /// </summary>
        protected async Task ResizeItem(ItemBase item, Vector2 size)
        {
            await ResizeItem(item, new Vector2(1, -1), new Vector2(size.x - item.SizeAbs.x, -(size.y - item.SizeAbs.y)));
        }

        /// <summary>
        /// Selects the item with the child-selection keys held; ResizeItem then selects it again
        /// through SelectItem, this time without those keys.
        /// </summary>
        protected async Task ResizeDeepItem(ItemBase item, float? width, float? height)
        {
            await SelectDeepItem(item);
            await ResizeItem(item, item.SignedSize.Set(width, height));
        }

        protected async Task SelectDeepItem(ItemBase item)
        {
            using (new TestsKeyPress(ControlsConstants.SelectChildItemKeys))
            {
                await SelectItem(item);
            }
        }

        protected Task RotateItem(Item item, Vector2 dragOffset)
        {
            return RotateItem(item, Vector2.one, dragOffset);
        }

        /// <summary>
        /// Holds LeftControl and waits so the rotation handles are available, then drags the
        /// RotaterPoint whose Direction equals directionPoint (default Vector2.one).
        /// </summary>
        protected async Task RotateItem(Item item, Vector2 directionPoint, Vector2 dragOffset)
        {
            using (new TestsKeyPress(KeyCode.LeftControl))
            {
                await Wait();
                await item.GetComponent<ItemEditContainer>().FocusView.Get<RotaterPoint>(r => r.Direction == directionPoint)
                    .SimulateDrag(dragOffset, MouseButton.Left);
            }
        }

        protected async Task ResizeItem(ItemBase item, float? width, float? height)
        {
            Vector2 signedSize = item.SignedSize;
            signedSize = signedSize.Set(width, height);
            await ResizeItem(item, signedSize);
        }

        protected async Task ResizeItem(ItemBase item, Vector2 direction, Vector2 offset)
        {
            await SelectItem(item);
            await ResizeSelectedItem(direction, offset);
        }

        /// <summary>
        /// Waits before searching for the active SizingRect with the matching Direction, then drags
        /// it by the raw offset.
        /// </summary>
        protected async Task ResizeSelectedItem(Vector2 direction, Vector2 offset)
        {
            await Wait();
            await Get<SizingRect>(r => r.Direction == direction && r.gameObject.activeInHierarchy, false)
                .gameObject.SimulateDrag(offset, MouseButton.Left);
        }

        /// <summary>
        /// Uses a fixed 0.0001 tolerance, while the float AssertFuzzyEquals uses
        /// WorkspaceConstants.MinMovementDifference.
        /// </summary>
        protected void AssertNotFuzzyEquals(float source, float target, string message = null)
        {
            AssertFalse(source.FuzzyEquals(target, 0.0001f), message);
        }

        protected void AssertNotFuzzyEquals(Vector2 source, Vector2 target, string message = null)
        {
            AssertNotFuzzyEquals(source, target, WorkspaceConstants.MinMovementDifference, message);
        }

        protected void AssertFuzzyEquals(Vector2 source, Vector2 target, string message = null)
        {
            AssertFuzzyEquals(source, target, WorkspaceConstants.MinMovementDifference, message);
        }

        protected void AssertFuzzyEquals(float source, float target, string message = null)
        {
            AssertFuzzyEquals(source, target, WorkspaceConstants.MinMovementDifference, message);
        }

        /// <summary>
        /// Takes the largest absolute difference over r, g, b and alpha and compares it with 0
        /// within ColorDelta. Example: (1, 0, 0, 1) against (0.95, 0.08, 0, 1) gives 0.08 and
        /// passes.
        /// </summary>
        public void AssertFuzzyEquals(Color a, Color b, string message = null)
        {
            var maxDelta = Maths.Max(
                MathExtensions.Abs(a.r - b.r), 
                MathExtensions.Abs(a.g - b.g), 
                MathExtensions.Abs(a.b - b.b),
                MathExtensions.Abs(a.a - b.a));
            AssertFuzzyEquals(maxDelta, 0, ColorDelta, message);
        }
        /// <summary>
        /// Both values are logged before asserting, so a failure's log shows what was compared.
        /// </summary>
        protected void AssertFuzzyEquals(float source, float target, float delta, string message = null)
        {
            bool fuzzyEquals = source.FuzzyEquals(target, delta);
            if (!fuzzyEquals)
            {
                Debug.LogError($"value1: {source} != value2: {target}");
            }
            AssertTrue(fuzzyEquals, message);
        }

        protected void AssertFuzzyEquals(Vector2 source, Vector2 target, float diff, string message = null)
        {
            bool fuzzyEquals = source.FuzzyEquals(target, diff);
            if (!fuzzyEquals)
            {
                Debug.LogError($"{source} != {target} maxDiff: {diff}");
            }
            AssertTrue(fuzzyEquals, message);
        }

        protected void AssertNotFuzzyEquals(Vector2 source, Vector2 target, float diff, string message = null)
        {
            bool fuzzyEquals = source.FuzzyEquals(target, diff);
            if (fuzzyEquals)
            {
                Debug.LogError($"{source} == {target} maxDiff: {diff}");
            }
            AssertFalse(fuzzyEquals, message);
        }

        protected async Task SimulateHierarchyClick(ItemBase rectangle)
        {
            await GetHierarchyButton(rectangle).SimulateAreaClick();
        }

        /// <summary>
        /// Calls CopyPaste.Duplicate directly instead of the keyboard shortcut, and returns each
        /// duplicate's pasted item.
        /// </summary>
        protected async Task<List<ItemBase>> Duplicate()
        {
            List<ItemBase> result = Workspace.CopyPaste.Duplicate().Duplicates.Select(i => i.PastedItem).ToList();
            await Wait();
            return result;
        }

        /// <summary>
        /// ReadPixels copies the camera's pixel rect from the active render target into an RGB24
        /// texture without mipmaps, and Apply uploads the pixels.
        /// </summary>
        private Texture2D GetScreenshot()
        {
            Rect rect = CameraUtil.Main.pixelRect;
            var screenshot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(rect, 0, 0, false);
            screenshot.Apply(false);
            return screenshot;
        }

        /// <summary>
        /// Right-clicks the target, asserts that the context menu opened, then clicks the named
        /// items one after another. This allows a path through nested entries.
        /// </summary>
        protected async Task ClickContextMenu(Component target, params string[] menuNames)
        {
            await new TestClicker { Button = MouseButton.Right }.SimulateClick(target);
            AssertTrue(Workspace.ContextMenu.IsVisible, "Context menu should appear");
            foreach (var menuItemName in menuNames)
            {
                await Workspace.ContextMenu.Get<ContextMenuItem>(c => c.Data?.Name == menuItemName).SimulateAreaClick();
            }
        }

        protected async Task EditBindings()
        {
            await _bindButton.SimulateAreaClick();
        }

        /// <summary>
        /// Drags horizontally by the difference between value × 2.5 and the thumb's current local
        /// x. For example, value 100 with the thumb at x = 40 drags by 210.
        /// </summary>
        protected async Task MoveBindingsThumb(float value)
        {
            float remainder = value * 2.5f - _bindingsThumb.transform.localPosition.x;
            await _bindingsThumb.SimulateDrag(new Vector2(remainder, 0), MouseButton.Left);
        }

        /// <summary>
        /// Opens the color picker through the color property's click area, then sets Color32
        /// directly instead of dragging picker controls.
        /// </summary>
        protected async Task ChangeColor(Color32 color)
        {
            await ColorProperty.ClickArea.SimulateAreaClick();
            _colorPicker.Color32 = color;
            await Wait();
        }

        /// <summary>
        /// Alt-drags the (1, 1) handle by 100 along the chosen axis to enlarge the new rectangle,
        /// then wraps it in a scroll group.
        /// </summary>
        protected async Task<Rectangle> CreateScrollGroup(Axis axis, MovementType movementType = MovementType.Scroll)
        {
            Rectangle rectangle = await CreateRectangleWithAltClick();
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await ResizeSelectedItem(Vector2.one, Vector2.zero.Set(100, axis));
            }
            return await PutInScrollGroup(rectangle, axis, movementType);
        }

        /// <summary>
        /// Groups the selection, then alt-drags the group's handle on that axis by −100. The
        /// assertion expects the group to end up 200 smaller than the rectangle along that axis,
        /// within ItemMoveDelta, before its movement type is set.
        /// </summary>
        protected async Task<Rectangle> PutInScrollGroup(Rectangle rectangle, Axis axis, MovementType movementType = MovementType.Scroll)
        {
            Rectangle group = await GroupSelectedByKeypress();
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                await ResizeSelectedItem(Vector2.zero.Set(1, axis), Vector2.zero.Set(-100, axis));
            }
            AssertFuzzyEquals((rectangle.SizeAbs - group.SizeAbs).Get(axis), 200, ItemMoveDelta, "Group should be 200 pixels smaller");
            await SetScroll(group, axis, movementType);
            return group;
        }

        protected async Task<Artboard> DuplicateArtboard(Artboard artboard)
        {
            await SelectArtboard(artboard);
            await PressDuplicate();
            // Requires the last command to be a DuplicateCommand and returns its first pasted item
            // as the artboard copy.
            return (Artboard)((DuplicateCommand)Workspace.LastCommand).Duplicates.First().PastedItem;
        }

        /// <summary>
        /// Each iteration creates a symbol from the current selection without entering it. Nesting
        /// depends on CreateSymbol leaving the new symbol selected for the next pass.
        /// </summary>
        protected async Task CreateNestedSymbols(string[] symbolNames)
        {
            foreach (string symbolName in symbolNames)
            {
                await CreateSymbol(symbolName, false);
            }
        }

        protected void ReadClipboardFromFile(string fileName)
        {
            // Loads streamingAssets/Test/<fileName>.txt into the system clipboard so a later paste
            // uses its text.
            GUIUtility.systemCopyBuffer = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, TestDocumentsFolder + "/" + fileName + ".txt"));
        }

        /// <summary>
        /// The parent is dragged 100 along x before the child is created, so the two start at
        /// different positions. The child's hierarchy row is then dropped onto the parent's.
        /// </summary>
        protected async Task<Tuple<Rectangle, Rectangle>> CreateNestedRectangles()
        {
            Rectangle parent = await CreateRectangleWithAltClick();
            await parent.SimulateDrag(100, 0, MouseButton.Left);
            Rectangle child = await CreateRectangleWithAltClick();
            HierarchyViewComponent parentButton = GetHierarchyButton(parent);
            await GetHierarchyButton(child).SimulateDrag(parentButton, MouseButton.Left);
            return new Tuple<Rectangle, Rectangle>(parent, child);
        }

        /// <summary>
        /// Same drag as DragButton, but with no Wait afterwards.
        /// </summary>
        protected async Task MakeParent(ItemBase item, ItemBase parent)
        {
            var button1 = GetHierarchyButton(item);
            var button2 = GetHierarchyButton(parent);
            await button1.SimulateDrag(button2, MouseButton.Left);
        }

        protected async Task<TestStructure> CreateTestStructure()
        {
            var testStructure = new TestStructure(this);
            await testStructure.Create();
            return testStructure;
        }

        /// <summary>
        /// Builds this tree from eight rectangles: Parent1 holds Child1_1, Child1_2 and Child1_3;
        /// Child1_1 holds GrandChild1_1_1 and GrandChild1_1_2; Parent2 holds Child2_1. Items keeps
        /// creation order.
        /// </summary>
        protected class TestStructure
        {
            private readonly BrabedexTest _test;
            public Rectangle Parent1 { get; private set; }
            public List<Rectangle> Items { get; private set; }
            public Rectangle GrandChild1_1_2 { get; set; }
            public Rectangle GrandChild1_1_1 { get; set; }
            public Rectangle Child1_1 { get; set; }
            public Rectangle Child1_2 { get; set; }
            public Rectangle Child1_3 { get; set; }
            public Rectangle Parent2 { get; set; }
            public Rectangle Child2_1 { get; set; }

            public TestStructure(BrabedexTest test)
            {
                _test = test;
            }

            /// <summary>
            /// Rectangles are created on a circle of radius 80 so their hierarchy rows exist before
            /// reparenting. Child1_1 is attached to Parent1 before its own children are dropped
            /// onto it.
            /// </summary>
            public async Task Create()
            {
                Items = await _test.CreateRectanglesCircle(8, 80);
                Parent1 = Items[0];
                Child1_1 = Items[1];
                await _test.DragButton(Child1_1, Parent1);
                GrandChild1_1_1 = Items[2];
                await _test.DragButton(GrandChild1_1_1, Child1_1);
                GrandChild1_1_2 = Items[3];
                await _test.DragButton(GrandChild1_1_2, Child1_1);
                Child1_2 = Items[4];
                await _test.DragButton(Child1_2, Parent1);
                Child1_3 = Items[5];
                await _test.DragButton(Child1_3, Parent1);
                Parent2 = Items[6];
                Child2_1 = Items[7];
                await _test.DragButton(Child2_1, Parent2);
            }

            /// <summary>
            /// Uses deep selection because the targets are nested. Parent2 receives a negative
            /// width as its signed size.
            /// </summary>
            public async Task Resize()
            {
                await _test.ResizeDeepItem(GrandChild1_1_1, 120, 30);
                await _test.ResizeDeepItem(GrandChild1_1_2, 20, 60);
                await _test.ResizeDeepItem(Child1_3, 40, 90);
                await _test.ResizeDeepItem(Parent2, -40, 50);
            }
        }

        protected ItemBase GetPreviewItem(ItemBase item)
        {
            return Workspace.Preview.Artboard.GetCorrespondingItem(item);
        }

        /// <summary>
        /// Starts the binding with StartCreatingBindings, which colors the bound item red, then
        /// changes the color and asserts that X-axis bindings exist. The Color argument converts
        /// implicitly to the Color32 parameter of ChangeColor, which quantizes each channel to a
        /// byte.
        /// </summary>
        protected async Task<Color> CreateColorBinding(Rectangle rectangle, ItemBase boundItem, Color targetColor, bool shouldAwait = false)
        {
            Color initialColor = await StartCreatingBindings(rectangle, boundItem);
            await ChangeColor(targetColor);
            await Wait();
            AssertFalse(rectangle.GetBindings(Axis.X).IsEmpty, "Binding should be created");
            return initialColor;
        }

        /// <summary>
        /// Sets the rectangle to drag horizontally and paints the bound item red so a later color
        /// change is visible. It then opens bindings, moves the thumb for value 100, selects the
        /// bound item and returns red as the initial color.
        /// </summary>
        protected async Task<Color> StartCreatingBindings(Rectangle rectangle, ItemBase boundItem)
        {
            rectangle.Horizontal = MovementType.Drag;
            var initialColor = Color.red;
            boundItem.Color = initialColor;
            await rectangle.SimulateAreaClick();
            await EditBindings();
            await Wait();
            await MoveBindingsThumb(100);
            await SelectItem(boundItem);
            AssertTrue(boundItem.Selectable.IsSelected, "Should be selected");
            return initialColor;
        }
    }
}
