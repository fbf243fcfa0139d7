/*
 * Connection status panel. A main message shows the waiting, connected, disconnected or
 * network-not-found text, and a secondary hint is shown only in the waiting states.
 */
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using UnityEngine.UI;

namespace Brabedex.Scripts.PreviewApp
{
    using Mirror = Assets.Brabedex.Scripts.Texts.Messages.Mirror;
    public class ConnectingView : RectTransformBehaviour
    {
        #region Fields

        private Text _message;
        private Text _additionalMessage;

        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            _message = this.GetComponentInChildren<Text>("Message", true);
            _additionalMessage = this.GetComponentInChildren<Text>("AdditionalMessage", true);

            // The hint text is set once here; the later methods only toggle its visibility.
            _additionalMessage.text = Mirror.MakeSureBothYourDevices;

            // Disconnect(null) puts the view into the plain waiting state at startup.
            Disconnect(null);
        }

        #endregion

        #region Methods

        public void SetConnected(string host)
        {
            _message.text = Mirror.ConnectedToX.FormatThis(host);
            _additionalMessage.gameObject.SetActive(false);
        }

        /// <summary>
        /// A null host means there was no earlier connection, so only the waiting text appears;
        /// otherwise the host name is inserted into the disconnected message.
        /// </summary>
        public void Disconnect(string host)
        {
            _message.text = host == null
                                ? Mirror.WaitingForConnection
                                : Mirror.DisconnectedFromXWaitingForConnection.FormatThis(host);

            _additionalMessage.gameObject.SetActive(true);
        }

        public void SetNetworkNotFound()
        {
            _message.text = Mirror.NetworkNotFound;
            _additionalMessage.gameObject.SetActive(false);
        }

        public void ShowWaitingMessage()
        {
            _message.text = Mirror.WaitingForConnection;
            _additionalMessage.gameObject.SetActive(true);
        }

        #endregion
    }
}
