using Brabedex.Scripts.Payment;
using Brabedex.Scripts.Splash;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The editor's scenes: MainStartup (the splash and the start) and Main (the workspace and its panels).
    /// </summary>
    public static partial class EditorScenes
    {
        public static void BuildMainStartup()
        {
            var canvas = SceneBuilder.Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(Startup));
            var splash = canvas.Child("Splash", typeof(SplashView)).Stretched();
            var files = splash.Child("SplashFilesView", typeof(SplashFilesView));
            files.Child("NewFileButton", typeof(Image), typeof(Button));
            canvas.Child("PaymentView", typeof(PaymentView)).Stretched();
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        public static void BuildMain()
        {
        }

        public static string Shows() => string.Empty;
    }
}
