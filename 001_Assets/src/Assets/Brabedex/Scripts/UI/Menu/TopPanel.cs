/*
 * Wires the editor's top toolbar to the Workspace. Buttons and toggles are found by child name in
 * Awake and get click handlers and hotkey switchers there, and a few more click handlers are added
 * in Start. Toggle handlers forward their state to the preview, bindings and transitions panels.
 * File commands delegate to Workspace.FileManager, and their async tasks are handed to
 * LogExceptions. The settings and transitions hotkeys are registered directly with the
 * KeyboardHotkeys singleton.
 */
using System;
using System.Threading.Tasks;
using Externals.Mokus.UnityUtils.Extensions;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.PSD;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.InputProcessing;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Controls.Numeric;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.FileMenu;
using Brabedex.Scripts.UI.InputParts;
using Brabedex.Scripts.UI.Layers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Brabedex.Scripts.UI.Menu
{
    public class TopPanel : RectTransformBehaviour
    {
        public Workspace Workspace { get; private set; }

        private readonly PsdImport _psdImport = new PsdImport();
        private Root _root;
        private Button _artboardButton;
        private Button _rectangleButton;
        private Button _textButton;
        private Button _createSymbolButton;
        public Button UndoButton { get; private set; }
        public Button RedoButton { get; private set; }
        private PercentsNumericStepper _zoomStepper;
        public Button UpButton { get; private set; }
        public Button DownButton { get; private set; }
        public Toggle PreviewToggle { get; private set; }
        public Button ShareButton { get; private set; }
        private ToggleParts _animationsToggle;
        public event Action<bool> TransitionOnChange;
        private Toggle _bindingsToggle;
        private Button _helpButton;
        private FileContextMenu _fileMenu;

        /// <summary>
        /// Write-only: while bindings are edited, artboard and symbol creation are disabled.
        /// Setting the bindings toggle also fires OnBindingsChange when its value actually changes.
        /// </summary>
        public bool IsEditingBindings
        {
            set
            {
                _artboardButton.interactable = !value;
                _createSymbolButton.interactable = !value;
                _bindingsToggle.isOn = value;
            }
        }

        public bool IsTransitionsOn
        {
            get => _animationsToggle.Toggle.isOn;
            set => _animationsToggle.Toggle.isOn = value;
        }

        public Vector3 PreviewPosition => PreviewToggle.transform.position;

        protected override void Awake()
        {
            base.Awake();
            // Workspace comes from a sibling and Root from a parent. The click lambdas below read
            // Workspace only at click time.
            Workspace = this.GetComponentInSibling<Workspace>();
            _root = GetComponentInParent<Root>();

            _artboardButton = this.GetComponentInChildren<Button>("ArtboardButton");
            _artboardButton.onClick.AddListener(() => { Workspace.AddArtboard(); });
            // Each LinkButtonToHotkey call adds a new HotkeyStateSwitcher component to the
            // control's GameObject, so calling it again adds another switcher rather than
            // replacing one.
            LinkButtonToHotkey(_artboardButton, ControlsConstants.CreateArtboard, KeyState.Released);

            _rectangleButton = this.GetComponentInChildren<Button>("RectangleButton");
            _rectangleButton.onClick.AddListener(() => { Workspace.ItemsCreator.StartCreateRectangle(); });
            LinkButtonToHotkey(_rectangleButton, ControlsConstants.CreateRectangle, KeyState.Released);

            _textButton = this.GetComponentInChildren<Button>("TextButton");
            _textButton.onClick.AddListener(() => { Workspace.ItemsCreator.StartCreateText(); });
            LinkButtonToHotkey(_textButton, ControlsConstants.CreateText, KeyState.Released);

            UndoButton = this.GetComponentInChildren<Button>("UndoButton");
            RedoButton = this.GetComponentInChildren<Button>("RedoButton");
            UndoButton.onClick.AddListener(() => { Workspace.Undo(); });
            LinkButtonToHotkey(UndoButton, ControlsConstants.Undo);
            RedoButton.onClick.AddListener(() => { Workspace.Redo(); });
            // Redo has several key combinations, and each one gets its own switcher on the same
            // button.
            foreach (var redo in ControlsConstants.Redo)
            {
                LinkButtonToHotkey(RedoButton, redo);
            }

            _createSymbolButton = this.GetComponentInChildren<Button>("CreateSymbolButton");
            // Its click handler is attached in Start.
            LinkButtonToHotkey(_createSymbolButton, ControlsConstants.CreateSymbol);

            UpButton = this.GetComponentInChildren<Button>("UpButton");
            LinkButtonToHotkey(UpButton, ControlsConstants.LayerUp);
            DownButton = this.GetComponentInChildren<Button>("DownButton");
            LinkButtonToHotkey(DownButton, ControlsConstants.LayerDown);
            PreviewToggle = this.GetComponentInChildren<Toggle>("PreviewToggle");
            // The listener is attached before isOn is set to true, so that assignment reaches
            // OnPreviewToggleChange whenever it changes the value and shows the preview states.
            PreviewToggle.onValueChanged.AddListener(OnPreviewToggleChange);
            PreviewToggle.isOn = true;
            ShareButton = this.GetComponent<Button>("ShareButton");

            // Closing the preview clears the toggle, which in turn hides Preview.States through
            // OnPreviewToggleChange.
            Workspace.Preview.CloseEvent += (PreviewPanelBase p) => PreviewToggle.isOn = false;

            _zoomStepper = GetComponentInChildren<PercentsNumericStepper>();
            _zoomStepper.ValueChangeEvent += OnZoomChange;
            _fileMenu = GetComponentInChildren<FileContextMenu>(true);
            _fileMenu.gameObject.SetActive(true);
            var fileToggle = this.GetComponentInChildren<Toggle>("FileToggle");
            _fileMenu.Initialize(fileToggle);
            // The Save and SaveAs hotkeys both drive the File toggle, each through its own
            // switcher.
            LinkButtonToHotkey(fileToggle, ControlsConstants.Save);
            LinkButtonToHotkey(fileToggle, ControlsConstants.SaveAs);

            _bindingsToggle = this.GetComponentInChildren<Toggle>("BindingsToggle");
            _bindingsToggle.onValueChanged.AddListener(OnBindingsChange);
            
            _animationsToggle = this.GetComponentInChildren<ToggleParts>("AnimationsToggle");
            _animationsToggle.Initialize();
            // Set before the listener is added, so this initial value neither runs
            // OnTransitionToggleChange nor raises TransitionOnChange.
            IsTransitionsOn = true;
            _animationsToggle.Toggle.onValueChanged.AddListener(OnTransitionToggleChange);
            _animationsToggle.Label.text = Messages.TopPanel.Transitions;
            
            _helpButton = this.GetComponentInChildren<Button>("HelpButton");
            _helpButton.onClick.AddListener(OnHelpClick);
            
            // These two hotkeys call methods directly instead of going through a switcher on a
            // control.
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(OnToggleTransitionsClick, ControlsConstants.ToggleTrasitions);
            SelfCreatingSingleton<KeyboardHotkeys>.Instance.AddListener(OpenSettings, ControlsConstants.OpenSettings);
        }

        private void OpenSettings()
        {
            // Settings open only when no other dialog is visible.
            if (!Workspace.Dialogs.IsDialogVisible)
            {
                Workspace.Dialogs.Settings.Show();
            }
        }

        private void OnToggleTransitionsClick()
        {
            // Flipping isOn goes through OnTransitionToggleChange, so the hotkey and a click
            // behave the same way; the hotkey is ignored while the selection blocks hotkeys.
            if (!Workspace.Selection.IsHotkeysBlocked)
            {
                _animationsToggle.Toggle.isOn = !_animationsToggle.Toggle.isOn;
            }
        }

        private void OnHelpClick()
        {
            Workspace.Popups.HelpPopup.IsVisible = true;
        }

        private void LinkButtonToHotkey(Component button, KeyCombination hotkey)
        {
            var switcher = button.gameObject.AddComponent<HotkeyStateSwitcher>();
            switcher.Hotkey = hotkey;
        }

        /// <summary>
        /// Builds the combination from one key and the state required of the functional keys; the
        /// creation buttons above pass KeyState.Released.
        /// </summary>
        private void LinkButtonToHotkey(Button button, KeyCode hotkey, KeyState functionalKeysState)
        {
            var switcher = button.gameObject.AddComponent<HotkeyStateSwitcher>();
            switcher.Hotkey = new KeyCombination(hotkey, functionalKeysState);
        }

        public float Zoom
        {
            set => _zoomStepper.Value = value;
        }

        private void OnZoomChange(NumericStepper obj)
        {
            // Value is nullable, and a null value leaves the container zoom unchanged.
            if (_zoomStepper.Value != null)
            {
                Workspace.ScrollableContainer.Zoom = (float)_zoomStepper.Value;
            }
        }

        protected override void Start()
        {
            base.Start();
            // Starts the stepper at 1; if the stepper raises ValueChangeEvent, OnZoomChange sets
            // the container zoom to 1 as well.
            _zoomStepper.Value = 1;
            // The method group is bound at this point, so Workspace.SymbolsContoller must already
            // be non-null here; a null value would throw on this line.
            _createSymbolButton.onClick.AddListener(this.Workspace.SymbolsContoller.CreateSymbol);
            ShareButton.onClick.AddListener(OnMirrorClick);
            UpButton.onClick.AddListener(() =>
            {
                // Moves one layer step up (-1 below moves down), or moves to the end when
                // LayerToEnd.IsAnyKey reports true.
                Workspace.MoveLayer(1, ControlsConstants.LayerToEnd.IsAnyKey());
            });
            DownButton.onClick.AddListener(() =>
            {
                Workspace.MoveLayer(-1, ControlsConstants.LayerToEnd.IsAnyKey());
            });
        }

        public void Import()
        {
            // The returned task is not awaited here; it is passed to LogExceptions instead.
            Workspace.ImportFile.StartImport().LogExceptions();
        }

        public void SyncWithSketch()
        {
            DoSyncWithSketch().LogExceptions();
        }

        private async Task DoSyncWithSketch()
        {
            // Sketch import is refused while bindings are being edited, and an error dialog is
            // shown instead.
            if (Workspace.IsEditingBindings)
            {
                Workspace.Dialogs.ErrorDialog.Show(Messages.Bindings.SketchSyncIsDisabledInBindingsMode);
                return;
            }

            Workspace.Dialogs.ImportFromSketch.Show();
        }

        public void SaveAs()
        {
            Workspace.FileManager.SaveAs().LogExceptions();
        }

        public void Save()
        {
            Workspace.FileManager.Save().LogExceptions();
        }

        public void Open()
        {
            Workspace.FileManager.Open().LogExceptions();
        }

        public void Open(string file)
        {
            Workspace.FileManager.OpenFile(file);
        }

        public void New()
        {
            Workspace.FileManager.New();
        }

        public void New(Vector2 size)
        {
            Workspace.FileManager.New(size);
        }

        private void OnPreviewToggleChange(bool value)
        {
            Workspace.Preview.States.IsVisible = value;
        }

        private void OnMirrorClick()
        {
            Workspace.Popups.Share.ChangeVisibility();
        }
        
        private void OnBindingsChange(bool value)
        {
            // Turning the toggle off ends bindings editing; turning it on shows the bindings only
            // if they are not already visible.
            if (!value)
            {
                Workspace.Bindings.EndEditing();
            }
            else
            {
                if (!Workspace.Bindings.IsVisible)
                {
                    Workspace.Bindings.ShowBindings();
                }
            }
        }

        private void OnTransitionToggleChange(bool value)
        {
            // When bindings mode shows a notification, transitions are forced off. If the toggle
            // was on, that assignment re-enters this handler through onValueChanged.
            if (Workspace.Bindings.ShowNotificationIfInBindings())
            {
                _animationsToggle.Toggle.isOn = false;
            }
            else
            {
                // Turning off also clears a selected transition and hides both the transitions and
                // animations panels; turning on only tries to show transitions.
                if (!value)
                {
                    Workspace.Selection.DeselectTransition();
                    Workspace.Transitions.Hide();
                    Workspace.AnimationsPanel.IsVisible = false;
                }
                else
                {
                    Workspace.Transitions.TryShow();
                }
            }

            // Raised on every change with the toggle's current value, which is false after the
            // bindings case forces it off.
            TransitionOnChange?.Dispatch(IsTransitionsOn);
        }
    }
}
