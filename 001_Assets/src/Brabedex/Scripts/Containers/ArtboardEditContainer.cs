/*
 * Edit-mode container attached to an artboard. Initialization wires up the artboard's focus view,
 * snap grid, context menu, drop support, bounds tracker and mask. It keeps selection in step
 * between itself, its focus view and the artboard's node. Pointer presses pass dimming and
 * selection-disabled checks, are counted for double-click name selection, and then go either to
 * the view container's dragger and the workspace or up the parent hierarchy. The source artboard's
 * container registers incoming transitions on this one, so adding, removing or moving the artboard
 * refreshes incoming and outgoing transition views.
 */
using System;
using System.Collections.Generic;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Snapping;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI.FixedComponents;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.Containers.Edit;
using Brabedex.Scripts.UI.ArtboardParts;
using Brabedex.Scripts.UI.Layers;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Scripts.Containers
{
    public class ArtboardEditContainer : EditContainerBase, IArtboardItemContainer, IPointerDownHandler, ISnapContainer
    {
        /// <summary>
        /// Click count at which a press on an artboard that has children selects its name; an
        /// artboard with no children is selected on the first qualifying press.
        /// </summary>
        private const int SelectionClicks = 2;

        /// <summary>
        /// Advanced every frame in Update and given each qualifying press position in
        /// OnPointerDown; its count is compared with SelectionClicks.
        /// </summary>
        private readonly ClickCounter _clickCounter = new ClickCounter(0.5f);
        /// <summary>
        /// Transitions whose target is this artboard, added through the source container's
        /// OnAddTransition; their views are refreshed when this artboard changes parent or moves.
        /// </summary>
        private readonly List<ArtboardTransition> _targetHereTransitions = new List<ArtboardTransition>();
        
        private bool _isSelected;
        private RectTransform _targetSelection;
        private ArtboardViewContainer _viewContainer;
        private RectMask2D _mask;

        public ArtboardFocusView FocusView { get { return (ArtboardFocusView)base.FocusView; } }
        public SnapGrid SnapGrid { get; private set; }
        public ItemBase Item { get { return Artboard; } }
        public Artboard Artboard { get; private set; }
        protected ItemNode Node { get { return Artboard.Node; } }
        public int Index { get { return Artboard.Index; } }
        public ArtboardContextMenu ContextMenu { get; private set; }
        public ArtboardBounds Bounds { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The guard, together with writing _isSelected before Node.IsSelected, makes any
                // re-entry through OnSelectionChange with the same value a no-op.
                if(_isSelected != value)
                {
                    _isSelected = value;
                    RefreshSelected();
                    Node.IsSelected = value;
                }
            }
        }

        public bool IsCurrentTarget
        {
            // Write-only; it toggles the TargetSelection child found in DoInitialize, so it must
            // not be set before that has run.
            set { _targetSelection.gameObject.SetActive(value); }
        }

        public bool StealChildFocus { get { return false; } }

        public bool IsEnabled
        {
            get { return FocusView.gameObject.activeSelf; }
            set { FocusView.gameObject.SetActive(value); }
        }

        public ArtboardViewContainer ViewContainer
        {
            get { return _viewContainer; }
            set
            {
                _viewContainer = value;
                FocusView.OnAddedToContainer(value);
            }
        }

        /// <summary>
        /// Selection is refused while the artboard name is dimmed.
        /// </summary>
        public override bool IsSelectionEnabled { get { return !ArtboardName.IsDimmed; } }

        private void RefreshSelected()
        {
            FocusView.IsTransformVisible = _isSelected;
        }

        protected override void Awake()
        {
            base.Awake();
            RefreshMask();
        }

        protected override void DoInitialize()
        {
            // Artboard must be fetched before the snap grid and the event subscriptions, which all
            // read it; the target highlight starts hidden.
            base.DoInitialize();
            gameObject.AddComponent<ArtboardDropSupport>();
            ContextMenu = gameObject.AddComponent<ArtboardContextMenu>();
            Artboard = GetComponent<Artboard>();
            SnapGrid = new SnapGrid(Artboard, this);
            SnapGrid.Initialize();
            // Searches inactive children too, because IsCurrentTarget keeps this object
            // deactivated.
            _targetSelection = this.GetComponentInChildren<RectTransform>("TargetSelection", true);
            gameObject.ForceComponent<ItemBoxCollider>();
            Artboard.Transitions.CreateTransitionEvent += OnCreateTransition;
            Artboard.PropertyChangeEvent += OnPropertyChange;
            Bounds = gameObject.ForceComponent<ArtboardBounds>();
            IsCurrentTarget = false;
        }

        /// <summary>
        /// Adds the RectMask2D once and caches it; later calls only sync its enabled state with
        /// Artboard.MaskChildren.
        /// </summary>
        public void RefreshMask()
        {
            if (_mask == null)
                _mask = gameObject.ForceComponent<RectMask2D>();
            _mask.enabled = Artboard.MaskChildren;
        }

        private void OnPropertyChange(ItemBase item, ItemPropertyData data)
        {
            // Dimension changes invalidate the cached bounds; an IsHome change makes this the
            // symbol's home artboard only when the new value is true.
            if(ItemUtil.IsDimensionProperty(data))
                Bounds.SetDirty();
            if(data.Name == ItemProperty.IsHome.ToString())
            {
                if ((bool) data.GetValue(Artboard))
                    Artboard.ParentSymbol.HomeArtboard = Artboard;
            }
        }

        public ArtboardName ArtboardName { get { return FocusView.ArtboardName; } }

        protected override void Start()
        {
            base.Start();
            RefreshSelected();
        }

        public override void Initialize(Workspace workspace)
        {
            base.Initialize(workspace);
            // Node selection changes made elsewhere reach IsSelected through this subscription;
            // the object is activated only after the content has its edit component.
            Node.SelectionChangeEvent += OnSelectionChange;
            Artboard.Content.gameObject.ForceComponent<ArtboardEditContent>();
            gameObject.SetActive(true);
        }

        protected override FocusView CreateFocusView(Workspace workspace)
        {
            return ArtboardFocusView.Instantiate(workspace, this);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Dimmed means selection is disabled workspace-wide, or artboards are dimmed and this
            // is not the selected container (&& binds before ||). isClicked is read before any
            // selection below, so it reflects whether the name was already selected when the press
            // began.
            var isDim = Workspace.ScrollableContainer.IsArtboardsDimmed && Workspace.SelectedContainer != this || Workspace.IsSelectionDisabled;
            var isClicked = ArtboardName.IsSelected && !isDim;

            // Only an undimmed main-button press with no drag pending and no current focus selects
            // this container and counts a click. Example: on an unlocked artboard with children,
            // the first press only makes it the selected container; a press that brings the
            // counter to 2 also selects its name.
            if (!isDim && (int)eventData.button == (int)ControlsConstants.MainButton &&
                !Workspace.IsDraggingPressed && Workspace.FocusManager.CurrentFocus == null)
            {
                Workspace.SelectedContainer = this;
                _clickCounter.Click(eventData.pressPosition);
                if (Node.Children.IsEmpty() || (_clickCounter.ClickCount == SelectionClicks && !Item.IsLocked))
                {
                    Workspace.Selection.Select(ArtboardName);
                }
            }
            // A press on an already selected name starts a drag through the view container's
            // dragger and is also executed on the workspace; any other press goes to the parent
            // hierarchy.
            if (isClicked)
            {
                _viewContainer.Dragger.OnPointerDown(eventData);
                Workspace.Execute(eventData, ExecuteEvents.pointerDownHandler);
            }
            else this.ExecuteParentHierarchy(eventData, ExecuteEvents.pointerDownHandler);
        }

        public void Update()
        {
            _clickCounter.UpdateWithDeltaTime();
        }

        private void OnSelectionChange(ItemNode node)
        {
            // The container becomes the workspace's selected container on selection, unless a
            // multi-selection is in progress.
            IsSelected = Node.IsSelected;
            if (!Workspace.Multiselection.IsSelecting && Node.IsSelected)
                Workspace.SelectedContainer = this;
        }

        protected override void DoDestroy()
        {
            // FocusView is null-checked here as in OnEnable and OnDisable; it is destroyed before
            // the base teardown.
            FocusView?.Destroy();
            base.DoDestroy();
        }

        public override void RemoveFromArtboard()
        {
            // After the base removal the container is deactivated and its focus view detached.
            base.RemoveFromArtboard();
            gameObject.SetActive(false);
            FocusView.RemoveFromArtboard();
        }

        public bool ContainsMousePointer()
        {
            return RectTransform.ContainsCurrentMousePoint() || FocusView.ContainsMousePointer();
        }

        public void RefreshSiblingIndex()
        {
            // Keeps sibling order equal to the node index, so UI draw order follows item order.
            transform.SetSiblingIndex(Node.Index);
        }

        public void OnAddOffspring(ItemBase item)
        {
        }

        public void OnRemoveOffspring(ItemBase item)
        {
        }

        /// <summary>
        /// Registers the transition on its target's container, not on this one; the cast requires
        /// the target to be an edited artboard.
        /// </summary>
        public void OnAddTransition(ArtboardTransition transition)
        {
            ((ArtboardEditContainer) transition.Target.Container).AddTargetHereTransition(transition);
        }

        private void AddTargetHereTransition(ArtboardTransition transition)
        {
            _targetHereTransitions.Add(transition);
        }

        public void OnRemoveTransition(ArtboardTransition transition)
        {
        }

        private void OnCreateTransition(ArtboardTransitionBase transition)
        {
            // Internal transitions raised by the artboard and external ones passed to
            // OnCreateExternalTransition both build their view in this workspace.
            CreateTransitionView(transition);
        }

        private void CreateTransitionView(ArtboardTransitionBase transition)
        {
            transition.CreateView(Workspace);
        }

        public void OnCreateExternalTransition(ArtboardExternalTransition transition)
        {
            CreateTransitionView(transition);
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // FocusView is null until it is created, so early enables skip it; later re-enables
            // also reapply the selection visuals.
            if (FocusView != null)
            {
                FocusView.IsEnabled = true;
                RefreshSelected();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (FocusView != null)
                FocusView.IsEnabled = false;
        }

        public override void OnAddToParent()
        {
            base.OnAddToParent();
            // Re-shows incoming transition views and reasserts the home artboard when the artboard
            // rejoins its parent.
            RefreshTargetHereTransition();
            if(Artboard.IsHome)
                Artboard.ParentSymbol.HomeArtboard = Artboard;
        }

        public override void OnRemoveFromParent()
        {
            base.OnRemoveFromParent();
            // Parks the transform under Workspace.DeletedItems with local values kept, then
            // refreshes incoming transitions so their views react to the removal.
            transform.SetParent(Workspace.DeletedItems, false);
            RefreshTargetHereTransition();
        }

        private void RefreshTargetHereTransition()
        {
            foreach (var transition in _targetHereTransitions)
            {
                if (transition.View != null)
                    transition.View.RefreshVisibility();
            }
        }

        public void UpdateTransitionPositions()
        {
            // Moving an artboard shifts both ends of its links, so outgoing transitions and every
            // incoming view are marked dirty.
            Artboard.Transitions.SetPositionsDirty();
            foreach (var transition in _targetHereTransitions)
            {
                if (transition.View != null)
                    transition.View.SetPositionDirty();
            }
        }
    }
}
