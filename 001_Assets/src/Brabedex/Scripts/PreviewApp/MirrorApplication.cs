/*
 * Top-level controller of the mirror app. Awake finds the loading view, the panel and the
 * notification. Start sets the frame rate and, when a debug startup file is configured, loads it
 * after half a second unless a load has already begun. Documents come from a file path, a stream
 * or a URL; each route hides the artboard behind the loading view while MirrorWorkspace loads,
 * then shows it again.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Preview.Serialization;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brabedex.Scripts.PreviewApp
{
    public class MirrorApplication : MirrorApplicationBase
    {
        #region Fields

        private MirrorLoading _loading;
        private bool _isLoadingStarted;
        private MirrorApplicationPanel _panel;
        private Notification.NotificationView _notification;
        private MirrorFileDownloader _downloader;

        #endregion

        #region Init

        private void OnStart()
        {
        }

        protected override void Awake()
        {
            base.Awake();

            var file = BrabedexFileConstants.ConfigFilePath;
            // Created up front so the singleton exists before any asynchronous load runs.
            SelfCreatingSingleton<MainThread>.EnsureInitialized();
            
            var version = BrabedexConstants.Version;
            _loading = GetComponentInChildren<MirrorLoading>(true);
            _panel = GetComponentInChildren<MirrorApplicationPanel>(true);
            _notification = GetComponentInChildren<Notification.NotificationView>(true);
        }

        protected override async void Start()
        {
            base.Start();

            Application.targetFrameRate = BrabedexConstants.TargetFramerate;

            OnStart();

            if (DebugConstants.MirrorStartupFile != null)
            {
                // The 500 ms delay leaves room for another load to start first; _isLoadingStarted,
                // set in ShowLoading, then skips the startup file.
                await Task.Delay(500);

                if (!_isLoadingStarted)
                {
                    await LoadFile(DebugConstants.MirrorStartupFile);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// AdjustOrientation runs only on this path-based load; the stream overload does not call
        /// it.
        /// </summary>
        public async Task LoadFile(string file)
        {
            ShowLoading();
            await Workspace.LoadFile(file);
            HideLoading();

            AdjustOrientation();
        }

        private void HideLoading()
        {
            _loading.IsVisible = false;
            _panel.Artboard.IsVisible = true;
        }

        private void ShowLoading()
        {
            _panel.Artboard.IsVisible = false;
            // Marks that a load has begun, so the delayed startup file in Start is skipped.
            _isLoadingStarted = true;
            _loading.IsVisible = true;
            _loading.SetInfinite();
        }

        public async Task LoadFromURL(string url)
        {
            await DoLoadFromUrl(url);
        }

        private async Task DoLoadFromUrl(string url)
        {
            ShowLoading();

            // Created on the first URL load and reused after that; it gets the loading view so it
            // can show download progress.
            if (_downloader == null)
            {
                _downloader = gameObject.AddComponent<MirrorFileDownloader>();
                _downloader.Initialize(_loading);
            }

            // HideLoading is not called here; the downloader finishes through LoadFile(Stream),
            // which hides the loading view once the load completes.
            await _downloader.LoadFromURL(url);
        }

        public async Task LoadFile(Stream stream)
        {
            ShowLoading();
            print("Loading document from stream");

            await Workspace.LoadFile(stream);
            HideLoading();
        }

        #endregion

        #region Lifecycle
        
        /// <summary>
        /// This hides the base Update rather than overriding it; calling base.Update keeps the exit
        /// check running.
        /// </summary>
        protected void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Wider artboards switch to landscape, taller ones to portrait, and square ones allow
        /// auto-rotation; e.g. 1920x1080 gives LandscapeLeft.
        /// </summary>
        private void AdjustOrientation()
        {
            if (_panel.ArtboardSize.x > _panel.ArtboardSize.y)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            else if (_panel.ArtboardSize.y > _panel.ArtboardSize.x)
            {
                Screen.orientation = ScreenOrientation.Portrait;
            }
            else
            {
                Screen.orientation = ScreenOrientation.AutoRotation;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clears the static preview pool, which would otherwise outlive this object.
            PreviewItemPool.Clear();
        }

        #endregion
    }
}
