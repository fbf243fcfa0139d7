/*
 * The frame of a workspace item: it follows the item's rect, shows while the pointer focuses the
 * item, carries the item's context menu, and holds the item's Resizer, whose handles show while the
 * item is selected, unless a rotate key is held: then they step aside for the rotate and pivot handles.
 */
using System;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Transformations;
using Assets.Brabedex.Scripts.Transformations.Rotate;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Sizing;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.ContextMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.Focus
{
    /// <summary>
    /// Every setter below stores its flag and then calls Refresh, which is the only place the flags
    /// are combined into what the frame and the handles show.
    /// </summary>
    public class FocusView : RectangleBorder
    {
        /// <summary>
        /// Set through IsTransformVisible; it gates the frame and every transformation handle.
        /// </summary>
        private bool _isTransformVisible;
        /// <summary>
        /// Starts true, so once a workspace is set, the resizer is moved into the sizing layer
        /// unless IsEnabled is set to false.
        /// </summary>
        private bool _isEnabled = true;
        private bool _isFocused;
        /// <summary>
        /// Hides the frame only for pointer focus; while IsTransformVisible is set, the frame still
        /// shows.
        /// </summary>
        private bool _isFocusMuted;
        /// <summary>
        /// Hides the handles but leaves the frame alone.
        /// </summary>
        private bool _isEditingBindings;
        /// <summary>
        /// Mirrors whether any rotate key is down; Update polls the keys.
        /// </summary>
        private bool _isRotateKeyHeld;

        public Workspace Workspace { get; private set; }
        public ItemBase ItemBase { get; private set; }
        public Resizer Resizer { get; private set; }
        public bool Interactable { get; set; } = true;
        /// <summary>
        /// Looked up on each access; it is null until a menu component is on this object.
        /// </summary>
        public WorkspaceItemContextMenuBase ContextMenu => GetComponent<WorkspaceItemContextMenuBase>();

        /// <summary>
        /// Subscribing forwards straight to the Resizer, so the Resizer must already be found by
        /// DoInitialize.
        /// </summary>
        public event Action<TransformationRect> TransformStartEvent
        {
            add => Resizer.TransformStart += value;
            remove => Resizer.TransformStart -= value;
        }

        public event Action<TransformationRect> TransformEndEvent
        {
            add => Resizer.TransformEnd += value;
            remove => Resizer.TransformEnd -= value;
        }

        public bool IsTransformVisible
        {
            get => _isTransformVisible;
            set
            {
                _isTransformVisible = value;
                Refresh();
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                // Reparents the handles before refreshing, so the resizer sits in its layer by the
                // time it is shown.
                SetResizerParent(value);
                Refresh();
            }
        }

        public bool IsFocusMuted
        {
            get => _isFocusMuted;
            set
            {
                _isFocusMuted = value;
                Refresh();
            }
        }

        public bool IsEditingBindings
        {
            set
            {
                _isEditingBindings = value;
                Refresh();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            // Inactive children are searched too, since the resizer may be hidden at this point.
            Resizer = GetComponentInChildren<Resizer>(true);
            // The rotaters, outside the resizer's object, are its points too, in the directions they hold.
            foreach (var rotater in GetComponentsInChildren<RotaterPoint>(true))
            {
                rotater.Initialize(Resizer, rotater.Direction);
            }
        }

        /// <summary>
        /// Order matters: the workspace must be set before SetResizerParent, which does nothing
        /// without it.
        /// </summary>
        protected FocusView Initialize(Workspace workspace, ItemBase item)
        {
            Initialize();
            Workspace = workspace;
            ItemBase = item;
            // The menu component is added only when none is present, so initializing the view
            // again doesn't stack menus.
            if (item.ContextMenuType != null && ContextMenu == null)
            {
                gameObject.AddComponent(item.ContextMenuType);
            }
            SetResizerParent(_isEnabled);
            // This subscription is removed in Destroy.
            item.Node.FocusChangeEvent += OnFocusChange;
            // Makes the item's rect the frame's target, so the frame lines up with the item at
            // once and then every frame.
            Initialize(item.RectTransform);
            Refresh();
            return this;
        }

        public void Focus()
        {
            _isFocused = true;
            Refresh();
        }

        public void AddToArtboard()
        {
            // Only the view is reactivated; Refresh then decides whether the resizer shows.
            gameObject.SetActive(true);
            Refresh();
        }

        public void RemoveFromArtboard()
        {
            gameObject.SetActive(false);
            // Once the resizer lives in the sizing layer, deactivating this view doesn't reach it,
            // so it is hidden separately.
            if (Resizer != null)
            {
                Resizer.gameObject.SetActive(false);
            }
        }

        public void Destroy()
        {
            if (ItemBase != null)
            {
                ItemBase.Node.FocusChangeEvent -= OnFocusChange;
            }
            // The resizer is destroyed on its own only when it has been moved out of this view;
            // otherwise it goes with this object.
            if (Resizer != null && Resizer.transform.parent != transform)
            {
                Destroy(Resizer.gameObject);
            }
            Destroy(gameObject);
        }

        public bool ContainsMousePointer()
        {
            // The resizer may not be a child of this view, so its handles are tested apart from
            // the frame; inactive handles are not searched and so never count.
            return RectTransform.ContainsCurrentMousePoint()
                   || Resizer != null && Resizer.gameObject.activeInHierarchy
                   && Resizer.GetComponentsInChildren<TransformationPoint>().Any(p => p.RectTransform.ContainsCurrentMousePoint());
        }

        // The handles of an enabled item lie in the workspace's sizing layer, above all items.
        protected virtual void SetResizerParent(bool isEnabled)
        {
            // Before Initialize(workspace, item) the workspace is null, so this call does nothing,
            // and that method repeats it.
            if (Resizer == null || Workspace == null)
            {
                return;
            }
            // Passing true keeps the handles in place on screen when they change parent.
            Resizer.transform.SetParent(isEnabled ? Workspace.SizingElements : transform, true);
        }

        public void Update()
        {
            // Refreshes only when the held state flips, not every frame.
            if (_isRotateKeyHeld != ControlsConstants.RotateKeys.IsAnyKey())
            {
                _isRotateKeyHeld = !_isRotateKeyHeld;
                Refresh();
            }
        }

        private void OnFocusChange(ItemNode node)
        {
            _isFocused = node.IsFocused;
            Refresh();
        }

        // The frame shows while the item is selected or focused; the transformation handles (the
        // resizer, the rotaters and the pivot) while it is selected; the resizer not while a rotate key is held.
        private void Refresh()
        {
            var frame = GetComponent<Graphic>();
            if (frame != null)
            {
                // Example: enabled, not transform-visible, focused and not muted shows the frame;
                // the same with muted hides it.
                frame.enabled = _isEnabled && (_isTransformVisible || _isFocused && !_isFocusMuted);
            }
            bool isTransformActive = _isEnabled && _isTransformVisible && !_isEditingBindings;
            if (Resizer != null)
            {
                Resizer.gameObject.SetActive(isTransformActive && !_isRotateKeyHeld);
            }
            // Looked up on each refresh including inactive ones, since an earlier refresh may have
            // deactivated them.
            foreach (var rotater in GetComponentsInChildren<RotaterPoint>(true))
            {
                rotater.gameObject.SetActive(isTransformActive);
            }
            foreach (var anchor in GetComponentsInChildren<AnchorDragAndDropper>(true))
            {
                anchor.gameObject.SetActive(isTransformActive);
            }
        }
    }
}
