/*
 * The Figma import dialog: the sign-in view until the user is signed in, then the import view.
 * Signing out goes back to the sign-in view; cancelling either view or finishing the import
 * closes the dialog, which CloseEvent tells.
 */
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Telriren.UnityUtils.Events;

namespace Brabedex.Scripts.FigmaImport
{
    public class ImportFromFigmaDialog : DialogBase
    {
        /// <summary>
        /// Dispatched both by Close and by OnCancel, so listeners learn of every way the dialog
        /// shuts.
        /// </summary>
        public AwaitableEvent CloseEvent { get; } = new AwaitableEvent();

        public FigmaImportView ImportView { get; private set; }

        private FigmaBrowserAuthenticator _authenticator;

        protected override void Awake()
        {
            base.Awake();
            // Both views are looked up including inactive objects, as either one may be switched
            // off.
            ImportView = GetComponentInChildren<FigmaImportView>(true);
            ImportView.SignOutEvent += OnSignOut;
            ImportView.CancelEvent += Close;
            ImportView.ImportFinishedEvent += Close;

            _authenticator = GetComponentInChildren<FigmaBrowserAuthenticator>(true);
            // After a sign-in, ShowCurrentView reads the shared state again and swaps to the
            // import view.
            _authenticator.AuthenticateEvent += ShowCurrentView;
            _authenticator.CancelEvent += Close;
        }

        public void Show()
        {
            DoShow();
            ShowCurrentView();
        }

        /// <summary>
        /// Exactly one of the two views is active, chosen by the authentication state at the moment
        /// of the call.
        /// </summary>
        private void ShowCurrentView()
        {
            var isAuthenticated = FigmaAuthenticationState.Instance.IsAuthenticated;
            _authenticator.gameObject.SetActive(!isAuthenticated);
            ImportView.gameObject.SetActive(isAuthenticated);
        }

        private void OnSignOut()
        {
            // Signing out first, so the state read next is no longer authenticated and the sign-in
            // view comes back.
            _authenticator.SignOut();
            ShowCurrentView();
        }

        private void Close()
        {
            Hide();
            CloseEvent.Dispatch();
        }

        /// <summary>
        /// Cancel goes through the base dialog's own handling instead of Hide, then dispatches
        /// CloseEvent as Close does.
        /// </summary>
        protected override void OnCancel()
        {
            base.OnCancel();
            CloseEvent.Dispatch();
        }

        /// <summary>
        /// The dialog's confirm action presses the Import button, but only while the import view is
        /// active and the button is enabled; on the sign-in view it does nothing.
        /// </summary>
        protected override void OnYes()
        {
            if (ImportView.gameObject.activeSelf && ImportView.ImportButton.interactable)
            {
                ImportView.ImportButton.onClick.Invoke();
            }
        }
    }
}
