/*
 * Base for the edit-mode container attached to a workspace item. Awake finds the item component
 * and subscribes to its properties-restored event. Initialize with a workspace stores the
 * workspace, runs the same setup and builds the focus view, whose enabled flag then follows this
 * component's enable state. Adding to or removing from an artboard keeps the parent symbol's
 * sketch object list in step for items that have a sketch id.
 */
using Assets.Brabedex.Scripts.Focus;
using Assets.Brabedex.Scripts.Movement;
using Assets.Brabedex.Scripts.Preview;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ArtboardParts;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using Assets.Externals.Telriren.UnityUtils.Symbols.Previews;
using Assets.Externals.Telriren.UnityUtils.Symbols.WorkspaceItem;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Containers.Edit
{
	public abstract class EditContainerBase : RectTransformBehaviour, IItemContainer
    {
        private ItemBase _item;

        public Assets.Brabedex.Scripts.UI.Workspace Workspace { get; private set; }
        /// <summary>
        /// Reads the item's parent artboard container, so it needs the item set by DoInitialize and
        /// an item that has a parent artboard.
        /// </summary>
        public virtual bool IsSelectionEnabled => _item.ParentArtboard.Container.IsSelectionEnabled;

        public FocusView FocusView { get; private set; }

        public virtual void Initialize(Assets.Brabedex.Scripts.UI.Workspace workspace)
        {
            Workspace = workspace;
            Initialize();
            // The focus view is created only here, so a container set up only through Awake has
            // none, and the enable handlers skip it.
            FocusView = CreateFocusView(workspace);
        }
        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }
        protected override void DoInitialize()
        {
            base.DoInitialize();
            _item = GetComponent<ItemBase>();
            _item.PropertiesRestoredEvent += OnPropertiesRestored;
        }
        protected virtual void OnPropertiesRestored(ItemBase item)
        {
        }
        public virtual void AddToArtboard()
        {
            // Only items with a sketch id are tracked in the parent symbol's sketch objects; this
            // adds them and BeforeRemoveFromArtboard removes them.
            if (_item.SketchId != null)
            {
                _item.ParentSymbol.SketchObjects.AddItem(_item);
            }
        }
        public virtual void RemoveFromArtboard()
        {
            // Removal only refreshes the item's transitions; the sketch list cleanup happens in
            // BeforeRemoveFromArtboard.
            _item.Actions.RefreshTransitions();
        }
        public void BeforeRemoveFromArtboard()
        {
            if (_item.SketchId != null)
            {
                _item.ParentSymbol.SketchObjects.RemoveItem(_item);
            }
        }
        public void DestroyContainer()
        {
            DoDestroy();
        }
        public virtual void OnAddTransition(ItemActionBase itemAction)
        {
        }
        public virtual void OnRemoveTransition(ItemActionBase itemAction)
        {
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            // The focus view is null until the workspace Initialize creates it, for example when
            // the component is enabled before that call.
            if (FocusView != null)
            {
                FocusView.IsEnabled = true;
            }
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            if (FocusView != null)
            {
                FocusView.IsEnabled = false;
            }
        }

        protected abstract FocusView CreateFocusView(Assets.Brabedex.Scripts.UI.Workspace workspace);
        protected virtual void DoDestroy()
        {
        }
        public virtual void OnAddToParent()
        {
        }
        public virtual void OnRemoveFromParent()
        {
        }
    }
}
