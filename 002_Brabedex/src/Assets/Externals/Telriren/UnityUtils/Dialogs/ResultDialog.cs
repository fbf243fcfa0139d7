/*
 * Dialog whose Show returns a task that completes with a subclass-supplied result. The yes button,
 * the yes key and cancel each call SetResult, which completes the task and hides the dialog. Every
 * Show call creates a fresh completion source, so each showing gets its own task.
 */
using System.Threading.Tasks;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Brabedex.Common.Scripts.Constants;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public abstract class ResultDialog<TResult> : TextDialog
    {
        private TaskCompletionSource<TResult> _completionSource;
        
        protected abstract TResult GetCancelResult();
        protected abstract TResult GetYesResult();
        public ButtonParts YesButton { get; private set; }
        protected override void DoInitialize()
        {
            base.DoInitialize();
            YesButton = this.GetComponentInChildren<ButtonParts>("YesButton", true);
        }

        protected override void Start()
        {
            base.Start();
            // Start runs once per component, so the listener is added a single time.
            YesButton.Button.onClick.AddListener(OnYesClick);
        }
        protected override void OnYes()
        {
            OnYesClick();
        }
        public Task<TResult> Show(string text, string yesButtonText, string noButtonText = null)
        {
            Initialize();
            Text = text;
            YesButton.Initialize();
            CancelButton.Initialize();
            YesButton.Text.text = yesButtonText;
            // A null noButtonText falls back to the standard Cancel label.
            CancelButton.Text.text = noButtonText ?? CommonMessages.Cancel;
            return Show();
        }
        
        public Task<TResult> Show()
        {
            DoShow();
            var previousSource = _completionSource;
            _completionSource = new TaskCompletionSource<TResult>();
            if (previousSource != null)
                previousSource.TrySetResult(GetCancelResult());
            return _completionSource.Task;
        }

        protected override void OnCancel()
        {
            base.OnCancel();
            // base.OnCancel dispatches CancelEvent and hides first. The task then completes with
            // the cancel result, for example false for YesNoDialog.
            SetResult(GetCancelResult());
        }

        protected void SetResult(TResult result)
        {
            _completionSource.SetResult(result);
            Hide();
        }

        private void OnYesClick()
        {
            SetResult(GetYesResult());
        }

    }
}
