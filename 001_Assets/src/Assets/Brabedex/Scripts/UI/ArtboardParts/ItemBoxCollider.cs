/*
 * Gives an item a 2D box collider that follows its rect size and position. The collider starts
 * off. It turns on only while a multiselection is in progress or while the item itself is
 * selected. It checks this again whenever the workspace's multiselection state changes and
 * whenever `ItemEditContainer` refreshes selection.
 */
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI.ArtboardParts
{
    public class ItemBoxCollider : RectTransformBehaviour
    {
        /// <summary>
        /// Property names are cached once so width and height changes can be matched by string
        /// comparison.
        /// </summary>
        private static readonly string Width = ItemProperty.Width.ToString();
        private static readonly string Height = ItemProperty.Height.ToString();

        private ItemBase _item;
        private BoxCollider2D _collider;
        private Workspace _workspace;

        protected override void Awake()
        {
            base.Awake();
            DoInitialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            _item = GetComponent<ItemBase>();
            _collider = gameObject.ForceComponent<BoxCollider2D>();
            _collider.enabled = false;
            AdjustColliderSize();
            _item.PropertyChangeEvent += OnPropertyChanged;
            _workspace = (Workspace) _item.Workspace;
        }

        private void AdjustColliderSize()
        {
            // Each axis is at least 1, so an empty rect still has a collider; for example, a 0×40
            // rect gives a 1×40 box. The offset moves the box to the rect's centre, whatever the
            // pivot.
            _collider.size = RectTransform.rect.size.Max(Vector2.one);
            _collider.offset = RectTransform.GetLocalCenterPivotOffset();
        }

        private void OnPropertyChanged(ItemBase arg1, ItemPropertyData property)
        {
            if (property.Name == Width || property.Name == Height)
            {
                AdjustColliderSize();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The subscription lasts only while the component is enabled, so a disabled item
            // ignores multiselection changes.
            _workspace.Multiselection.SelectionStateChangeEvent += OnSelectionStateChange;
        }

        private void OnSelectionStateChange(bool obj)
        {
            RefreshColliderEnabled();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _workspace.Multiselection.SelectionStateChangeEvent -= OnSelectionStateChange;
        }

        /// <summary>
        /// `Initialize` is called first because this method is also reached from
        /// `ItemEditContainer`, not only from this component's own events.
        /// </summary>
        public void RefreshColliderEnabled()
        {
            Initialize();
            _collider.enabled = _workspace.Multiselection.IsSelecting || _item.Selectable.IsSelected;
        }
    }
}
