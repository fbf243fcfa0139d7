/*
 * Modal dialog host for the files list: it finds its error dialog during Awake and starts hidden.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Telriren.UnityUtils.UnityExtensions;

namespace Brabedex.Scripts.MirrorApp.FilesList.Dialogs {
    public class MirrorDialogs : ModalDialogsBase {
        #region Fields

        public MirrorErrorDialog Error { get; private set; }

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            Error = this.GetComponent<MirrorErrorDialog>("ErrorDialog");
        }

        protected override void Start()
        {
            base.Start();

            // Hidden on Start, after the base setup, so nothing shows until something displays it.
            Hide();
        }

        #endregion
    }
}
