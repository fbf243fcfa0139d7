/*
 * Displays progress text with an optional cancel button, and confirming acts like cancelling.
 */
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Threading;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class LoadingDialog : TextDialog
    {
        public override bool IsVisible
        {
            get => base.IsVisible;
            set => base.IsVisible = value;
        }

        protected override void OnYes()
        {
            OnCancel();
        }

        public void SetTextInMainThread(string value)
        {
            // Unity UI objects must be changed on the main thread, so worker threads use this
            // method to queue the update through MainThread.Execute. Main-thread callers can use
            // SetText directly.
            MainThread.Execute(() => SetText(value));
        }

        public void SetText(string value)
        {
            Text = value;
        }

        public void Show(string text, bool cancelVisible = true)
        {
            DoShow();
            Text = text;
            // Pass false to show an operation that cannot be interrupted.
            CancelButton.IsVisible = cancelVisible;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }
    }
}
