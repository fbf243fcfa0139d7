/*
 * Keeps an action menu pinned to the selected item and runs the drag that turns a chosen action
 * into a link. Selection changes, artboard changes, transition setting changes and symbol popup
 * events all lead to Refresh or to re-enabling targets; Refresh picks the item to follow and shows
 * or hides the whole control. A toggle press or a drag start calls StartDragAction, which switches
 * on the drop targets and the arrow; LateUpdate then stretches the arrow to the mouse every frame.
 * Releasing the mouse calls EndDragAction, which builds a link from the active target and adds it
 * through the workspace before EndAddingAction resets every helper. The cancel key only resets, so
 * nothing is added.
 */
using System;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.UndoRedo.Actions;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Geometry;
using Assets.Telriren.UnityUtils.UnityConstants;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.Layers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.ActionsParts
{
    public class Actions : BehaviourBase,
        IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler
    {
        private static readonly Vector2 ThumbDirection = Vector2.right;
        private ActionsPanel _actionsPanel;
        /// <summary>
        /// Backing flag for IsActionsPanelVisible, compared on every set so that the panel and icon
        /// are only updated when the state really changes.
        /// </summary>
        private bool _isActionsPanelVisible;
        private Workspace _workspace;
        /// <summary>
        /// The item the menu follows. Refresh picks it, and LateUpdate clears it when the item is
        /// no longer enabled.
        /// </summary>
        private ISelectable _selectedItem;
        private RectTransform _rectTransform;
        private Arrow _arrow;
        /// <summary>
        /// Non-null only while an action drag is in progress. Update, EndDragAction and OnBeginDrag
        /// test it to tell whether a drag is active.
        /// </summary>
        private ActionToggle _currentToggle;
        private CanvasGroup _canvasGroup;
        public RectTransform ActionsIcon { get; private set; }

        /// <summary>
        /// Reused every frame by PositionToItem, so placing the menu allocates nothing.
        /// </summary>
        private readonly BoundsRect _selectedItemBounds = new BoundsRect();
        private readonly Vector3[] _selectedItemCorners = new Vector3[4];
        private global::Brabedex.Scripts.UI.Layers.Root _root;

        public bool IsActionsPanelVisible
        {
            get { return _isActionsPanelVisible; }
            set
            {
                if (_isActionsPanelVisible != value)
                {
                    _actionsPanel.IsVisible = value;
                    _isActionsPanelVisible = value;
                    if (_isActionsPanelVisible)
                    {
                        // Opening the panel rebuilds its toggles for the current item and pushes
                        // it back inside its container, so _selectedItem must already be set.
                        _actionsPanel.Refresh(_selectedItem.Item);
                        _actionsPanel.FitToScreen();
                    }
                    // The icon and the open panel are never shown together: opening the panel
                    // hides the icon and closing it brings the icon back.
                    ActionsIcon.gameObject.SetActive(!_isActionsPanelVisible);
                }
            }
        }

        public override bool IsVisible
        {
            get { return gameObject.activeSelf; }
            set
            {
                gameObject.SetActive(value);
                // Hiding the whole control also closes the panel and removes the arrow and the
                // external output view, so none of them outlives the menu.
                if (!value)
                {
                    IsActionsPanelVisible = false;
                    HideArrow();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            ActionsIcon = (RectTransform) transform.Find("ActionsIcon");
            _actionsPanel = GetComponentInChildren<ActionsPanel>("ActionsPanel");
            // The panel is switched on here and switched off again at the end of Start.
            _actionsPanel.IsVisible = true;
            _workspace = GetComponentInParent<Workspace>();
            _rectTransform = GetComponent<RectTransform>();
            _canvasGroup = GetComponent<CanvasGroup>();
            _root = GetComponentInParent<global::Brabedex.Scripts.UI.Layers.Root>();
        }

        protected override void Start()
        {
            base.Start();
            // The arrow sits under the root's Top layer, not under this object. It is found in
            // Start, because _root is only stored in Awake.
            _arrow = _root.Top.GetComponentInChildren<Arrow>();
            _arrow.IsVisible = false;
            // Selection and artboard changes both call Refresh, so the menu follows whichever of
            // the two changed last.
            _workspace.Selection.SelectionChangeEvent += OnSelectionChange;
            _workspace.ScrollableContainer.SelectedArtboardChangeEvent += OnSelectionChange;
            _workspace.SymbolTarget.SymbolSelectEvent += OnSymbolSelect;
            _workspace.SymbolPopup.HideEvent += OnSymbolPopupHide;
            _workspace.TopPanel.TransitionOnChange += OnTransitionsChange;
            // Going through IsVisible also closes the panel and the arrow, so the control starts
            // with nothing shown.
            IsVisible = false;
            _actionsPanel.IsVisible = false;
        }

        private void OnTransitionsChange(bool obj)
        {
            Refresh();
        }

        private void OnSymbolSelect(SymbolItem item)
        {
            _workspace.SymbolPopup.Show(item);
            // While the symbol popup shows a symbol's states, artboard targets are off.
            // OnSymbolPopupHide turns them on again.
            _workspace.TargetManager.Disable();
        }

        public void LateUpdate()
        {
            // Holding a rotate key hides the icon. Otherwise the icon comes back, unless the open
            // panel is standing in for it.
            if (ControlsConstants.RotateKeys.IsAnyKey())
            {
                ActionsIcon.gameObject.SetActive(false);
            }
            else if (!IsActionsPanelVisible)
            {
                ActionsIcon.gameObject.SetActive(true);
            }
            // If the followed item stops being enabled, the control is hidden and the reference is
            // dropped, so nothing is placed against it.
            if(_selectedItem != null && !_selectedItem.IsEnabled)
            {
                IsVisible = false;
                _selectedItem = null;
            }
            if (_selectedItem != null)
            {
                // The menu is re-anchored every frame, so it follows items that move, resize or
                // rotate.
                PositionToItem();
            }
            if (_currentToggle != null)
            {
                // The mouse position is turned into local space and back into world space, so both
                // arrow ends are world points, as Arrow.SetPosition expects.
                var localMosePosition = _rectTransform.ScreenPointToLocal(Input.mousePosition);
                _arrow.SetPosition(
                    _currentToggle.ArrowStartPosition,
                    _rectTransform.TransformPoint(localMosePosition) );
            }
            // A left click that lands outside both the open panel and the icon closes the panel.
            if (IsActionsPanelVisible && MouseButton.Left.IsDown() &&
                !_actionsPanel.RectTransform.ContainsCurrentMousePoint() &&
                !ActionsIcon.ContainsCurrentMousePoint())
            {
                IsActionsPanelVisible = false;
            }
        }

        private void PositionToItem()
        {
            // The item's four world corners are collected into bounds. The menu is then placed on
            // the actual corner nearest to the (Right, Top) point of those bounds. For an
            // unrotated item that corner is the point itself; for a rotated item it is the closest
            // real corner, so the menu stays on the item's outline.
            _selectedItem.Item.RectTransform.GetWorldCorners(_selectedItemCorners);
            _selectedItemBounds.Clear();
            _selectedItemBounds.Add(_selectedItemCorners);
            var position = new Vector2(_selectedItemBounds.Right, _selectedItemBounds.Top);
            var closestCorner = _selectedItemCorners.MinBy(c => c.DistanceToSqr(position)).Value.Element;

            _rectTransform.position = closestCorner;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press anywhere on the control opens the panel only when it lands on the icon.
            if (ActionsIcon.ContainsCurrentMousePoint())
            {
                IsActionsPanelVisible = true;
            }
        }

        private void OnSelectionChange()
        {
            Refresh();
        }

        public void Refresh()
        {
            // Every refresh closes the panel first, so a panel built for the old selection is
            // never left open.
            IsActionsPanelVisible = false;
            // The last selected item wins. With nothing selected, the selected container's
            // artboard name is used instead. If both are missing, the control is hidden.
            _selectedItem = _workspace.Selection.SelectedItems.LastOrDefault() ?? _workspace.SelectedContainer?.ArtboardName;
            IsVisible = _selectedItem != null;
            if (_actionsPanel.IsVisible)
            {
                _actionsPanel.Refresh(_selectedItem.Item);
            }
        }

        public void StartDragAction(ActionToggle actionToggle)
        {
            _currentToggle = actionToggle;
            _currentToggle.IsOn = true;
            // Focus handling is switched off for the whole drag, and EndAddingAction switches it
            // back on.
            _workspace.FocusManager.enabled = false;
            EnableTargetManager();
            _workspace.SymbolTarget.Enable(_workspace.SelectedContainer.ViewContainer);
            _arrow.IsVisible = true;
            _actionsPanel.Dim();
            // The external output target is offered only inside a nested workspace, and never for
            // the Default action.
            if (_workspace.Current != _workspace.Root && actionToggle.ActionId.Type != ActionType.Default)
            {
                _workspace.ExternalActionView.IsVisible = true;
            }
        }

        public void Update()
        {
            // The drag ends as soon as the left button is up, whichever pointer events did or did
            // not reach this object.
            if (_currentToggle != null && !MouseButton.Left.IsPressed())
            {
                EndDragAction();
            }
            if (ControlsConstants.CancelKey.IsDown()) 
            {
                // Cancel resets the drag without calling TryAddAction, so no link is created.
                EndAddingAction();
            }
        }

        public void EndDragAction()
        {
            // Update, OnEndDrag and OnPointerUp can all call this on one release. EndAddingAction
            // clears _currentToggle, so only the first call adds a link.
            if (_currentToggle != null)
            {
                TryAddAction();
                EndAddingAction();
            }
        }

        /// <summary>
        /// Undoes everything StartDragAction switched on and closes the panel, which also restores
        /// its full opacity the next time it opens.
        /// </summary>
        private void EndAddingAction()
        {
            IsActionsPanelVisible = false;
            _workspace.FocusManager.enabled = true;
            _workspace.TargetManager.Disable();
            _workspace.SymbolPopup.SilentHide();
            _workspace.SymbolTarget.Disable();
            _currentToggle = null;
            HideArrow();
        }

        private void OnSymbolPopupHide()
        {
            // When the symbol popup closes while the menu is showing, the symbol and artboard
            // targets are switched back on.
            if (IsVisible)
            {
                _workspace.SymbolTarget.Enable(_workspace.SelectedContainer.ViewContainer);
                EnableTargetManager();
            }
        }

        private void EnableTargetManager()
        {
            // The target manager is given the parent artboard of the item being linked, with null
            // as its first argument.
            _workspace.TargetManager.Enable(null, _selectedItem.Item.ParentArtboard);
        }

        private void HideArrow()
        {
            _arrow.IsVisible = false;
            _workspace.ExternalActionView.IsVisible = false;
        }

        private void TryAddAction()
        {
            var transition = CreateTransition();
            if (transition != null)
            {
                // A pointer-type action on a non-interactable source shows a flashing notice, but
                // the link is still added.
                if (!transition.Source.Interactable && transition.ActionId.RequiresInteractable())
                {
                    var msg = "Object {0} is not interactable. Toggle \"interactable\" on, in order to allow transitions"
                        .FormatThis(transition.Source.ItemName);
                    _workspace.NotificationView.Show(msg, isFlashing:true);
                }
                // The link is added as a command run through the workspace, not by calling
                // transition.Add directly.
                _workspace.ExecuteCommand(new AddActionCommand(_workspace, transition));
            }
        }

        /// <summary>
        /// Targets are checked in a fixed order: first a state picked in the symbol popup
        /// (InternalAction), then the external output view under the mouse (ExternalAction), then a
        /// target artboard other than the source's own (ToArtboardItemAction). With none of these
        /// the result is null and nothing is added. For example, a Click dragged from a button on
        /// artboard A and dropped on artboard B gives a ToArtboardItemAction, while a drop back on
        /// A gives null.
        /// </summary>
        private ItemActionBase CreateTransition()
        {
            ItemActionBase transition = null;
            var sourceItem = _selectedItem.Item;
            // Auto and Default actions belong to the artboard rather than to the selected element,
            // so the source is moved up to the parent artboard.
            if (_currentToggle.ActionId.Type == ActionType.Auto || _currentToggle.ActionId.Type == ActionType.Default)
            {
                sourceItem = sourceItem.ParentArtboard;
            }
            if (_workspace.SymbolPopup.IsVisible && 
                _workspace.SymbolPopup.SelectedArtboard != null)
            {
                return new InternalAction
                (
                    sourceItem,
                    _currentToggle.ActionId,
                    _workspace.SymbolPopup.SymbolItem,
                    _workspace.SymbolPopup.SelectedArtboard.Data
                );
            }
            if (_workspace.ExternalActionView.IsVisible && 
                _workspace.ExternalActionView.RectTransform.ContainsCurrentMousePoint())
            {
                transition = new ExternalAction(sourceItem, _currentToggle.ActionId);
            }
            else if (_workspace.TargetArtboard != null && sourceItem.ParentArtboard != _workspace.TargetArtboard)
            {
                transition = new ToArtboardItemAction(_currentToggle.ActionId, sourceItem, _workspace.TargetArtboard);
            }
            return transition;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Dragging from the control with no toggle pressed starts a Click action by default.
            if (_currentToggle == null)
            {
                StartDragAction(_actionsPanel.ClickToggle);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDragAction();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            EndDragAction();
        }
    }
}
