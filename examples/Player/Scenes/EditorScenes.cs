using System.IO;
using Assets.Externals.Telriren.UnityUtils.Symbols.Previews;
using Brabedex.Scripts.CameraControl;
using Brabedex.Scripts.Payment;
using Brabedex.Scripts.Splash;
using Brabedex.Scripts.UI.Layers;
using Brabedex.Scripts.WorkspaceParts;
using Externals.Telriren.UnityUtils.Performance;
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
        // The prefabs and settings assets that the editor's code loads through Resources, and the files of
        // StreamingAssets. The licence file is not to be had: an empty one stands in, so it stays refused.
        public static void RegisterAssets()
        {
            var licence = Path.Combine(Application.streamingAssetsPath, "Aspose.Imaging.lic");
            if (!File.Exists(licence))
            {
                File.WriteAllBytes(licence, new byte[0]);
            }
            RegisterItemAssets();
            RegisterWorkspaceAssets();
            RegisterPanelsAssets();
            RegisterSideAssets();
            RegisterDialogsAssets();
        }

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
            var root = SceneBuilder.Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(BackgroundFPSSwitcher), typeof(Root));
            var ui = root.Child("UI").Stretched();
            BuildWorkspace(ui);
            BuildTopPanel(ui);
            BuildPreviewPanel(ui);
            BuildAnimationsPanel(ui);
            BuildBindingsView(ui);
            BuildHierarchyView(ui);
            BuildLibraryView(ui);
            BuildSymbolPopup(ui);
            BuildNotificationPanel(ui);
            BuildPopupsView(ui);
            BuildWorkspaceContextMenu(ui);
            ui.Child("DragArea").Stretched();
            root.Child("Top").Stretched();
            root.Child("TopAnimations").Stretched();
            BuildModalDialogs(root.Child("Dialogs").Stretched());
            root.Child("TempObjectsContainer").Stretched();
            root.Child("BlockingOverlay", typeof(Image)).Stretched();
            SceneBuilder.Root("Main Camera", typeof(Camera), typeof(BrabedexCamera)).tag = "MainCamera";
            SceneBuilder.Root("Renderers", typeof(SymbolPreviewRenderer), typeof(ItemsRenderer));
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        public static string Shows() => string.Empty;
    }
}
