using System.Linq;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.PreviewApp;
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
            root.Child("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster)).Child("ErrorText", typeof(Text));
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        // The played artboard with its items, or the error text.
        public static string Shows()
        {
            var error = Object.FindObjectOfType<WebPlayerRoot>()?.transform.Find("Canvas/ErrorText");
            if (error != null && error.gameObject.activeSelf)
            {
                return "Error: " + error.GetComponent<Text>().text;
            }
            var panel = Object.FindObjectOfType<MirrorApplicationPanel>();
            if (panel != null && panel.Artboard.IsVisible && panel.Artboard.ItemName != null)
            {
                var items = panel.Artboard.Where(i => i != panel.Artboard).Select(i => i.ItemName);
                return $"Playing {panel.Artboard.ItemName}: {string.Join(", ", items)}";
            }
            return string.Empty;
        }
    }
}
