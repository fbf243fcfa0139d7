/*
 * Searches the user's desktop folder recursively, on a worker task, for files that match the app's
 * search pattern. SearchFiles reads the root path on the calling thread and then awaits
 * DoSearchFiles. Each match is raised through FileFoundEvent on the main thread through
 * MainThread.Execute, so listeners can use the Unity API. Each match is also added to a set, which
 * every search clears first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Constants;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Threading;
using Assets.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.Utils;
using UnityEngine;

namespace Brabedex.Scripts.PreviewApp.FileSystem {
    public class BackgroundFileSearcher {
        public event Action<string> FileFoundEvent;

        private readonly HashSet<string> _files = new HashSet<string>();
        
        private string _rootDirectory;
        
        private string GetRootDirectory() {
            return Environment.GetFolderPath(
                Environment.SpecialFolder.Desktop);
        }
        
        public async Task SearchFiles() {
            _rootDirectory = GetRootDirectory();
            await Task.Factory.StartNew(DoSearchFiles);
        }

        private void DoSearchFiles() {
            _files.Clear();
            Debug.Log("Searching files in: " + _rootDirectory);
            
            foreach (string file in FileUtils.EnumerateFilesRecursively(

                _rootDirectory, 
                BrabedexFileConstants.BrabedexSearchPattern)) {                

                MainThread.Execute(() => FileFoundEvent.Dispatch(file));
                _files.Add(file);
            }
        }
    }
}
