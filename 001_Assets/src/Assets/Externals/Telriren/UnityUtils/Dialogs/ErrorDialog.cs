/*
 * Shows an error message with one Close action. The cancel button is relabelled Close, and
 * confirming is routed to cancel, so both paths close the dialog.
 */
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Assets.Externals.Telriren.UnityUtils.Dialogs
{
    public class ErrorDialog : TextDialog
    {
        protected override void Awake()
        {
            base.Awake();
            CancelButton.Text.text = Messages.Dialogs.Close;
        }

        protected override void OnYes()
        {
            OnCancel();
        }

        public void Show(string text)
        {
            DoShow();
            Text = text;
        }
    }
}
