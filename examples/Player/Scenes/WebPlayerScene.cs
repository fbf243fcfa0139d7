using Brabedex.Scripts.MirrorWeb;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The web player's scene: WebPlayerRoot with its canvas.
    /// </summary>
    public static class WebPlayerScene
    {
        public static void Build()
        {
            var root = SceneBuilder.Root("WebPlayer", typeof(WebPlayerRoot));
            root.Child("Canvas", typeof(Canvas), typeof(GraphicRaycaster)).Child("ErrorText", typeof(Text));
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        // The error text when it shows, else the played prototype (MirrorScenes.Playing).
        public static string Shows()
        {
            var error = Object.FindObjectOfType<WebPlayerRoot>()?.transform.Find("Canvas/ErrorText");
            return error != null && error.gameObject.activeSelf
                ? "Error: " + error.GetComponent<Text>().text
                : MirrorScenes.Playing() ?? string.Empty;
        }
    }
}
