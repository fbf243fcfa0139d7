/*
 * Keeps a view's hover focus in step with the focus flag on a workspace item's node, in both
 * directions. Pointer enter and exit set IsFocused, which writes through to the node and refreshes
 * the view. The node's FocusChangeEvent, subscribed whenever Item is assigned, feeds changes made
 * elsewhere back into IsFocused. Assigning Item moves the listener from the old item to the new
 * one, then calls OnItemSet and RefreshState.
 */
using Assets.Brabedex.Scripts.Utils;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabedex.Scripts.Bindings.Properties
{
    public abstract class FocusedItemBase<T> : RectTransformBehaviour, IPointerEnterHandler, IPointerExitHandler
        where T : MonoBehaviour, IStateRefreshable
    {
        private ItemBase _item;
        private bool _isFocused;

        protected T View { get; private set; }
        public ItemBase Item
        {
            get => _item;
            set
            {
                // Assigning the same item again does nothing, so listeners are never added twice
                // for one item.
                if (_item != value)
                {
                    if (_item != null)
                    {
                        RemoveItemListeners(_item);
                    }
                    _item = value;
                    if (_item != null)
                    {
                        AddItemListeners(_item);
                    }
                    OnItemSet();
                    RefreshState();
                }
            }
        }
        public bool IsFocused
        {
            get => _isFocused;
            set
            {
                // If setting the node flag raises FocusChangeEvent, the callback arrives here with
                // the same value and stops at this check.
                if (_isFocused != value)
                {
                    _isFocused = value;
                    // With no item assigned, only the local flag and the view change.
                    if (_item != null)
                    {
                        _item.Node.IsFocused = value;
                    }
                    RefreshState();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // RefreshState reads View, which stays null until this line runs.
            View = GetComponent<T>();
        }
        protected override void Start()
        {
            base.Start();
            RefreshState();
        }
        protected virtual void OnItemSet()
        {
        }

        protected virtual void RefreshState()
        {
            View.RefreshState();
        }

        private void OnFocusChange(ItemNode item)
        {
            IsFocused = item.IsFocused;
        }
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // Hovering while the workspace is being dragged does not take focus, but leaving
            // always clears it.
            if (!ControlsUtil.IsDraggingWorkspace)
            {
                IsFocused = true;
            }
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            IsFocused = false;
        }

        protected virtual void AddItemListeners(ItemBase item)
        {
            item.Node.FocusChangeEvent += OnFocusChange;
        }
        protected virtual void RemoveItemListeners(ItemBase item)
        {
            item.Node.FocusChangeEvent -= OnFocusChange;
        }
    }
}
