/*
 * Draws one row of the hierarchy tree for a workspace item. SetData binds the row to a tree node:
 * it subscribes to the item node's focus and selection events and to the item's lock and property
 * events, and unsubscribes from the previous node when the row is reused. Hovering sets the item
 * node's focus flag and shows the lock and hidden toggles, and the name label shrinks so it ends
 * before the visible toggle. RefreshState repaints the background, text, icon and toggles from
 * drop state, selection and focus. A double-click makes the name editable, and ending the edit
 * renames the item through the hierarchy.
 */
using System;
using System.Collections;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.Controls.Styles;
using Assets.Brabedex.Scripts.UI.Hierarchy;
using Assets.Brabedex.Scripts.UndoRedo.Items;
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UIWidgets;
using Assets.Telriren.UnityUtils.UnityConstants;
using Brabedex.Scripts.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Brabedex.Scripts.Hierarchy
{
    public class HierarchyViewComponent:TreeViewComponent, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IToggle
    {
        /// <summary>
        /// Gap in local units kept between the label's right edge and the toggle it is sized
        /// against.
        /// </summary>
        [SerializeField] float _lableMargin = 8;

        /// <summary>
        /// Colour of a switched-off toggle. The selected variant below is used instead while the
        /// row's item is selected.
        /// </summary>
        [SerializeField] private Color _eyeHoverColor;
        [SerializeField] private Color _eyeHoverColorSelected;


        /// <summary>
        /// Node currently shown, or null until SetData binds one. ItemNode and WorkspaceItem read
        /// through it.
        /// </summary>
        private TreeNode<TreeViewItem> _data;
        private GameObject _focus;
        private HierarchyView _hierarchy;
        private InputField _inputField;
        private LayoutElement _inputFieldLayoutElement;
        private Image _selection;
        private CanvasGroup _textCanvasGroup;
        
        /// <summary>
        /// Set on pointer enter. Cleared on pointer exit, or by Update when the mouse has left the
        /// rect without an exit event.
        /// </summary>
        private bool _isPointerOver;
        private bool _isFocused;
        /// <summary>
        /// The input field's preferred layout width, read once. It is restored when neither toggle
        /// is visible.
        /// </summary>
        private float _initialLableWidth;
        private bool _isDropState;
        private HierarchyIcon _icon;
        public HierarchyToggle LockToggle { get; private set; }
        public HierarchyToggle HiddenToggle { get; private set; }

        /// <summary>
        /// The setter also shows or hides the Focus child and repaints. It calls EnsureInitialized
        /// first, so it also works if called before Awake has found the children.
        /// </summary>
        private bool IsFocused
        {
            get { return _isFocused; }
            set
            {
                _isFocused = value;
                EnsureInitialized();
                _focus.SetActive(value);
                RefreshState();
            }
        }

        public bool IsSelected
        {
            get
            {
                // False when no node is bound.
                return ItemNode?.IsSelected?? false;
            }
        }
        public Workspace Workspace => _hierarchy.Workspace;
        
        public ItemBase WorkspaceItem => _data?.Item();
        /// <summary>
        /// Null when no node is bound. Members that use it without a check rely on SetData having
        /// bound a node.
        /// </summary>
        private ItemNode ItemNode => _data?.Item().Node;

        /// <summary>
        /// Repaints only when the value actually changes.
        /// </summary>
        public bool IsDropState
        {
            set
            {
                if (_isDropState != value)
                {
                    _isDropState = value;
                    RefreshState();
                }
            }
        }

        /// <summary>
        /// Marks the bound item node as focused and shows the toggles for hover.
        /// </summary>
        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            ItemNode.IsFocused = true;
            _isPointerOver = true;
            RefreshTogglesVisible();
        }

        /// <summary>
        /// If the hidden toggle is visible, the label is sized against it first. Otherwise it is
        /// sized against the lock toggle, or restored to its initial width when neither shows.
        /// </summary>
        private void RefreshLableSize()
        {
            if (HiddenToggle.IsVisible)
            {
                SizeLableTo(HiddenToggle);
                return;
            }
            if (LockToggle.IsVisible)
            {
                SizeLableTo(LockToggle);
                return;
            }
            SetLableWidth(_initialLableWidth);
        }

        private void SetLableWidth(float value)
        {
            _inputField.textComponent.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, value);
        }

        private void SizeLableTo(HierarchyToggle toggle)
        {
            // Example: toggle at x=200, input field at x=40 and margin 8 give a label width of
            // 200-40-8=152.
            float x = toggle.RectTransform.localPosition.x - _inputField.transform.localPosition.x - _lableMargin;

            SetLableWidth(x);
        }

        /// <summary>
        /// The lock toggle shows when it is on or the row is hovered. The hidden toggle also needs
        /// the item's CanHide to be true.
        /// </summary>
        private void RefreshTogglesVisible()
        {
            if (ItemNode == null)
            {
                return;
            }
            LockToggle.IsVisible = LockToggle.IsOn || _isPointerOver;
            HiddenToggle.IsVisible = ItemNode.Item.CanHide && (HiddenToggle.IsOn || _isPointerOver);
            RefreshLableSize();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            OnPointerExit();
        }

        /// <summary>
        /// Shared by the pointer-exit event and by the fallback check in Update.
        /// </summary>
        private void OnPointerExit()
        {
            ItemNode.IsFocused = false;
            _isPointerOver = false;
            RefreshTogglesVisible();
        }

        protected override void Awake()
        {
            base.Awake();
            EnsureInitialized();
        }

        /// <summary>
        /// Runs only once: a non-null _focus means the lookups are done. Children are found by name
        /// (Focus, Text, Selection, LockToggle, HiddenToggle, ItemIcon), so renaming them in the
        /// prefab breaks these lookups. Listeners are added only here, never per SetData.
        /// </summary>
        private void EnsureInitialized()
        {
            if (_focus != null)
            {
                return;
            }
            _focus = transform.FindDeepChild("Focus", true).gameObject;
            _hierarchy = this.GetComponentInParentIncludeInactive<HierarchyView>();
            _inputField = GetComponentInChildren<InputField>(true);
            _inputField.onEndEdit.AddListener(OnInputFieldEndEdit);
            _inputFieldLayoutElement = _inputField.GetComponent<LayoutElement>();
            _initialLableWidth = _inputFieldLayoutElement.preferredWidth;
            _selection = this.GetComponentInChildren<Image>("Selection", true);
            onDoubleClick.AddListener(OnDoubleClick);

            _focus.gameObject.SetActive(false);

            _textCanvasGroup = this.GetComponentInChildren<CanvasGroup>("Text", true);

            LockToggle = this.GetComponentInChildren<HierarchyToggle>("LockToggle", true);
            LockToggle.IsOnChangedEvent += OnLockChanged;

            HiddenToggle = this.GetComponentInChildren<HierarchyToggle>("HiddenToggle", true);
            HiddenToggle.IsOnChangedEvent += OnHiddenChanged;

            _icon = this.GetComponentInChildren<HierarchyIcon>("ItemIcon", true);
            _icon.EnsureInitialized();
        }

        /// <summary>
        /// Runs a ChangeItemHiddenCommand for the bound item through the workspace. The toggle's
        /// new value is not passed to the command.
        /// </summary>
        private void OnHiddenChanged(HierarchyToggle toggle)
        {
            ChangeItemHiddenCommand command = new ChangeItemHiddenCommand(Workspace, WorkspaceItem);
            Workspace.ExecuteCommand(command, false);
        }

        /// <summary>
        /// Empty on purpose: base colouring is skipped, and RefreshState sets the colours instead.
        /// </summary>
        protected override void Coloring(Color primary, Color background, float fadeDuration = 0)
        {
        }

        protected override void Start()
        {
            base.Start();
            RefreshTogglesVisible();
        }

        private void OnInputFieldEndEdit(string newName)
        {
            SetEditing(false);
        }

        /// <summary>
        /// Waits one frame before making the input field non-interactable.
        /// </summary>
        private IEnumerator DisableInput()
        {
            yield return null;
            _inputField.interactable = false;
        }

        /// <summary>
        /// Rows are reused. If the node changes, the handlers come off the old item node and item
        /// before _data is replaced, because ItemNode reads through _data. On a hovered row, focus
        /// moves from the old item node to the new one. Rebinding the same node returns right after
        /// the base call.
        /// </summary>
        public override void SetData(TreeNode<TreeViewItem> newNode, int depth)
        {
            base.SetData(newNode, depth);
            EnsureInitialized();
            if (_data == newNode)
            {
                return;
            }
            if (_data != null)
            {
                ItemNode.FocusChangeEvent -= OnFocusChanged;
                ItemNode.SelectionChangeEvent -= OnSelectionChanged;
                ItemNode.Item.IsLockedChangeEvent -= OnLockChanged;
                ItemNode.Item.PropertyChangeEvent -= OnItemPropertyChange;
                if (_isPointerOver)
                {
                    _data.ItemNode().IsFocused = false;
                }
            }
            _data = newNode;

            // Clears focus first, so the row starts unfocused. Later the focus flag is copied from
            // the new node's own state.
            IsFocused = false;
            if (_data != null)
            {
                ItemNode.FocusChangeEvent += OnFocusChanged;
                ItemNode.SelectionChangeEvent += OnSelectionChanged;
                // The toggles are set before subscribing to the item's lock event.
                LockToggle.IsOn = ItemNode.Item.IsLocked;
                HiddenToggle.IsOn = ItemNode.Item.IsHidden;
                ItemNode.Item.IsLockedChangeEvent += OnLockChanged;
                ItemNode.Item.PropertyChangeEvent += OnItemPropertyChange;
                RefreshTogglesVisible();
                if (_isPointerOver)
                {
                    _data.ItemNode().IsFocused = true;
                }

                IsFocused = ItemNode.IsFocused;
                RefreshIconAndText();
                RefreshState();
            }
        }

        /// <summary>
        /// Reacts only to the IsHidden property, matched by its name string.
        /// </summary>
        private void OnItemPropertyChange(ItemBase arg1, ItemPropertyData data)
        {
            if (data.Name == ItemProperty.IsHidden.ToString())
            {
                HiddenToggle.IsOn = WorkspaceItem.IsHidden;
            }
        }

        private void RefreshIconAndText()
        {
            EnsureInitialized();
            if (ItemNode != null)
            {
                _inputField.text = ItemNode.Item.ItemName;
                _icon.ItemType = ItemNode.Item.ItemType;
            }
        }

        /// <summary>
        /// Handler for the item's own lock event: copies the item's lock state into the toggle.
        /// </summary>
        private void OnLockChanged(ItemBase item)
        {
            LockToggle.IsOn = item.IsLocked;
            RefreshToggleColor(LockToggle);
            RefreshTogglesVisible();
        }

        /// <summary>
        /// Handler for a user click on the lock toggle: applies the toggle's state to the items the
        /// bound item enumerates, then refreshes the workspace actions.
        /// </summary>
        private void OnLockChanged(HierarchyToggle obj)
        {
            ChangeItemsLocked(_data.Item(), LockToggle.IsOn);
            RefreshToggleColor(LockToggle);
            _hierarchy.Workspace.Actions.Refresh();
        }

        private void ChangeItemsLocked(ItemBase parent, bool isLocked)
        {
            foreach (ItemBase item in parent)
            {
                item.IsLocked = isLocked;
            }
        }

        /// <summary>
        /// Clears focus, then after the base update reloads the name and icon from the item.
        /// </summary>
        protected override void UpdateView()
        {
            IsFocused = false;
            base.UpdateView();
            RefreshIconAndText();
        }

        private void OnSelectionChanged(ItemNode itemNode)
        {
            RefreshSelection();
        }

        /// <summary>
        /// Copies the item node's selection into the hierarchy's selection, using this row's Index.
        /// </summary>
        private void RefreshSelection()
        {
            if (ItemNode.IsSelected)
            {
                _hierarchy.Select(Index);
            }
            else
            {
                _hierarchy.Deselect(Index);
            }
            RefreshState();
        }

        /// <summary>
        /// Fallback for a missed pointer-exit: if the row is marked hovered but the mouse is no
        /// longer inside its rect, the exit logic runs.
        /// </summary>
        public virtual void Update()
        {
            EnsureInitialized();
            if (_isPointerOver && !RectTransform.ContainsCurrentMousePoint(null))
            {
                OnPointerExit();
            }
        }

        /// <summary>
        /// Order of priority: drop state, then selection, then focus, then default. The Selection
        /// image shows only in drop state. The icon and the switched-on toggles follow the chosen
        /// text colour.
        /// </summary>
        private void RefreshState()
        {
            _selection.enabled = _isDropState;
            Color textColor;
            if (_isDropState)
            {
                Background.color = _hierarchy.Tree.DefaultBackgroundColor;
                textColor = _hierarchy.Tree.SelectedColor;
            }
            else if (IsSelected)
            {
                Background.color = _hierarchy.Tree.SelectedBackgroundColor;
                textColor = _hierarchy.Tree.SelectedColor;
            }
            else if(IsFocused)
            {
                Background.color = _hierarchy.Tree.DefaultBackgroundColor;
                textColor = GraphicsConstants.ElementHover;
            }
            else
            {
                Background.color = _hierarchy.Tree.DefaultBackgroundColor;
                textColor = _hierarchy.Tree.DefaultColor;
            }
            Text.color = textColor;
            RefreshToggleColor(LockToggle);
            RefreshToggleColor(HiddenToggle);
            _icon.Image.color = textColor;
        }

        /// <summary>
        /// A switched-on toggle takes the row's text colour; a switched-off one takes the hover
        /// colour. RefreshState sets Text.color before calling this, so the colour matches the new
        /// state.
        /// </summary>
        public void RefreshToggleColor(HierarchyToggle toggle)
        {
            Color hoverColor =  IsSelected? _eyeHoverColorSelected : _eyeHoverColor;
            toggle.Color = toggle.IsOn ? Text.color : hoverColor;
            RefreshTogglesVisible();
        }

        private void OnFocusChanged(ItemNode node)
        {
            IsFocused = node.IsFocused;
        }

        private void OnDoubleClick(int arg0)
        {
            SetEditing(true);
        }

        /// <summary>
        /// Entering edit mode lets the Text canvas group take input and selects the field. Leaving
        /// it disables the field one frame later. It renames only when the trimmed text is
        /// non-empty and the untrimmed text differs from the current name; blank text restores the
        /// old name.
        /// </summary>
        private void SetEditing(bool isEditing)
        {
            _textCanvasGroup.interactable = isEditing;
            _textCanvasGroup.blocksRaycasts = isEditing;
            if (isEditing)
            {
                _inputField.text = WorkspaceItem.ItemName;
                SelectText();
            }
            else
            {
                StartCoroutine(DisableInput());
                string newName = _inputField.text;
                if (!newName.Trim().IsEmpty())
                {
                    if (ItemNode.Item.ItemName != newName)
                    {
                        _hierarchy.RenameItem(ItemNode.Item, newName);
                    }
                }
                else
                {
                    _inputField.text = ItemNode.Item.ItemName;
                }
            }
        }
        
        /// <summary>
        /// Clicks are ignored while the workspace drag key is held or the workspace is being
        /// dragged, and when the item's GameObject is not interactable.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (ControlsConstants.WorkspaceDragKey.IsPressed() || ControlsUtil.IsDraggingWorkspace)
            {
                return;
            }
            if (ItemNode.Item.gameObject.IsInteractable())
            {
                base.OnPointerClick(eventData);
            }
        }

        public void SelectText()
        {
            _inputField.interactable = false;
            _inputField.interactable = true;
            _inputField.Select();
        }

        /// <summary>
        /// Only the context-menu button does anything: it opens the item's context menu, if it has
        /// one. Nothing happens during a workspace drag.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (ControlsUtil.IsDraggingWorkspace)
            {
                return;
            }
            if (eventData.button == ControlsConstants.ContextMenuButton)
            {
                WorkspaceItem.Selectable.ContextMenu?.ShowContextMenu(eventData, true);
            }
        }

        public void EditItemSymbol()
        {
            // The cast throws InvalidCastException if the bound item is not a SymbolItem.
            _hierarchy.Workspace.SymbolsContoller.RunEditSymbolItemCommand((SymbolItem) ItemNode.Item);
        }

        /// <summary>
        /// After the base expand or collapse, TreeUtil.TryToggleChildren is applied to this row.
        /// </summary>
        protected override void ToggleNode()
        {
            base.ToggleNode();   
            TreeUtil.TryToggleChildren(this);  
        }
    }
}
