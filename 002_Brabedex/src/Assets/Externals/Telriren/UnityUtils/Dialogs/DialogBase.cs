/*
 * Base for modal dialogs that live under a ModalDialogsBase container. Initialization wires a
 * child named CancelButton, showing goes through the container, and the yes and cancel keys are
 * polled each frame. CancelEvent subscribers are dropped whenever the dialog hides or is disabled,
 * so they must subscribe again for every showing.
 */
using System;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Brabedex.Common.Scripts.Constants;
using UIWidgets;
using UnityEngine;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public abstract class DialogBase : RectTransformBehaviour
    {
        public event Action<DialogBase> CancelEvent;
        public ButtonParts CancelButton { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void DoInitialize()
        {
            base.DoInitialize();
            InitializeCancelButton();
            _dialogs = this.GetComponentInParentIncludeInactive<ModalDialogsBase>();
        }

        protected virtual void InitializeCancelButton()
        {
            CancelButton = this.GetComponentInChildren<ButtonParts>("CancelButton", true);
            CancelButton.Initialize();
            CancelButton.Button.onClick.AddListener(OnCancel);
            CancelButton.Text.text = CommonMessages.Cancel;
        }

        protected abstract void OnYes();

        public void Update()
        {
            // Yes is checked first, so if both keys go down in the same frame only OnYes runs.
            if (CommonControlsConstants.YesKey.IsDown())
            {
                OnYes();
            }
            else if (CommonControlsConstants.CancelKey.IsDown())
            {
                OnCancel();
            }
        }

        protected virtual void DoShow()
        {
            Initialize();
            IsVisible = true;
            _dialogs.Show(this);
        }

        protected virtual void OnCancel()
        {
            // Dispatch happens before Hide because Hide clears the subscribers.
            CancelEvent.Dispatch(this);
            Hide();
        }

        public void Hide()
        {
            // The container's Hide deactivates all of its children. This guard stops a dialog that
            // is not visible from closing whichever dialog is currently up.
            if (IsVisible)
            {
                _dialogs.Hide();
                CancelEvent = null;
            }
        }

        private ModalDialogsBase _dialogs;

        protected override void OnDisable()
        {
            base.OnDisable();
            CancelEvent = null;
        }
    }
}
