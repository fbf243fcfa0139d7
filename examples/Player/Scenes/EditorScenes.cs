using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Brabedex.Scripts.UI.ActionsParts;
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
        // The build ships ffmpeg in StreamingAssets; here the machine's own is copied there.
        private const string MachineFFMpeg = "/usr/bin/ffmpeg";

        // The prefabs and settings assets that the editor's code loads through Resources, and the files of
        // StreamingAssets (an example document beside this host). The licence file is not to be had: an empty
        // one stands in, so it stays refused. The build's program is Brabedex.exe, which the editor starts for another window: this host's own.
        public static void RegisterAssets()
        {
            var host = typeof(EditorScenes).Assembly.Location;
            foreach (var suffix in new[] { string.Empty, ".config" })
            {
                if (!File.Exists(PlatformSettings.AppFileName + suffix) && File.Exists(host + suffix))
                {
                    File.Copy(host + suffix, PlatformSettings.AppFileName + suffix);
                }
            }
            var licence = Path.Combine(Application.streamingAssetsPath, "Aspose.Imaging.lic");
            if (!File.Exists(licence))
            {
                File.WriteAllBytes(licence, new byte[0]);
            }
            var shipped = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
            foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(Application.streamingAssetsPath, file.Substring(shipped.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            if (!File.Exists(CaptureConstants.FFMpegPath) && File.Exists(MachineFFMpeg))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CaptureConstants.FFMpegPath));
                File.Copy(MachineFFMpeg, CaptureConstants.FFMpegPath);
            }
            foreach (var cursor in Cursors)
            {
                Resources.Add("Cursors/" + cursor, new Texture2D(32, 32) { name = cursor });
            }
            RegisterItemAssets();
            RegisterWorkspaceAssets();
            RegisterPanelsAssets();
            RegisterSideAssets();
            RegisterDialogsAssets();
        }

        // The cursor images under Resources/Cursors: blank, as nothing is drawn.
        private static readonly string[] Cursors =
        {
            "DragValue", "LockCursor", "RotateCursor", "MoveHandCursor", "Pipette", "PreviewArrowCursor", "PreviewArrowCursorPressed",
            "PreviewTouchCursor", "PreviewTouchCursorPressed", "ResizeHandleIconDiagRightWhite", "ResizeHandleIconDiagLeftWhite",
            "ResizeHandleIconVertWhite", "ResizeHandleIconHorWhite", "RotateHandleIconTopWhite", "RotateHandleIconBottomWhite",
            "RotateHandleIconLeftWhite", "RotateHandleIconRightWhite", "RotateHandleIconBottomRightWhite", "RotateHandleIconTopRightWhite",
            "RotateHandleIconBottomLeftWhite", "RotateHandleIconTopLeftWhite", "CreateRectangleCursor", "CreateTextCursor", "HandCursor"
        };

        public static void BuildMainStartup()
        {
            var canvas = SceneBuilder.Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(Startup));
            var splash = canvas.Child("Splash", typeof(SplashView)).Stretched();
            var files = splash.Child("SplashFilesView", typeof(SplashFilesView));
            // New and the example side by side.
            files.Child("NewFileButton", typeof(Image), typeof(Button)).Sized(120, 40).At(-70, 0);
            // The example buttons, wired in the scene to the start's OpenExample with the example's name.
            var example = files.Child("BasicExampleButton", typeof(Image), typeof(Button)).Sized(120, 40).At(70, 0).GetComponent<Button>();
            example.onClick.AddListener(() => canvas.GetComponent<Startup>().OpenExample("Basic"));
            canvas.Child("PaymentView", typeof(PaymentView)).Stretched();
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        public static void BuildMain()
        {
            var root = SceneBuilder.Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(BrabedexDPIAdjuster), typeof(GraphicRaycaster), typeof(BackgroundFPSSwitcher), typeof(Root));
            var ui = root.Child("UI").Stretched();
            BuildWorkspace(ui);
            BuildDocumentPath(ui);
            BuildAnimationsPanel(ui);
            BuildBindingsView(ui);
            BuildHierarchyView(ui);
            BuildLibraryView(ui);
            BuildPropertiesView(ui);
            // The preview window floats over the side panels.
            BuildPreviewPanel(ui);
            BuildTopPanel(ui);
            BuildSymbolPopup(ui);
            BuildNotificationPanel(ui);
            BuildPopupsView(ui);
            BuildWorkspaceContextMenu(ui);
            ui.Child("DragArea").Stretched();
            root.Child("Top").Stretched().Child("Arrow", typeof(Image), typeof(Arrow));
            root.Child("TopAnimations").Stretched();
            BuildModalDialogs(root.Child("Dialogs").Stretched());
            root.Child("TempObjectsContainer").Stretched();
            root.Child("BlockingOverlay", typeof(Image)).Stretched();
            SceneBuilder.Root("Main Camera", typeof(Camera), typeof(BrabedexCamera)).tag = "MainCamera";
            var renderers = SceneBuilder.Root("Renderers", typeof(ItemsRenderer), typeof(SymbolPreviewRenderer));
            renderers.Child("ItemsRendererCamera", typeof(Camera), typeof(ItemsRendererCamera));
            renderers.Child("ItemsRendererCanvas", typeof(Canvas), typeof(CanvasScaler));
            SceneBuilder.Root("EventSystem", typeof(EventSystem));
        }

        // The splash while it shows; then the document's artboards with their sizes, the selected one
        // marked, its name as the document path shows it, and the dialog open.
        public static string Shows()
        {
            var workspace = Object.FindObjectOfType<Workspace>();
            if (workspace == null || workspace.Current == null)
            {
                var splash = Object.FindObjectOfType<SplashView>();
                return splash != null && splash.IsVisible ? "Splash" : string.Empty;
            }
            var artboards = ((IEnumerable<Artboard>)workspace.Current.Root).Select(a => $"{(a == workspace.SelectedArtboard ? "*" : "")}{a.ItemName} {a.Width}x{a.Height}");
            var dialogs = workspace.Dialogs.GetComponentsInChildren<DialogBase>().Where(d => d.IsVisible).Select(d => d.name);
            return $"Document: {string.Join(", ", artboards)}; name: {workspace.SymbolsContoller.Path.DocumentName}" + (dialogs.Any() ? $"; dialog: {string.Join(", ", dialogs)}" : string.Empty);
        }
    }
}
