/*
 * Central controller of the editor scene. Awake collects the panels and managers it drives from
 * sibling, child and own components, and creates the CommandsManager. It then tracks which Symbol
 * is being edited and runs edits as commands through that manager, with undo and redo. After each
 * change it marks the preview dirty and raises CommandsChangeEvent. New, Load and Clear rebuild
 * the root symbol data. Quitting is deferred until FileManager agrees, after which Update performs
 * the forced quit.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Assets.Brabedex.Scripts.Bindings;
using Assets.Brabedex.Scripts.Commands;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Commands.RectangleCommands;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.CopyPaste;
using Assets.Brabedex.Scripts.CopyPaste.Items;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Hierarchy;
using Assets.Brabedex.Scripts.Import;
using Assets.Brabedex.Scripts.Import.Windows;
using Assets.Brabedex.Scripts.Library;
using Assets.Brabedex.Scripts.Measurement;
using Assets.Brabedex.Scripts.PSD;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.Animations;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.ExternalEvents;
using Assets.Brabedex.Scripts.UI.Hierarchy;
using Assets.Brabedex.Scripts.UI.Menu;
using Assets.Brabedex.Scripts.UI.Popups;
using Assets.Brabedex.Scripts.UI.Scrolling;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UndoRedo;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.Preview.Serialization;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.WorkspaceTransitions;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Platforms;
using Brabedex.Scripts.AdobeXDImport;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.Database.Updates;
using Brabedex.Scripts.Notification;
using Brabedex.Scripts.Serialization;
using Brabedex.Scripts.SketchImport;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.ContextMenu;
using Brabedex.Scripts.UI.Layers;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityUtils;
using Assets.Telriren.UnityUtils.InputProcessing;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Externals.Telriren.UnityUtils.Performance;
using Externals.Mokus.UnityUtils.Extensions;
using Externals.Telriren.UnityUtils.Threading;
using Mokus2D.Effects.Tweening;
using Brabedex.Scripts;
using static Assets.Brabedex.Scripts.Constants.BrabedexConstants;
using static Assets.Brabedex.Scripts.Texts.Messages.Warnings;
using static Assets.Brabedex.Scripts.Constants.BrabedexConfig;
using static Assets.Telriren.UnityTools.UnityExtensions.IEnumerableExtensions;

namespace Assets.Brabedex.Scripts.UI
{
	/// <summary>
	/// Receives pointer events to start and stop workspace scrolling by drag and to clear the
	/// selection on background clicks.
	/// </summary>
	public class Workspace : WorkspaceBase, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Created in Awake. Commands go through ExecuteCommand, Undo and Redo, and its ChangeEvent
		/// is routed to OnCommandsChange.
		/// </summary>
		private CommandsManager _commandsManager;
		/// <summary>
		/// Symbol whose artboards are currently shown. Assign it through the Current setter so the
		/// previous symbol is detached first.
		/// </summary>
		private Symbol _current;
		/// <summary>
		/// Data of the top-level symbol. Root reads its cached symbol, so Root is null until
		/// SetRoot or NewProject assigns this.
		/// </summary>
		private SymbolData _rootData;
		private MouseDragger _scrollAreaDragger;
		private WorkspaceData _data;
		/// <summary>
		/// Set by ForceQuit. While it is true, Update calls DoForceQuit every frame, and
		/// OnApplicationWantsToQuit lets the quit proceed.
		/// </summary>
		private bool _forceQuit;
		private int _editSymbolStep = 0;
		private NotificationPanel _notification;
		private RectTransform _rectTransform;
		public TextItem EditingText;
		public bool IsDraggingItem;

		public TransitionsContainerView Transitions { get; private set; }

		public ArtboardsVisibilityBehaviour ArtboardsVisibility { get; private set; }
		/// <summary>
		/// Static so it is readable without an instance. ProcessQuit sets it and resets it if
		/// saving is declined; OnDestroy skips teardown while it is true.
		/// </summary>
		public static bool IsApplicationQuiting { get; private set; }
		public SelectionManager Selection { get; private set; }
		public FocusManager FocusManager { get; private set; }
		public WorkspaceBackground Background { get; private set; }
		public CopyPasteManager CopyPaste { get; private set; }
		public TopPanel TopPanel { get; private set; }
		public Transform SizingElements { get; private set; }
		public Transform FocusViews { get; private set; }
		public GuideLines SnapGuides { get; private set; }
		public MeasurementGuides Measurement { get; private set; }
		public ScrollableContainer ScrollableContainer { get; private set; }
		public WorkspaceContextMenu ContextMenu { get; private set; }
		public PreviewPanel Preview { get; private set; }
		public TargetManager TargetManager { get; private set; }
		public SymbolTargetManager SymbolTarget { get; private set; }
		public Actions Actions { get; private set; }
		public HierarchyView Hierarchy { get; private set; }
		public LibraryView Library { get; private set; }
		public AnimationsPanel AnimationsPanel { get; private set; }
		public ImportFile ImportFile { get; private set; }
		public BindingsView Bindings { get; private set; }
		public PropertiesChanger PropertiesChanger { get; private set; }

		public ModalDialogs Dialogs => RootLayer.Dialogs;
		public SymbolsContoller SymbolsContoller { get; private set; }

		public override Symbol Root => _rootData?.GetCachedSymbol();
		public Transform DeletedItems { get; private set; }
		public FileManager FileManager { get; private set; }
		public DeleteManager DeleteManager { get; private set; }
		public Multiselection Multiselection { get; private set; }
		public PopupsView Popups { get; private set; }
		public MultipleItemsContextMenu ItemsContextMenu { get; private set; }
		public SharedContextMenuItems SharedContextMenu { get; private set; }
		public NotificationView NotificationView => _notification.NotificationView;
		public RectTransform DragArea { get; private set; }
		public ItemsCreator ItemsCreator { get; private set; }
		public bool IsDraggingPressed => ControlsUtil.IsDraggingWorkspace;
		/// <summary>
		/// Selection is off while the drag-scroll control is held or ItemsCreator is in creation
		/// mode.
		/// </summary>
		public bool IsSelectionDisabled => IsDraggingPressed || ItemsCreator.IsCreationMode;

		/// <summary>
		/// True only when no command has run, no symbols exist, and the root is either missing or
		/// has one artboard with no children. For example: step 0, no symbols, and one artboard
		/// with 0 children gives true.
		/// </summary>
		public bool IsEmptyFile => CommandStep == 0 && Symbols.Symbols.Count == 0 && (Root == null || Root.ArtboardsCount == 1 && SelectedArtboard.ChildrenCount == 0);

		public int CommandStep => _commandsManager.Step;
		public Command LastCommand => _commandsManager.LastCommand;
		public bool IsContainingMouse => _rectTransform.ContainsCurrentMousePoint();

		/// <summary>
		/// The equality check stops re-selecting the same symbol from resetting selection. The old
		/// symbol ends editing, is unsubscribed and gets its artboards back before ForceEditSymbol
		/// attaches the new one.
		/// </summary>
		public Symbol Current
		{
			get => _current;
			private set {
				if (_current == value) return;
				Selection.ClearSelection();
				SelectedContainer = null;
				if (_current != null)
				{
					_current.EndEdit();
					_current.Root.ArtboardsChangeEvent -= OnCurrentArtboardsChange;
					_current.TakeBackArtboards();
				}
				ForceEditSymbol(value);
			}
		}
		public Artboard TargetArtboard => TargetManager.TargetArtboard;

		public CreateExternalActionView ExternalActionView { get; private set; }
		public Root RootLayer { get; private set; }
		public SymbolPopup SymbolPopup { get; private set; }
		public SketchImport SketchImport { get; private set; }
		public XDImport XDImport { get; private set; }

		/// <summary>
		/// Setting goes through SelectArtboard, so a real change also marks the preview dirty. Null
		/// is accepted and clears the selection.
		/// </summary>
		public ArtboardEditContainer SelectedContainer
		{
			get {
				return ScrollableContainer.SelectedContainer;
			}
			set { SelectArtboard(value); }
		}

		public Artboard SelectedArtboard => SelectedContainer?.Artboard;
		
		/// <summary>
		/// The getter reads only Background. The setter pushes the same flag to the top panel,
		/// background, artboard dimming and transitions so they stay in step.
		/// </summary>
		public bool IsEditingBindings
		{
			get { return Background.IsEditingBindings; }
			set {
				TopPanel.IsEditingBindings = value;
				Background.IsEditingBindings = value;
				ScrollableContainer.IsArtboardsDimmed = value;
				Transitions.IsEditingBindings = value;
			}
		}

		/// <summary>
		/// Drag scrolling starts only when the press lands inside this rect while the drag control
		/// is held. A press on the bare background also tries to clear the selection.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			if (_rectTransform.ContainsScreenPoint(eventData.position) && IsDraggingPressed)
			{
				_scrollAreaDragger.IsDragging = true;
			}

			if (IsOnBackground(eventData))
			{
				Selection.TryClearSelection(eventData);
			}
		}

		/// <summary>
		/// Releasing the right button keeps a drag going. Update also stops the drag once the drag
		/// control is no longer held.
		/// </summary>
		public void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Right)
			{
				_scrollAreaDragger.IsDragging = false;
			}
		}

		/// <summary>
		/// Resolves the artboard's container and defers to the container overload.
		/// </summary>
		public void SelectArtboard(Artboard artboard, bool refreshPreview = true)
		{
			SelectArtboard(artboard.Container(), refreshPreview);
		}

		/// <summary>
		/// Does nothing when the container is already selected, so the preview is not dirtied
		/// again.
		/// </summary>
		public void SelectArtboard(ArtboardEditContainer container, bool refreshPreview = true)
		{
			if (ScrollableContainer.SelectedContainer != container)
			{
				ScrollableContainer.SelectedContainer = container;
				if (refreshPreview)
				{
					Preview.SetDirty();
				}
			}
		}

		public event Action<ItemBase> ArtboardsChangeEvent;

		public event Action NewProjectEvent;

		public event Action<Command> CommandsChangeEvent;

		/// <summary>
		/// Unlike the Current setter, this skips the equality check and does not end editing of the
		/// previous symbol. The new symbol's artboard size is applied to both preview and scroll
		/// container before its artboards are shown, and its first artboard is selected. Hierarchy
		/// is updated even when value is null.
		/// </summary>
		public void ForceEditSymbol(Symbol value)
		{
			Selection.ClearSelection();
			SelectedContainer = null;
			_current = value;
			if (_current != null)
			{
				_current.StartEdit();
				_current.Root.ArtboardsChangeEvent += OnCurrentArtboardsChange;
				Preview.ResizeAndAdjustArtboard(Current.Properties.ArtboardSize);
				ScrollableContainer.ArtboardSize = Current.Properties.ArtboardSize;
				ShowCurrentArtboards();
				SelectedContainer = _current.Root.First().Container();
			}
			Hierarchy.Edit(_current);
		}

		/// <summary>
		/// True only when the topmost raycast hit is the background object itself, not an item
		/// lying on it.
		/// </summary>
		public bool IsOnBackground(PointerEventData eventData)
		{
			return eventData.pointerCurrentRaycast.gameObject == Background.gameObject;
		}

		public void ShowCurrentArtboards()
		{
			ScrollableContainer.ShowArtboards(_current);
		}

#region SystemCallbacks

		/// <summary>
		/// Resolves every dependency once. Selection and the CommandsManager exist before
		/// CopyPasteManager, PropertiesChanger and FileManager, which all receive this instance.
		/// Some panels are forced visible or hidden here as their starting state.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			Application.targetFrameRate = TargetFramerate;
			BrabedexFileDialog.Initialize(GetComponentInParent<BackgroundFPSSwitcher>());
			PsdImport.Initialize();
			CaptureConstants.Initialize();
			RootLayer = GetComponentInParent<Root>();
			Selection = gameObject.ForceComponent<SelectionManager>();
			Multiselection = GetComponent<Multiselection>();
			_commandsManager = new CommandsManager();
			_commandsManager.ChangeEvent += OnCommandsChange;
			CopyPaste = new CopyPasteManager(this);
			TopPanel = GetComponentInSibling<TopPanel>(false);
			AnimationsPanel = GetComponentInSibling<AnimationsPanel>();
			AnimationsPanel.IsVisible = true;
			SharedContextMenu = new SharedContextMenuItems(this);
			ItemsContextMenu = new MultipleItemsContextMenu(this);
			Bindings = GetComponentInSibling<BindingsView>();
			Bindings.IsVisible = true;
			DeleteManager = GetComponent<DeleteManager>();
			_scrollAreaDragger = GetComponentInChildren<MouseDragger>();
			Background = GetComponentInChildren<WorkspaceBackground>();
			_rectTransform = GetComponent<RectTransform>();
			ScrollableContainer = GetComponentInChildren<ScrollableContainer>();
			FocusViews = transform.Find(nameof(FocusViews));
			SizingElements = transform.Find(nameof(SizingElements));
			SnapGuides = GetComponentInChildren<GuideLines>();
			Measurement = GetComponentInChildren<MeasurementGuides>();
			FocusManager = GetComponent<FocusManager>();
			Transitions = GetComponentInChildren<TransitionsContainerView>();
			Preview = GetComponentInSibling<PreviewPanel>(false);
			Hierarchy = GetComponentInSibling<HierarchyView>();
			Library = GetComponentInSibling<LibraryView>();
			Hierarchy.IsVisible = true;
			Library.IsVisible = false;
			TargetManager = GetComponent<TargetManager>();
			SymbolTarget = GetComponent<SymbolTargetManager>();
			SymbolPopup = GetComponentInSibling<SymbolPopup>();
			SymbolPopup.IsVisible = true;
			ImportFile = GetComponent<ImportFile>();
			_notification = GetComponentInSibling<NotificationPanel>();
			_notification.IsVisible = true;
			DragArea = (RectTransform)transform.parent.Find(nameof(DragArea));
			PropertiesChanger = new PropertiesChanger(this);
			SymbolsContoller = GetComponent<SymbolsContoller>();
			// Transforms parented under this inactive object stay inactive. Clear destroys them
			// through DestroyDeleted, and OnDestroy destroys the holder itself.
			var dItems = new GameObject("DeletedItems") {active = false};
			DeletedItems = dItems.transform;
			FileManager = new FileManager(this);
			ExternalActionView = GetComponentInChildren<CreateExternalActionView>(true);
			ExternalActionView.IsVisible = false;
			ContextMenu = GetComponentInSibling<WorkspaceContextMenu>(false);
			Actions = GetComponentInChildren<Actions>();
			Actions.IsVisible = true;
			Popups = GetComponentInSibling<PopupsView>();
			Popups.IsVisible = true;
			ItemsCreator = GetComponent<ItemsCreator>();
			SketchImport = GetComponent<SketchImport>();
			XDImport = GetComponent<XDImport>();
			var config = BrabedexConfig.Instance;
			ArtboardsVisibility = gameObject.ForceComponent<ArtboardsVisibilityBehaviour>();
			PlatformDependentInitialize();
		}

		public override IItemsProcessor CreateItemsProcessor()
		{
			return new EditProcessor(this);
		}

		/// <summary>
		/// Stops a drag left running when the control was released outside a pointer-up event. It
		/// also carries out a quit requested by ForceQuit.
		/// </summary>
		public void Update()
		{
			if (_scrollAreaDragger.IsDragging && !IsDraggingPressed)
			{
				_scrollAreaDragger.IsDragging = false;
			}

			if (_forceQuit)
			{
				DoForceQuit();
			}
		}

		public void EditSymbol(Symbol symbol)
		{
			Current = symbol;
			Selection.DeselectTransition();
		}

		/// <summary>
		/// Builds the symbol from data, makes it current, and marks the preview dirty; returns the
		/// built symbol.
		/// </summary>
		public Symbol Edit([NotNull] SymbolData data)
		{
			var rootSymbol = data.GetSymbol();
			EditSymbol(rootSymbol);
			RefreshPreview();
			return rootSymbol;
		}

		public void EditRoot()
		{
			EditSymbol(Root);
		}

		/// <summary>
		/// A root with zero artboards is ignored; otherwise the artboards are re-shown and the
		/// change is forwarded to listeners.
		/// </summary>
		private void OnCurrentArtboardsChange(ArtboardsRoot item)
		{
			if (item.Count == 0)
			{
				return;
			}
			ShowCurrentArtboards();
			ArtboardsChangeEvent.Dispatch(item);
		}

		/// <summary>
		/// async void cannot be awaited by Unity, so DoStart is wrapped in LogExceptions and its
		/// failures are logged rather than lost.
		/// </summary>
		protected override async void Start()
		{
			base.Start();
			await DoStart().LogExceptions();
			if (DebugConstants.FigmaUrl != null)
			{
				Dialogs.ImportFromFigma.Show();
			}
		}

		/// <summary>
		/// Debug arguments override the real command line. In the editor, when the arguments load
		/// no project (Root still null), an empty project is created.
		/// </summary>
		private async Task DoStart()
		{
			Dialogs.Hide();
			var commandLine = DebugConstants.CommandLineArguments ?? Environment.GetCommandLineArgs();
			print($"Started with command line {commandLine.Length} {commandLine.Join(" ")}");
			CommandLineArguments.ReadArguments(commandLine);
			if (Application.isEditor && Root == null)
			{
				NewProject();
			}
		}

		public void TryShowUpdates()
		{
			UpdatesBehaviour.Instance.ProcessUpdates(this);
		}

		/// <summary>
		/// Order matters: bindings editing, selection and shown artboards are dropped before the
		/// root data is destroyed. The command history and WorkspaceData are reset last, after
		/// base.Clear.
		/// </summary>
		public override void Clear()
		{
			Bindings.EndEditing();
			SelectedContainer = null;
			Selection.SelectTransition(null);
			Selection.ClearSelection();
			ScrollableContainer.Clear();
			_rootData?.Destroy();
			SymbolsContoller.Path.ClearToDocument();
			AnimationsPanel.ClearAndHide();
			DestroyDeleted();
			Preview.Artboard.Clear();
			base.Clear();
			_commandsManager.Clear();
			_data = new WorkspaceData();
		}

		/// <summary>
		/// Children that implement IDestroy handle their own teardown; any other child has its
		/// GameObject destroyed. Null entries are skipped.
		/// </summary>
		private void DestroyDeleted()
		{
			foreach (Transform t in DeletedItems)
			{
				if (t == null) continue;
				var destroy = t.GetComponent<IDestroy>();
				if (destroy != null)
				{
					destroy.Destroy();
				}
				else {
					t.gameObject.Destroy();
				}
			}
		}

		/// <summary>
		/// Every artboard of the current symbol is resized, moved by containersOffset (zero when
		/// omitted), and its view and transitions are repositioned. For example, an offset of
		/// (10,-5) shifts each artboard 10 right and 5 down in ArtboardPosition. The size and
		/// children offset are then stored on the symbol properties.
		/// </summary>
		public void SetArtboardSize(SizeAndOffset sizeAndOffset, Vector2? containersOffset = null)
		{
			foreach (var artboard in Current.Root)
			{
				artboard.Resize(sizeAndOffset.Size);
				var offset = containersOffset ?? Vector2.zero;
				artboard.ArtboardPosition += offset;
				artboard.Container().ViewContainer.OnResize(sizeAndOffset.Size, offset);
				artboard.Container().UpdateTransitionPositions();
				artboard.Container().ViewContainer.UpdatePosition();
			}
			Current.Properties.ArtboardSize = sizeAndOffset.Size;
			Current.Properties.ArtboardChildrenOffset = sizeAndOffset.ChildrenOffset;
		}

		/// <summary>
		/// Media files are deleted and the workspace cleared before the new root exists. Size
		/// defaults to the configured artboard size. The first artboard becomes the home artboard,
		/// history is emptied again, and the size is applied after editing starts so the shown
		/// containers are resized. OnCommandsChange(null) refreshes the preview and notifies
		/// listeners with no command.
		/// </summary>
		public void NewProject(Vector2? size = null)
		{
			MediaManager.ClearAndDeleteFiles();
			Clear();
			_rootData = new SymbolData(null, this);
			size = size ?? BrabedexConfig.Instance.DefaultArtboardSize;
			_rootData.Properties.ArtboardSize = size.Value;
			SetRoot(_rootData);
			var artboard = Root.CreateAndAddArtboard();
			Root.HomeArtboard = artboard;
			Symbols.Clear();
			_commandsManager.Clear();
			RefreshUndoRedo();
			AnimationsPanel.ClearAndHide();
			EditSymbol(Root);
			SetArtboardSize(new SizeAndOffset(size.Value));
			ScrollableContainer.InitializePosition();
			NewProjectEvent.Dispatch();
			OnCommandsChange(null);
		}

		/// <summary>
		/// Each command change, including undo, redo and null for resets, marks the preview dirty
		/// and is rebroadcast.
		/// </summary>
		private void OnCommandsChange(Command command)
		{
			RefreshPreview();
			CommandsChangeEvent.Dispatch(command);
		}

		/// <summary>
		/// The new artboard is selected after the command runs, and the view scrolls to it only if
		/// it lies outside the visible workspace rect.
		/// </summary>
		public void AddArtboard()
		{
			var command = new AddArtboardCommand(this);
			ExecuteCommand(command);
			Select(command.Artboard);
			if (!IsVisible(command.Artboard.RectTransform))
			{
				ScrollableContainer.MoveToObject(command.Artboard.RectTransform);
			}
		}

		public bool IsVisible(RectTransform rectTransform)
		{
			return IsVisible(rectTransform.GetWorldRect());
		}

		/// <summary>
		/// Converts the workspace rect to world space and tests overlap. allowInverse true also
		/// matches rects with negative width or height.
		/// </summary>
		public bool IsVisible(Rect globalRect)
		{
			return _rectTransform.TransformBounds(_rectTransform.rect).Overlaps(globalRect, true);
		}

		/// <summary>
		/// When the caller asks and the command allows it, a KeepArtboardPosition is created before
		/// execution and disposed after the preview refresh, so it brackets the whole change.
		/// </summary>
		public void ExecuteCommand(Command command, bool preserveArtboardPosition = false)
		{
			KeepArtboardPosition? selectedArtboardPosition = null;
			if (preserveArtboardPosition && command.KeepArtboardPosition)
			{
				selectedArtboardPosition = new KeepArtboardPosition(this);
			}
			_commandsManager.ExecuteCommand(command);
			RefreshUndoRedo();
			RefreshPreview();
			selectedArtboardPosition?.Dispose();
		}

		public void RefreshPreview()
		{
			Preview.SetDirty();
		}

		private void RefreshUndoRedo()
		{
			TopPanel.UndoButton.interactable = _commandsManager.CanUndo;
			TopPanel.RedoButton.interactable = _commandsManager.CanRedo;
		}

		/// <summary>
		/// Blocked when nothing can be undone or hotkeys are blocked. The last command's
		/// KeepArtboardPosition flag is read before undoing, because Undo changes which command is
		/// last.
		/// </summary>
		public void Undo()
		{
			if (!_commandsManager.CanUndo || Selection.IsHotkeysBlocked) return;
			Selection.ClearSelection();
			var konckPosition = _commandsManager.LastCommand.KeepArtboardPosition ? new KeepArtboardPosition(this) : (KeepArtboardPosition?)null;
			_commandsManager.Undo();
			konckPosition?.Dispose();
			RefreshUndoRedo();
		}

		/// <summary>
		/// Mirrors Undo, reading the flag from LastCommand before redoing.
		/// </summary>
		public void Redo()
		{
			if (!_commandsManager.CanRedo || Selection.IsHotkeysBlocked) return;
			Selection.ClearSelection();
			var knockPosition = _commandsManager.LastCommand.KeepArtboardPosition ? new KeepArtboardPosition(this) : (KeepArtboardPosition?)null;
			_commandsManager.Redo();
			knockPosition?.Dispose();
			RefreshUndoRedo();
		}

		/// <summary>
		/// If the removed artboard was selected, selection falls back to the current symbol's last
		/// remaining artboard, or to null when none remain.
		/// </summary>
		public override void UnregisterArtboard(Artboard artboard)
		{
			if (artboard == SelectedContainer.Artboard)
			{
				SelectedContainer = Current.Root.Count > 0 ? Current.Root.Last().Container() : null;
			}
		}

		/// <summary>
		/// Also switches the selected container to the item's parent artboard, so a selection made
		/// elsewhere brings its artboard into focus.
		/// </summary>
		public void Select(ItemBase item)
		{
			var selectable = item.Selectable;
			Selection.Select(selectable);
			SelectedContainer = item.ParentArtboard.Container();
		}

		public void AddRectangle(Vector2? position = null)
		{
			AddRectangle(SelectedArtboard, position);
		}
		
		public void AddRectangle(Artboard artboard, Vector2? position)
		{
			var addRectangleCommand = new AddRectangleCommand(this, artboard, position);
			ExecuteCommand(addRectangleCommand);
		}

		public void AddText(Vector2? position = null)
		{
			AddText(SelectedContainer.Artboard, position);
		}

		public void AddText(Artboard artboard, Vector2? position)
		{
			var addTextCommand = new AddTextItemCommand(this, artboard, position);
			ExecuteCommand(addTextCommand);
		}

		/// <summary>
		/// Assigns the container directly, bypassing SelectArtboard, so the preview is not marked
		/// dirty. FindByName must find the named artboard.
		/// </summary>
		public void SilentSelectArtboard(string itemName)
		{
			var artboard = Current.Root.FindByName(itemName);
			ScrollableContainer.SelectedContainer = artboard.Container();
		}

		/// <summary>
		/// GetSymbol is called to build the root symbol now, so Root's cached lookup returns it
		/// afterwards.
		/// </summary>
		public void SetRoot(SymbolData root)
		{
			_rootData = root;
			Symbols.RegisterRoot(root);
			_rootData.GetSymbol();
			SymbolsContoller.Path.SetRoot(_rootData);
		}

		/// <summary>
		/// Symbol previews load one symbol at a time, and the time limit is checked after each.
		/// Only then are the root set and edited, the navigation path restored, and saved
		/// properties applied. A final OnCommandsChange(null) refreshes the preview and notifies
		/// listeners.
		/// </summary>
		public override async Task Load(WorkspaceData data)
		{
			await base.Load(data);
			var timeLimit = new NextFrameTimeLimit();
			foreach (var symbolData in data.Symbols)
			{
				var symbol = symbolData.GetSymbol();
				RootLayer.SymbolRenderer.LoadPreviews(symbol);
				await timeLimit.CheckTimeLimit();
			}
			SetRoot(data.Root);
			Edit(data.Root);
			SymbolsContoller.Path.Load(data.Path);
			data.Properties.Load(this);
			OnCommandsChange(null);
		}

		/// <summary>
		/// Outside bindings mode the item's live value is returned; in bindings mode the bindings
		/// view supplies the value.
		/// </summary>
		public override object GetInitialPropertyValue(ItemBase item, string property)
		{
			if (!IsEditingBindings)
			{
				return item.GetPropertyValue(property);
			}
			else
			{
				return Bindings.GetInitialValue(item, property);
			}
		}

		/// <summary>
		/// ProcessQuit runs without being awaited. The first request outside the editor returns
		/// false and is refused. Once FileManager agrees, ForceQuit sets the flag, and Update calls
		/// DoForceQuit on the next frame.
		/// </summary>
		public override bool OnApplicationWantsToQuit()
		{
			ProcessQuit();
			return _forceQuit || Application.isEditor;
		}

		/// <summary>
		/// If FileManager declines, the quitting flag is cleared so OnDestroy will tear down
		/// normally later. A forced or editor quit goes straight to the base handler.
		/// </summary>
		private async Task ProcessQuit()
		{
			IsApplicationQuiting = true;
			if (!_forceQuit && !Application.isEditor)
			{
				if (await FileManager.OnApplicationQuit())
				{
					ForceQuit();
				}
				else
				{
					IsApplicationQuiting = false;
				}
			}
			else
			{
				base.OnApplicationWantsToQuit();
			}
		}

		/// <summary>
		/// All teardown is skipped while the application is quitting. Otherwise tweens stop,
		/// symbols, root and deleted items are destroyed, and the preview pool is emptied before
		/// the copy-paste manager is disposed.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			if (IsApplicationQuiting) return;
			GlobalTweener.Stop();
			Symbols.DestroyAll();
			Root?.Destroy();
			DeletedItems.Destroy();
			PreviewItemPool.Clear();
			if (!IsApplicationQuiting)
			{
				KeyboardHotkeys.Instance.RemoveAllListeners();
			}
			CopyPaste.Dispose();
		}

		/// <summary>
		/// Grouping needs bindings mode off and a non-empty selection from one artboard. The
		/// selection must hold at least one non-artboard and no artboard-typed item. Only the
		/// cross-artboard case shows a notice; other refusals are silent.
		/// </summary>
		public void Group()
		{
			if (!ProcessIfNotInBindings()) return;

			if (!Selection.SelectedItems.IsEmpty() &&
				Selection.IsSameArtboard &&
				Selection.SelectedItems.Contains(s => !(s.Item is Artboard)) &&
				!Selection.SelectedItems.Contains(s => s.Item.ItemType == ItemType.Artboard))
			{
				var command = new GroupItemsCommand(this);
				ExecuteCommand(command);
				return;
			}
			if (!Selection.IsSameArtboard)
			{
				_notification.NotificationView.Show(CannotGroupObjectsFromDifferentArtboards);
			}
		}

		/// <summary>
		/// Shows the message and returns false in bindings mode; otherwise returns true and shows
		/// nothing.
		/// </summary>
		public bool ProcessIfNotInBindings(string errorMessage = "Can't change layers order while in binding mode")
		{
			if (IsEditingBindings)
			{
				NotificationView.Show(errorMessage);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs only if some selected non-artboard item has child nodes to release.
		/// </summary>
		public void Ungroup()
		{
			if (!ProcessIfNotInBindings()) return;
			if (!Selection.SelectedItems.IsEmpty() &&
			    Selection.SelectedItems.Contains(s => !(s.Item is Artboard) && !s.Item.Node.Children.IsEmpty()))
			{
				var command = new UngroupItemsCommand(this);
				ExecuteCommand(command);
			}
		}

		/// <summary>
		/// Any positive direction moves up; zero or negative moves down, so direction 0 behaves
		/// like -1. The command runs only if it reports that layers can change.
		/// </summary>
		public void MoveLayer(int direction, bool moveToEnd = false)
		{
			if (Selection.SelectedItems.IsEmpty()) return;
			var command = direction > 0 ? new ChangeItemsLayerUpCommand(this, moveToEnd) : new ChangeItemLayerDownCommand(this, moveToEnd);
			if (command.CanChangeLayers)
			{
				ExecuteCommand(command);
			}
		}
		
		/// <summary>
		/// Artboards of the symbol being edited are serialized live through the base. Artboards of
		/// other symbols come from their stored data by item name. A null artboard yields null.
		/// </summary>
		public override ArtboardData SerializeForPreview(Artboard artboard, ISerializationConfig config)
		{
			if (artboard == null) return null;
			if (artboard.Root == null) throw new Exception("Can't serialize artboard because Root == null");
			if (artboard.ParentSymbol == Current)
			{
				return base.SerializeForPreview(artboard, config);
			}
			else
			{
				return artboard.ParentSymbol.Data.GetArtboardData(artboard.ItemName);
			}
		}

#endregion

		/// <summary>
		/// Clears the quitting flag so a later OnDestroy tears down normally.
		/// </summary>
		public void CancelQuit()
		{
			IsApplicationQuiting = false;
			Application.CancelQuit();
		}

		public void ForceQuit()
		{
			_forceQuit = true;
		}

		private void DoForceQuit()
		{
			ApplicationUtil.ForceQuit();
			base.OnApplicationWantsToQuit();
		}

		/// <summary>
		/// The edited flag chooses the formatted variants for both the window title and the
		/// document name in the symbol path.
		/// </summary>
		public void SetDocumentTitle(string title, bool isFileEdited)
		{
			SetWindowTitle(isFileEdited ? Texts.Messages.FileManager.WindowTitleXEdited.FormatThis(title) : title);
			var text = isFileEdited ? Texts.Messages.FileManager.DocumentXEdited.FormatThis(title) : title;
			SymbolsContoller.Path.SetDocumentName(text);
		}

		
		private static void SetWindowTitle(string windowTitle)
		{
			WindowUtil.SetWindowTitle(windowTitle);
		}

		/// <summary>
		/// ExternalDragAndDrop is added if missing.
		/// </summary>
		private void PlatformDependentInitialize()
		{
			gameObject.ForceComponent<ExternalDragAndDrop>();
		}
	}
}
