/*
 * A screen that lists the project files found on the device, opens one of them in a separately
 * loaded scene, and comes back when that scene exits or fails. Awake wires up the child controls
 * and the MirrorFiles store. Start binds the search list to the stored files and, one frame later,
 * runs Reload, which shows a loading entry and bar while the background search feeds found files
 * into the list. Open loads the scene, hides this view and loads the file; UnloadPrototype
 * reverses these steps. The list is saved when the application quits.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Utils;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.UI.Controls;
using Assets.Brabedex.Scripts.UI.ListViewCommon;
using Assets.Brabedex.Scripts.Utils;
using Assets.Telriren.UnityTools.Behaviour.Interfaces;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils.Threading;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UnityExtensions;
using ICSharpCode.SharpZipLib.Zip;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.MirrorApp.FilesList.Dialogs;
using Brabedex.Scripts.MirrorApp.FilesList.Sorting;
using Brabedex.Scripts.PreviewApp.FilesList;
using Brabedex.Scripts.Utils;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Application = UnityEngine.Application;
using Canvas = UnityEngine.Canvas;
using Screen = UnityEngine.Screen;

namespace Brabedex.Scripts.PreviewApp.FileSystem {
    public class MirrorFilesView : RectTransformBehaviour, IOnApplicationQuit {
        /// <summary>
        /// Reload keeps the loading indicator visible for at least this long, even when the search
        /// ends sooner.
        /// </summary>
        private static readonly TimeSpan MinSearchTime = 
            TimeSpan.FromSeconds(3);

        private MirrorFiles _files;
        private MirrorFilesSearch _filesSearch;

        private MirrorApplication _application;
        
        public MirrorFilesListView ListView { get; private set; }

        private LoadingBar _loading;

        private Button _noFilesFound;
        
        private ScrollRectLoader _loader;
        
        private MirrorDialogs _dialogs;

        private void OnVisibleChange(bool value) { }
        
        private void OnOpenFile() { }
        
        /// <summary>
        /// Showing the view allows auto-rotation, initializes the canvas helper again and re-sorts
        /// the list. Full-screen mode is off while the list is shown and on while it is hidden.
        /// </summary>
        public override bool IsVisible {
            set {
                base.IsVisible = value;
                if (value) {
                    Screen.orientation = ScreenOrientation.AutoRotation;
                    
                    CanvasUtil.Initialize(
                        GetComponentInParent<Canvas>());
                    
                    _filesSearch.Resort();
                }
                
                Screen.fullScreen = !value;
                
                OnVisibleChange(value);
            }
            
            get => base.IsVisible;
        }

        private bool NoFilesFoundVisible {
            set => _noFilesFound.gameObject.SetActive(value);
        }
        
        protected override void Awake() {
            base.Awake();        
            
            PlatformInitalize();
            Initialize();
        }

        /// <summary>
        /// Finds the child controls by path and type and creates the file store. Start uses the
        /// search list, loading bar and store that are set here.
        /// </summary>
        protected override void DoInitialize() {
            base.DoInitialize();
            
            CanvasUtil.Initialize(
                GetComponentInParent<Canvas>());
            
            string filePath = BrabedexFileConstants.ConfigFilePath;
            
            SelfCreatingSingleton<MainThread>.EnsureInitialized();
            
            ListView = GetComponentInChildren<MirrorFilesListView>();
            
            _filesSearch = 
                this.GetComponent<MirrorFilesSearch>("Header/Search");
            _files = new MirrorFiles();
            // This subscription is made before any search runs, so each newly found file reaches
            // the visible list.
            _files.FileFoundEvent += OnFileFound;

            _loading = GetComponentInChildren<LoadingBar>();
            
            _noFilesFound = 
                this.GetComponent<Button>("Content/NoFilesFound");
            // Clicking the no-files-found message runs the search again.
            _noFilesFound.onClick.AddListener(() => Reload());

            NoFilesFoundVisible = false;

            _loader = GetComponentInChildren<ScrollRectLoader>();
            _loader.ReloadEvent += OnLoaderReload;
            
            _dialogs = 
                this.GetComponent<MirrorDialogs>("ModalCover");
            _dialogs.IsVisible = true;

            Application.targetFrameRate = BrabedexConstants.TargetFramerate;
        }
        
        protected override async void Start() {
            base.Start();
            _loading.IsInfinite = true;
            _loading.IsVisible = false;
            
            IsVisible = true;
            
            string filePath = BrabedexFileConstants.ConfigFilePath;
            
            SelfCreatingSingleton<MainThread>.EnsureInitialized();

            // The list starts with the entries loaded from disk. Later finds are added through
            // OnFileFound.
            _filesSearch.DataSource = _files.Files.ToObservableList(true);

            await NextFrame();

            await Reload();
        }

        private async Task Reload() {
            var start = DateTime.Now;
            _loading.Show();
            _filesSearch.Add(MirrorFile.Loading);
            NoFilesFoundVisible = false;

            await _files.Search();          
            
            // Example: a search that takes 1 s is followed by a 2 s delay, so the indicator shows
            // for 3 s in all. A search that takes 5 s gets no delay.
            if (DateTime.Now - start < MinSearchTime) {
                await Task.Delay(MinSearchTime - 
                                 (DateTime.Now - start));
            }
            
            _filesSearch.DataSource.RemoveLast();
            _loading.Hide();

            if (_files.Files.IsEmpty()) {
                NoFilesFoundVisible = true;
            }
        }

        private void Update() {
            if (ControlsConstants.ExitKey.IsDown) {
                PlatformUtil.Quit();
            }
        }
        
        private void OnFileFound(MirrorFile mirrorFile) {
            _filesSearch.Add(mirrorFile);
        }

        /// <summary>
        /// Marking the store dirty lets the new open date be saved on the next Save. The scene is
        /// loaded before this view is hidden. A ZipException shows an error dialog and is
        /// swallowed. Any other exception shows the same dialog and is then rethrown. Because the
        /// method is async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public async void Open(MirrorFile data) {
            _files.SetDirty();
            data.ChangeOpenDate();
            
            _application = await MirrorUtil.LoadMirrorScene(true);
            
            IsVisible = false;

            _application.ExitEvent += OnExit;
            
            OnOpenFile();
            
            try {
                await _application.LoadFile(data.FilePath);
            }
            catch (ZipException) {
                ShowLoadFileError(data.FileName);
            }
            catch (Exception) {
                ShowLoadFileError(data.FileName);
                throw;
            }
        }

        /// <summary>
        /// A reload request from the scroll loader is ignored while the loading bar is visible, so
        /// searches do not overlap.
        /// </summary>
        private void OnLoaderReload() {
            if (!_loading.IsVisible) {
                Reload();                
            }
        }

        private async void ShowLoadFileError(string fileName) {
            await UnloadPrototype();
            _dialogs.Error.Show(
                Assets.Brabedex.Scripts.Texts.Messages.Mirror.Dialogs.FailedToLoadFileX
                    .FormatThis(fileName));
        }
        
        private async void OnExit() {
            await UnloadPrototype();
        }

        /// <summary>
        /// Unsubscribing first stops a later exit event from this application object from running
        /// the unload again. The frame rate is set back to the value used in DoInitialize.
        /// </summary>
        private async Task UnloadPrototype() {
            _application.ExitEvent -= OnExit;

            await MirrorUtil.UnloadMirrorScene();
            
            IsVisible = true;
            
            Application.targetFrameRate = BrabedexConstants.TargetFramerate;
        }

        /// <summary>
        /// Save writes only if the list or an open date changed since the last write.
        /// </summary>
        public void OnApplicationQuit() {
            _files.Save();
        }

        public void SetSorting(SortingType sorting) {
            _filesSearch.Sorting = sorting;
        }
        
        #region Platform-Specific

        private void PlatformInitalize() { }

        /// <summary>
        /// Add returns the existing entry when the path is already known, so reopening a file does
        /// not duplicate it.
        /// </summary>
        public void AddAndOpen(string localFilePath) {
            MirrorFile data = _files.Add(localFilePath);
            Open(data);
        }

        /// <summary>
        /// Removes the entry from the store and from the visible list, then deletes the file from
        /// disk.
        /// </summary>
        public void DeleteFile(MirrorFile data) {
            _files.Remove(data);
            _filesSearch.Remove(data);
            print("removing file: " + data.FilePath);
            File.Delete(data.FilePath);
        }
        #endregion
    }
}
