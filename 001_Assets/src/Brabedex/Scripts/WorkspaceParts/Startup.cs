/*
 * Startup scene logic. It shows the splash, then either hands a deep link off and quits, or reads
 * the command line and loads the main scene to start a new project, open an example or open a
 * file. LoadMainScene unloads the startup scene, loads the main scene and returns its Workspace.
 * Each entry point waits a frame before asking the workspace to show updates.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.Payment;
using Brabedex.Scripts.Splash;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.UnityExtensions;
using Externals.Telriren.UnityUtils.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Assets.Telriren.UnityUtils.UnityUtils.ApplicationUtil;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class Startup : BehaviourBase
    {
        private SplashView _splash;
        private PaymentView _paymentView;
        /// <summary>
        /// Single by default; SetLoadMainSceneMode can change it before the next load.
        /// </summary>
        private LoadSceneMode _loadMainSceneMode = LoadSceneMode.Single;

        /// <summary>
        /// Awake is async void, so Unity does not wait for it and everything after the first await
        /// runs in later frames.
        /// </summary>
        protected override async void Awake()
        {
            base.Awake();

            CanvasUtil.Initialize(GetComponent<Canvas>());

            // Keeps the current resolution but forces windowed mode.
            Screen.SetResolution(Screen.width, Screen.height, FullScreenMode.Windowed);

            _splash = this.GetComponent<SplashView>("Splash");
            _paymentView = this.GetComponent<PaymentView>("PaymentView");

            // The payment view starts hidden and the splash starts visible.
            _paymentView.IsVisible = false;

            _splash.IsVisible = true;

            var args = Environment.GetCommandLineArgs();

            if (DeepLinkHandler.TryHandleDeepLink(args))
            {
                _splash.IsVisible = false;
                print("Deep link processed. Exiting.");
                // The deep link is handled in this process, which then quits without loading the
                // main scene.
                ForceQuit();
            }
            else
            {
                var arguments = CommandLineArguments.ReadArguments(args);
                // With neither a file nor a size, the splash stays up.
                if (arguments.FileArgument == null && !arguments.IsSizeAvailable)
                    _splash.IsVisible = true;
                else if (arguments.FileArgument == null && arguments.IsSizeAvailable)
                {
                    _splash.IsVisible = true;
                    var workspace = await LoadMainScene();
                    // The size from "-s W|H" becomes the new project's size.
                    workspace.NewProject(arguments.SizeVector);
                }
                else if (Path.GetDirectoryName(arguments.FilePath) == FileManager.ExamplesFolder)
                {
                    // An example that another window starts (File > Examples) opens as an example: a new document.
                    _splash.IsVisible = true;
                    OpenExample(arguments.FilePath);
                }
                else
                {
                    _splash.IsVisible = true;
                    // Any other file path opens as a regular document.
                    await OpenFile(arguments.FilePath);
                }
            }
        }

        public void SetLoadMainSceneMode(LoadSceneMode mode)
        {
            _loadMainSceneMode = mode;
        }

        private void UnloadScene()
        {
            _splash.IsVisible = false;
            // Also hides the splash before the startup scene is unloaded.
            SceneManager.UnloadSceneAsync(BrabedexConstants.MainStartupScene);
        }

        public async Task NewProject()
        {
            var workspace = await LoadMainScene();
            workspace.NewProject(null);
            // NewProject(null) passes no explicit size, unlike the command-line size path.
            await TryShowUpdates(workspace);
        }

        private async Task TryShowUpdates(Workspace workspace)
        {
            // Waits one frame before asking the workspace to show updates.
            await NextFrame();
            workspace.TryShowUpdates();
        }

        public async Task OpenFile(string data)
        {
            var workspace = await LoadMainScene();

            // One frame passes after the scene load before the workspace opens the file.
            await NextFrame();
            await workspace.FileManager.OpenFile(data);
            await TryShowUpdates(workspace);
        }

        private async Task<Workspace> LoadMainScene()
        {
            UnloadScene();
            await SceneManager.LoadSceneAsync(BrabedexConstants.MainScene, _loadMainSceneMode);
            // Returns the first Workspace found once the scene has loaded, or null if there is
            // none.
            return UnityEngine.Object.FindObjectOfType<Workspace>();
        }

        public async void OpenExample(string example)
        {
            var workspace = await LoadMainScene();
            // Examples go through the file manager's OpenExample rather than OpenFile.
            await workspace.FileManager.OpenExample(example);

            await TryShowUpdates(workspace);
        }
    }
}
