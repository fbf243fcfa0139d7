/*
 * Keeps the known project files, keyed by path, and stores them as JSON in the app's persistent
 * data folder. The constructor loads the saved list, keeping only entries whose files still exist,
 * and then subscribes to a background searcher. Every path the searcher finds goes through Add,
 * which raises FileFoundEvent only for new paths. Each change sets a dirty flag, and Save writes
 * the file only when that flag is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityTools.Util;
using Assets.Telriren.UnityUtils.Extensions;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.PreviewApp.FilesList;
using UnityEngine;

namespace Brabedex.Scripts.PreviewApp.FileSystem {
    public class MirrorFiles {
        private const string DataFileName = ".files.data";
        
        public event Action<MirrorFile> FileFoundEvent;

        private readonly BackgroundFileSearcher _searcher;

        private readonly MirrorFilesData _data = new MirrorFilesData();
        
        /// <summary>
        /// A new list is built on each access, so callers get a snapshot that later additions do
        /// not change.
        /// </summary>
        public List<MirrorFile> Files => _data.Files.Values.ToList();

        private readonly Flag _isDirty = new Flag();

        public MirrorFiles() {
            RefreshFiles();

            _searcher = new BackgroundFileSearcher();
            _searcher.FileFoundEvent += OnFileFound;
        }
        
        private string DataFilePath {
            get { 
                return Path.Combine(Application.persistentDataPath, DataFileName);
            }
        }
        
        public async Task Search() {
            await _searcher.SearchFiles();
            // Saving after the search stores any paths that Add recorded while the search ran.
            Save();
        }

        public void SetDirty() {
            _isDirty.SetOn();
        }

        public void Save() {
            if (_isDirty.Use()) {
                BrabedexJsonUtil.Serialize(_data, DataFilePath);
                Debug.Log("Saving data");
            }
        }

        private void RefreshFiles() {
            MirrorFilesData data =
                BrabedexJsonUtil.DeserializeFile
                    <MirrorFilesData>(DataFilePath);

            if (data != null) {
                foreach (var fileData in data
                    .Files.Where(e => e.Value.Exists)) {
                    
                    // An entry already in memory is kept, and the saved entry for that path is not
                    // used.
                    if (!_data.Files.ContainsKey(fileData.Key)) {
                        _data.Files.Add(fileData.Key, fileData.Value);
                    }
                }
            }
        }
        
        private void OnFileFound(string file) {
            Add(file);
        }

        public MirrorFile Add(string file) {
            MirrorFile data =
                _data.Files.TryGetValue(file);

            if (data == null) {
                _isDirty.SetOn();
                data = new MirrorFile(file);
                _data.Files.Add(file, data);
                // The event fires only the first time a path is seen. A known path returns its
                // existing entry without raising the event.
                FileFoundEvent.Dispatch(data);
            }
            
            return data;
        }

        public void Remove(MirrorFile data) {
            _isDirty.SetOn();
            
            _data.Files.Remove(data.FilePath);
        }
    }
}
