using Assets.Brabedex.Scripts.Serialization.Json;

namespace Assets.Brabedex.Scripts.CopyPaste.TransferObjects
{
    /// <summary>
    /// Class that is stored in clipboard.
    /// May containt some properties that are used to determine how to paste object from clipboard.
    /// </summary>
    [JsonTypeName("Clipboard")]
    public class ClipboardData
    {
        /// <summary>
        /// Current application session id.
        /// Added to clipboard to determine whether event was fired from another session or not.
        /// </summary>
        public string SessionId;

        public object Data;

        public ClipboardData(string sessionId)
        {
            SessionId = sessionId;
        }

        public ClipboardData(object data)
        {
            Data = data;
        }

        public ClipboardData()
        {
        }
    }
}
