/*
 * A workspace that shows one artboard of a loaded project. The data comes from a file path, a
 * stream, raw bytes or a ready WorkspaceData. Each load path stores the data, resolves a symbol by
 * name (Root when the name is empty) and passes the chosen artboard to the MirrorApplicationPanel.
 * Symbol preloading is spread over frames by a per-frame time budget. Show and Clear destroy the
 * root and symbol that were loaded before.
 */
using System;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Data;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.Containers;
using Brabedex.Scripts.PreviewApp.ItemsProcessing;
using Brabedex.Scripts.Serialization.Media;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;

namespace Brabedex.Scripts.PreviewApp {
    public class MirrorWorkspace : WorkspaceBase {
        /// <summary>
        /// The length of one frame at the target frame rate, set in Awake. For a target of 60 it is
        /// about 16.7 ms.
        /// </summary>
        private TimeSpan MaxLoadTime;
        
        private Symbol _loadedSymbol;
        private MirrorApplicationPanel _mirror;

        /// <summary>
        /// Root reads _workspaceData, so it is valid only after a load or show path has stored
        /// data.
        /// </summary>
        public override Symbol Root
        {
            get => _workspaceData.Root.GetSymbol();
        }

        protected override void Awake() {
            base.Awake();
            
            MaxLoadTime = TimeSpan.FromSeconds(1f / BrabedexConstants.TargetFramerate);

            _mirror = GetComponent<MirrorApplicationPanel>();

            // Keeps the device screen from dimming while a project is shown.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        #region Initialization

        public override IItemsProcessor CreateItemsProcessor() {
            return new MirrorProcessor();
        }
        
        public Vector2 ArtboardSize {
            get => (Vector2)_loadedSymbol.Properties.ArtboardSize;
        }

        #endregion
        
        #region Data Management        

        public void SetLocation(
            string symbolName,
            string artboardName) {
            Artboard artboard =
                GetSymbol(symbolName)
                    .GetArtboard(artboardName);
            _mirror.Load(artboard);
        }
        
        private Symbol GetSymbol(string symbolName) 
            => symbolName.IsEmpty()
                ? Root
                : Symbols.FindByName(symbolName).GetSymbol();

        private WorkspaceData _workspaceData;
        
        public void Show(
            byte[] bytes,
            string symbol,
            string artboardName) {
            WorkspaceData data =
                BrabedexJsonUtil.DeserializeBytes<WorkspaceData>(bytes);
            
            Show(data, symbol, artboardName);
        }
        
        public override void Clear() {
            base.Clear();
            DestroyRoot();
        }

        private void DestroyRoot() {
            // The root is destroyed only if it was loaded. When no data has been stored yet, the
            // check is false.
            if (_workspaceData?.Root.IsLoaded ?? false) {
                _workspaceData?.Root.Destroy();
            }
            
            _loadedSymbol?.Destroy();
            _loadedSymbol = null;
        }

        public override object GetInitialPropertyValue(
            ItemBase item,
            string property)
        => item.GetPropertyValue(property);

        #endregion

        #region Loading

        /// <summary>
        /// The bytes are written to a new temporary file so they go through the same
        /// ClearAndLoadFile path as a file on disk.
        /// </summary>
        public async Task Load(
            byte[] content,
            string symbol,
            string selectedArtboardName) {
            
            string path = BasicFileManager.CreateTempFilePath();
            System.IO.File.WriteAllBytes(path, content);

            await LoadFile(symbol, selectedArtboardName, path);
        }

        public async Task LoadFile(string file) {
            WorkspaceData data = await BasicFileManager.LoadFile(file);
            await LoadData(data);
        }
        
        public async Task LoadFile(System.IO.Stream file) {
            WorkspaceData data = await BasicFileManager.LoadFile(file);
            await LoadData(data);
        }

        /// <summary>
        /// Preloads every symbol, then shows the root's home artboard, or its default artboard if
        /// it has no home artboard.
        /// </summary>
        public async Task LoadData(
            WorkspaceData data) {
            _workspaceData = data;

            await NextFrame();
            print(String.Format("Loading data {0} exists:{1}",
                    MediaManager.ResourcesPath,
                    System.IO.Directory.Exists(MediaManager.ResourcesPath)));

            await PreloadSymbols();
            
            Artboard artboard =
                Root.HomeArtboard ?? Root.DefaultArtboard;
            LoadData(Root, artboard.ItemName);
            
            print("Data loaded");
        }

        /// <summary>
        /// Example: with a 16.7 ms budget and 50 symbols that take 1 ms each, it yields after about
        /// every 17 symbols, so the work is spread over about three frames.
        /// </summary>
        private async Task PreloadSymbols() {
            DateTime start = DateTime.Now;

            foreach (SymbolData t in Symbols.Symbols) {
                t.GetSymbol();
                if (DateTime.Now - start > MaxLoadTime) {
                    await NextFrame();
                    start = DateTime.Now;
                }
            }
        }
        
        /// <summary>
        /// Unlike the public LoadFile overloads, this one clears existing data through
        /// ClearAndLoadFile. It shows the given symbol and artboard, not the root's home artboard.
        /// </summary>
        private async Task LoadFile(
            string symbol,
            string selectedArtboardName,
            string file)
        {
            WorkspaceData data  = 
                await BasicFileManager.ClearAndLoadFile(file);
            await NextFrame();

            LoadData(data, symbol, selectedArtboardName);
        }

        public void Show(
            WorkspaceData data,
            string symbol,
            string artboardName) {
            
            Symbols.DestroyAll();
            
            DestroyRoot();
            data.Initialize(this);

            LoadData(data, symbol, artboardName);
        }

        /// <summary>
        /// The data is stored before the symbol is resolved because GetSymbol can read Root, which
        /// depends on it.
        /// </summary>
        private void LoadData(
            WorkspaceData data,
            string symbol,
            string artboardName) {
            _workspaceData = data;
            
            Symbol loadedSymbol = GetSymbol(symbol);
            LoadData(loadedSymbol, artboardName);            
        }

        private void LoadData(
            Symbol symbol,
            string artboardName) {
            _loadedSymbol = symbol;

            _mirror.Load(_loadedSymbol.GetArtboard(artboardName));
        }

        /// <summary>
        /// Parses the resource description from JSON and passes it, together with the bytes, to
        /// MediaManager.UpdateResource.
        /// </summary>
        public void UpdateMediaResource(byte[] content, string resourceJson) {
            MediaResourceData data = BrabedexJsonUtil.DeserializeText<
                MediaResourceData>(resourceJson);

            MediaManager.UpdateResource(data, content);                      
        }
        #endregion
    }
}
