/*
 * Edits a text item in place. A double-click or `Enter` starts editing. The item then moves to the
 * workspace foreground, the input field accepts typing, letter spacing is set to zero and the
 * resize handles are hidden. A click outside the text, the end-edit keys, or the input's end-edit
 * event all stop editing. Stopping restores the size, spacing and parent, and records the edit as
 * one undoable `ChangeTextCommand` from the text at entry to the last typed value.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.TextWorkspaceItem;
using Assets.Brabedex.Scripts.TextWorkspaceItem.Commands;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{

    public class TextEditContainer : ItemEditContainer, IPointerClickHandler
    {

        /// <summary>
        /// Size, letter spacing and starting text are saved when editing starts, and restored or
        /// used when it ends.
        /// </summary>
        private Vector2 _itemSize;
        private float _letterSpacing;
        private string _oldText;
        private int _siblingIndex;
        private TextItem _textItem;
        private string _textValue;

        private TextItemInputField Input => _textItem.Input;

        private bool TextContainsMouse => Input.textComponent.rectTransform.ContainsCurrentMousePoint();

        private bool _isEditing;

        /// <summary>
        /// Setting the value does nothing if it is unchanged. Every real change runs the full enter
        /// or exit sequence below and then reselects this container.
        /// </summary>
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;

                    if (value)
                    {
                        _siblingIndex = Item.transform.GetSiblingIndex();
                    }

                    Input.interactable = value;
                    Input.textComponent.raycastTarget = value;
                    _textItem.IsResizerEnabled = value;
                    FocusView.Interactable = !value;
                    Workspace.EditingText = value ? _textItem : null;
                    FocusView.IsFocusMuted = value;

                    Transform newParent = value ? Workspace.ScrollableContainer.Foreground : Item.Parent.ChildrenContainer;
                    Item.transform.SetParent(newParent);

                    if (!value)
                    {
                        Item.transform.SetSiblingIndex(_siblingIndex);
                    }

                    if (value)
                    {
                        _textItem.Resizer.RefreshSize();
                        // The size is read after `RefreshSize`, so the value restored on exit is
                        // the size the text had when editing began.
                        _itemSize = _textItem.RectTransform.GetSize(CoordinateSystem.IgnoreAnchorsAndPivot);
                        _oldText = Input.text;
                        Input.Select();
                        _textValue = Input.text;
                        _letterSpacing = _textItem.LetterSpacing;
                        // Spacing is zero only while editing; the saved value is put back on exit.
                        _textItem.LetterSpacing = 0;
                    }
                    else
                    {
                        SetItemSize(_itemSize);
                        _textItem.LetterSpacing = _letterSpacing;

                        // The command goes from the text at entry to the last value stored by
                        // `OnTextChange`. If the item's name changed as a result, a notification
                        // shows the new name.
                        ChangeTextCommand command = new ChangeTextCommand(Workspace, _textItem, _oldText, _textValue);
                        Workspace.ExecuteCommand(command);

                        if (command.IsNameChanged)
                        {
                            Workspace.NotificationView.Show(Texts.Messages.Notifications.TextHasBeenRenamedTo.FormatThis(command.NewName));
                        }

                        FocusView.IsVisible = Selectable.IsSelected;
                    }

                    OnEditingChange();
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Setting false and then true commits any edit already running and starts a new one.
            // This works because the setter ignores assignments that don't change the value.
            if (eventData.clickCount >= 2)
            {
                IsEditing = false;
                IsEditing = true;
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            _textItem = (TextItem) Item;
            Input.interactable = false;
            Input.enabled = true;
            Input.onEndEdit.AddListener(OnEndEdit);
            Input.onValueChanged.AddListener(OnTextChange);
        }

        protected override void Start()
        {
            base.Start();
            Input.interactable = false;
        }

        /// <summary>
        /// While editing, presses are not forwarded up the hierarchy, so they reach the input field
        /// instead of starting a drag or selection.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!IsEditing)
            {
                base.OnPointerDown(eventData);
            }
        }

        /// <summary>
        /// Each frame in edit mode, a left click outside the text component ends editing, and the
        /// end-edit keys are checked as well.
        /// </summary>
        public void Update()
        {
            if (IsEditing)
            {
                if (MouseButton.Left.IsDown() && !TextContainsMouse)
                {
                    IsEditing = false;
                }

                TryEndEdit();
            }
        }

        /// <summary>
        /// Resizing can move the item, so its local position is saved and restored around the call.
        /// The text component is then given the same size.
        /// </summary>
        private void SetItemSize(Vector2 size)
        {
            Vector2 oldPosition = _textItem.LocalPosition;

            _textItem.RectTransform.SetSize(size, CoordinateSystem.IgnoreAnchorsAndPivot, false);
            _textItem.LocalPosition = oldPosition;

            Input.textComponent.rectTransform.SetSizeWithCurrentAnchors(size);
        }

        private void OnEditingChange()
        {
            RefreshSelection();
            Select();
        }

        /// <summary>
        /// The base rule is applied first, then the handles are hidden while editing even for a
        /// selected item.
        /// </summary>
        protected override void RefreshSelection()
        {
            base.RefreshSelection();
            FocusView.IsTransformVisible = IsSelected && !IsEditing;
        }

        public override void Enter()
        {
            base.Enter();
            IsEditing = true;
        }

        /// <summary>
        /// Returns whether the end-edit keys were pressed. If they were, editing stops and
        /// reselection is deferred.
        /// </summary>
        private bool TryEndEdit()
        {
            bool pressed = ControlsConstants.EndEdit.IsPressed ||
                           ControlsConstants.EndEditSoloKey.IsPressed();

            if (pressed)
            {
                IsEditing = false;
                CallLater(Select);
            }

            return pressed;
        }

        /// <summary>
        /// A change that arrives while the end-edit keys are pressed ends the edit and is not
        /// stored, so it is left out of the committed text.
        /// </summary>
        private void OnTextChange(string text)
        {
            if (!TryEndEdit())
            {
                _textValue = text;
                Input.textComponent.text = text;
            }
        }

        private void Select()
        {
            Workspace.Selection.Select(this);
        }

        /// <summary>
        /// Ending the edit is deferred rather than done inside the input's own callback; a
        /// `CoroutineException` from scheduling is ignored.
        /// </summary>
        private void OnEndEdit(string value)
        {
            try
            {
                CallLater(EndEdit);
            }
            catch (Assets.Telriren.UnityUtils.UnityExtensions.Exceptions.CoroutineException)
            {
            }
        }

        private void EndEdit()
        {
            IsEditing = false;
        }
    }
}
