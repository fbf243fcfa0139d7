/*
 * Row of the transitions list. Depending on AnimationType, it shows the normal
 * PropertyTransitionHandle, the default-duration handle or neither, and while enabled it keeps the
 * handle's selection in step with the workspace selection. Clicking the handle's label opens the
 * panel's easing popup over the handle. Each popup change goes to EasingChanger and rebinds the
 * handle; hiding the popup ends the change, reloads the preview transitions and unsubscribes.
 */
using System;
using Assets.Brabedex.Scripts.Easing;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.UI.Animations.AnimationsList;
using UnityEngine.EventSystems;

namespace Assets.Brabedex.Scripts.UI.Animations.AnimationsList.TransitionsListView
{
    public class PropertyTransitionView : ListViewItem<AnimationPropertyListData>, IPointerDownHandler
    {
        private global::Brabedex.Scripts.UI.Animations.AnimationsList.AnimationPropertyBackground _background;
        private AnimationsPanel _animations;

        public PropertyTransitionHandle Handle { get; private set; }
        public PropertyTransitionHandleDefaultTime DefaultTimeHandle { get; private set; }

        private PropertyTransition _oldData;

        protected override void Awake()
        {
            base.Awake();
            Handle = GetComponentInChildren<PropertyTransitionHandle>(true);
            DefaultTimeHandle = GetComponentInChildren<PropertyTransitionHandleDefaultTime>(true);
            _background = GetComponentInChildren<global::Brabedex.Scripts.UI.Animations.AnimationsList.AnimationPropertyBackground>(true);

            if(Handle == null)
            {
                throw new Exception("Handle is null in " + transform.GetFullPath());
            }

            Handle.ChangeEvent += OnHandleChange;
            Handle.ClickEvent += OnHandleClick;

            _animations = GetComponentInParent<AnimationsPanel>();
        }

        private void OnHandleClick()
        {
            // The popup is anchored at the handle's centre in world space.
            var globalPos = Handle.RectTransform.TransformPoint(Handle.RectTransform.rect.center);

            var popup = _animations.ShowEasingPopup(globalPos);
            popup.SetData(Data.ProtpertyTransition.EasingData);
            popup.ChangeEvent += OnEasingPopupChange;
            // These subscriptions are removed in OnEasingPopupHide, so they last only while this
            // popup is shown.
            popup.HideEvent += OnEasingPopupHide;
        }

        private void OnEasingPopupHide(EasingPopup popup)
        {
            _animations.EasingChanger.EndChangingEasing();

            _animations.Workspace.Preview.ReloadTransitions();

            popup.ChangeEvent -= OnEasingPopupChange;
            popup.HideEvent -= OnEasingPopupHide;
        }

        private void OnEasingPopupChange(EasingData easingData)
        {
            _animations.EasingChanger.ChangeEasing(Data, easingData);
            RefreshNormalHandle();
        }

        private void RefreshDefaultDurationHandle()
        {
            // Only one handle is visible per row; binding Data makes it read the item.
            DefaultTimeHandle.IsVisible = true;
            Handle.IsVisible = false;
            DefaultTimeHandle.Data = Data;
        }

        private void RefreshNormalHandle()
        {
            DefaultTimeHandle.IsVisible = false;
            Handle.IsVisible = true;
            Handle.Data = Data;
        }

        private void OnHandleChange(PropertyTransitionHandle propertyTransitionHandle, AnimationPropertyListData animationPropertyListData)
        {
        }

        protected override void OnDataSet(AnimationPropertyListData data)
        {
            _background.AnimationType = data.AnimationType;

            _oldData = data.ProtpertyTransition?.Clone();

            // Unbinding both handles first drops their subscriptions to the previous item before
            // one is rebound.
            DefaultTimeHandle.Data = null;
            Handle.Data = null;
            
            if (data.AnimationType == AnimationType.Animate)
            {
                RefreshNormalHandle();
            }
            else if (Data.AnimationType == AnimationType.DefaultDuration)
            {
                RefreshDefaultDurationHandle();
            }
            else
            {
                SetHandlesVisible(false);
            }

            // Selection is reapplied because the row may now show a different item.
            RefreshSelection();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribing follows enable and disable, so hidden rows do not refresh. The checks
            // skip this when the panel, workspace or selection is missing.
            if (_animations?.Workspace?.Selection != null)
            {
                _animations.Workspace.Selection.SelectionChangeEvent += RefreshSelection;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_animations?.Workspace?.Selection != null)
            {
                _animations.Workspace.Selection.SelectionChangeEvent -= RefreshSelection;
            }
        }

        private void RefreshSelection()
        {
            // Only the normal handle shows selection.
            Handle.IsSelected = Data.IsSelected;
        }

        private void SetHandlesVisible(bool value)
        {
            Handle.IsVisible = value;
            DefaultTimeHandle.IsVisible = value;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // While the workspace drag key is held, presses are sent up from the parent object
            // instead of being handled by this row.
            if (_animations.Workspace.IsDraggingPressed)
                ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.pointerDownHandler);
        }
    }
}
