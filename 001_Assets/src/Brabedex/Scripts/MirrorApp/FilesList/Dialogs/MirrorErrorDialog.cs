/*
 * Error dialog whose cancel button is relabelled with the Mirror OK text in Awake, right after the
 * base initialization runs.
 */
namespace Brabedex.Scripts.MirrorApp.FilesList.Dialogs
{
    using Assets.Externals.Telriren.UnityUtils.Dialogs;
    using Mirror = Assets.Brabedex.Scripts.Texts.Messages.Mirror;

    public class MirrorErrorDialog : ErrorDialog
    {
        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            CancelButton.Text.text = Mirror.Dialogs.OK;
        }

        #endregion
    }
}
