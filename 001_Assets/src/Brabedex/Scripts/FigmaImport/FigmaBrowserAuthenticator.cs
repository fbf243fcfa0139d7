/*
 * Runs browser sign-in and watches for its result. Clicking the authenticate button resets the
 * saved state, opens the authorization page with the client id, callback address and state, and
 * then polls each frame until the saved state file appears. The returned state must match the one
 * sent. On a match the code is exchanged for a token and AuthenticateEvent fires; on a mismatch or
 * a failure an error is shown and the button is enabled again.
 */
using System;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Platforms;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Controls.TextControls;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Brabedex.Scripts.FigmaImport.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Brabedex.Scripts.FigmaImport
{
    /// <summary>
    /// Direct authentication.
    /// Opens browser with requested authentication page.
    /// Waits when it returns to brabedex thought custom deeplink protocol.
    /// Or waits while file with authentication results won't be created.
    /// </summary>
    public class FigmaBrowserAuthenticator : RectTransformBehaviour
    {
        public event Action CancelEvent;
        public event Action AuthenticateEvent;

        protected override void Awake()
        {
            base.Awake();

            _authenticateButton = this.GetComponent<Button>("AuthenticateButton");
            _authenticateButton.onClick.AddListener(AuthenticateInFigma);

            _messageLabel = this.GetComponent<ErrorText>("MessageLabel");
            _messageLabel.Text.text = Messages.Figma.YouAreNotAuthenticatedInFigma;

            _cancelButton = this.GetComponent<Button>("CancelButton");
            _cancelButton.onClick.AddListener(OnCancelClick);

            // The authenticate button stays disabled while a token is already held.
            SetAuthenticationEnabled(!FigmaAuthenticationState.Instance.IsAuthenticated);

            // Registers the custom URL scheme each time the view wakes, so the callback link is
            // routed to the application file.
            PlatformAwake();
        }

        public async void AuthenticateInFigma()
        {
            // Must run before the URL is built: it creates the State sent in the request and
            // deletes any old file, which the wait below would otherwise accept at once.
            FigmaAuthenticationState.NewState();

            _messageLabel.gameObject.SetActive(true);
            _messageLabel.Text.text = Messages.Figma.SigningInToFigma;
            _messageLabel.IsError = false;
            SetAuthenticationEnabled(false);
            Application.OpenURL(FigmaConstants.FigmaAuthenticationRequest.FormatThis(
                FigmaConstants.FigmaClientId,
                FigmaConstants.ExternalAuthenticationCallbackUrl,
                FigmaAuthenticationState.Instance.State));

            // Not awaited; the wait continues across frames after this method returns.
            OnActivationUrlOpen();
        }

        private async Task GetAuthenticationToken()
        {
            try
            {
                await FigmaAuthenticationState.Instance.GetNewToken();
                AuthenticateEvent.Dispatch();
            }
            catch (Exception)
            {
                _messageLabel.Text.text = Messages.Figma.Errors.ErrorWhileAuthenticatingInFigmaPleaseTryAgain;
                _messageLabel.IsError = true;
                SetAuthenticationEnabled(true);
            }
        }

        public void SignOut()
        {
            _messageLabel.IsError = false;
            _messageLabel.gameObject.SetActive(true);
            _messageLabel.Text.text = Messages.Figma.YouAreNotAuthenticatedInFigma;

            _authenticationAttempt++;
            FigmaAuthenticationState.NewState();
            SetAuthenticationEnabled(true);
        }

        private void OnCancelClick()
        {
            // Signs out before raising CancelEvent, so listeners see a reset state.
            SignOut();
            CancelEvent.Dispatch();
        }

        private void SetAuthenticationEnabled(bool value)
        {
            _authenticateButton.interactable = value;
        }

        private async void OnActivationUrlOpen()
        {
            _messageLabel.Text.text = Messages.Figma.PleaseContinueAuthenticationInBrowser;
            // Captured before waiting, since after Recreate the instance State is the one that was
            // saved.
            var expectedState = FigmaAuthenticationState.Instance.State;
            var attempt = ++_authenticationAttempt;
            do
            {
                // Checks once per frame until the saved file exists, and stops if a newer attempt
                // or a sign-out has started since.
                await NextFrame();
                if (attempt != _authenticationAttempt)
                {
                    return;
                }
            } while (!FigmaAuthenticationState.FileExists);

            FigmaAuthenticationState.Recreate();
            WindowUtil.SetForegroundWindow();

            var receivedState = FigmaAuthenticationState.Instance.State;
            // An empty expected state, or any difference in an ordinal comparison, rejects the
            // callback and starts over with a new state.
            if (string.IsNullOrEmpty(expectedState) || !string.Equals(expectedState, receivedState, StringComparison.Ordinal))
            {
                FigmaAuthenticationState.NewState();
                _messageLabel.Text.text = Messages.Figma.Errors.ErrorWhileAuthenticatingInFigmaPleaseTryAgain;
                _messageLabel.IsError = true;
                SetAuthenticationEnabled(true);
                return;
            }

            await GetAuthenticationToken();
        }

        private void PlatformAwake()
        {
            WindowsUtil.RegisterUriScheme(
                FigmaConstants.UrlSchemeName,
                FigmaConstants.UrlSchemeFriendlyName,
                PlatformSettings.AppFileName);
        }

        private Button _authenticateButton;
        private Button _cancelButton;
        private ErrorText _messageLabel;
        private int _authenticationAttempt;
    }
}
