/*
 * Shared popup listing a transition's valid actions, with one row type per action kind drawn from
 * pooled templates. Show stores the transition and an anchor rect, loads the actions, and places
 * the popup beside the anchor. A mouse press outside the popup closes it, unless a row has asked
 * to skip one press, and so does a zoom change. Closing deselects the transition when it asks for
 * that. Removing a row shrinks the list and repositions the popup, or hides it once no rows
 * remain.
 */
using System;
using Assets.Externals.Telriren.UnityUtils.Symbols.Actions;
using Assets.Brabedex.Scripts.UI.ActionsParts.Transitions;
using Assets.Brabedex.Scripts.UI.Selection;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.UI.Controls;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Assets.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.UI.Layers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Brabedex.Scripts.UI.ActionsParts.Transitions.Views
{
    public class TransitionActionsPopup : MultiTypeRepeater<ItemActionBase, PopupActionItem>
    {
        /// <summary>
        /// Local-space distance to the right of the anchor at which the popup is placed.
        /// </summary>
        public float HorizontalOffset = 20;

        /// <summary>
        /// One-shot flag set by rows whose controls extend beyond the popup, so that press does not
        /// close it.
        /// </summary>
        private readonly Flag _dontCloseOnMouseClick = new Flag(false);

        private Root Root;
        private ISelectableTransition _transition;
        private RectTransform _positionObject;
        
        public Workspace Workspace => Root.Workspace;

        /// <summary>
        /// No default row; GetItemType picks a row type for every action.
        /// </summary>
        protected override PopupActionItem DefaultItem => null;
        
        /// <summary>
        /// External and internal actions get their own editable rows; any other action gets the
        /// plain row with text and delete.
        /// </summary>
        protected override Type GetItemType(ItemActionBase data)
        {
            if (data is ExternalAction)
                return typeof(ExternalActionPopupItem);
            if (data is InternalAction)
                return typeof(InternalActionPopupItem);
            return typeof(PopupActionItem);
        }

        public void DontCloseOnMouseClick()
        {
            _dontCloseOnMouseClick.SetOn();
        }

        protected override void Awake()
        {
            base.Awake();
            // The three row templates must exist as children; they are registered with the pool so
            // each row type can be instantiated.
            PopupActionItem actionItemTemplate = this.GetComponentInChildren<PopupActionItem>("ActionItem");
            ExternalActionPopupItem externalActionTemplate = GetComponentInChildren<ExternalActionPopupItem>();
            InternalActionPopupItem internalActionTemplate = GetComponentInChildren<InternalActionPopupItem>();
            
            Pool.AddPrefab(actionItemTemplate);
            Pool.AddPrefab(externalActionTemplate);
            Pool.AddPrefab(internalActionTemplate);

            Root = GetComponentInParent<Root>();
            // Zooming moves the anchor on screen, so the handler closes the popup instead of
            // tracking it.
            Root.Workspace.ScrollableContainer.ContentZoomChangeEvent += OnScrollContainerZoomChange;
        }

        public void Show(ISelectableTransition transition, RectTransform positionObject)
        {
            _transition = transition;
            _positionObject = positionObject;
            IsVisible = true;
            // Data is assigned before positioning so the layout rebuild measures the new rows.
            Data = transition.GetValidActions();
            RefreshPosition();
        }

        private void RefreshPosition()
        {
            // Forces the layout so rect.height reflects the current rows before it is used below.
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTransform);
            Vector3 position = RectTransform.parent.InverseTransformPoint(_positionObject.position);
            position.x += HorizontalOffset;
            // Lowered by half its height; e.g. a popup 120 tall moves down 60 from the anchor's
            // height.
            position.y -= RectTransform.rect.height/2;
            RectTransform.localPosition = position;
        }

        public void Update()
        {
            // Short-circuit order means the skip flag is consumed only on a frame with a mouse
            // button down, so it survives until the next press; while set, that press never closes
            // the popup, wherever it lands.
            bool miss = Assets.Telriren.UnityUtils.UnityUtils.InputUtil.AnyMouseButton()
                        && !_dontCloseOnMouseClick.Use()
                        && !RectTransform.ContainsCurrentMousePoint();
            
            if (miss)
            {
                Hide();
            }
        }

        public void Hide()
        {
            // Only transitions that deselect with their actions are cleared and deselected; the
            // popup hides either way.
            if (_transition is {DeselectWithActions: true})
            {
                _transition = null;
                Workspace.Selection.DeselectTransition();
            }
            IsVisible = false;
        }
        
        private void OnScrollContainerZoomChange(float obj)
        {
            if (IsVisible)
                Hide();
        }

        public void RemoveItem(ItemActionBase data)
        {
            // Removes the action from the current list and rebuilds the rows from it.
            Data.Remove(data);
            RefreshRepeater();
            // An empty list closes the popup; otherwise it is repositioned because its height
            // changed.
            if (Data.IsEmpty())
                Hide();
            else
                RefreshPosition();
        }
    }
}
