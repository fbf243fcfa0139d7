/*
 * Loads a workspace from a zip archive. The archive is first checked so that no entry resolves
 * outside the media resources folder, then extracted there. The data file it contains is
 * deserialized into WorkspaceData, which LoadData hands to the workspace after clearing it. The
 * path overload extracts on a thread-pool task and the stream overload on the calling thread.
 * ClearAndLoadFile also deletes the existing media files first and sets IsLoading for its
 * duration.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Names;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading.Tasks;

namespace Brabedex.Scripts.WorkspaceParts
{
    public class BasicFileManager
    {
        private readonly WorkspaceBase _workspace;

        [PublicAPI]
        public bool IsLoading { get; private set; }

        public BasicFileManager(WorkspaceBase workspace)
        {
            _workspace = workspace;
        }

        /// <summary>
        /// Extraction targets this same folder, so after extraction this path points at the
        /// archive's data file.
        /// </summary>
        public string DataFilePath => Path.Combine(_workspace.MediaManager.ResourcesPath, BrabedexFileConstants.DataFileName);

        public string CreateTempFilePath(string extension = null)
        {
            // A fresh unique name under Unity's temporary cache folder; when an extension is
            // given, Path.ChangeExtension adds or replaces it.
            var result = Path.Combine(Application.temporaryCachePath, NameUtil.GetUniqueName());
            if (extension != null)
                result = Path.ChangeExtension(result, extension);
            return result;
        }

        public async Task<WorkspaceData> ClearAndLoadFile(string file)
        {
            IsLoading = true;
            try
            {
                // Old media is deleted before extraction so files from the previous document do
                // not sit beside the new ones.
                _workspace.MediaManager.ClearAndDeleteFiles();
                return await LoadFile(file);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                
                // The exception is logged here and then rethrown so the caller still sees the
                // failure; finally resets IsLoading on both paths.
                throw;
            }
            finally
            {
                IsLoading = false;
            }
        }

        public async Task<WorkspaceData> LoadFile(string file)
        {
            // Extraction and deserialization run off the calling thread; LoadData runs only after
            // that task completes.
            var data = await Task.Run(() => ExtractZipFile(file));
            await LoadData(data);
            return data;
        }

        public async Task<WorkspaceData> LoadFile(Stream file)
        {
            var data = ExtractZipFile(file);
            await LoadData(data);
            return data;
        }

        private WorkspaceData ExtractZipFile(Stream stream)
        {
            try
            {
                Debug.Log("Extracting zip stream to " + _workspace.MediaManager.ResourcesPath + " ");
                // IsStreamOwner false keeps the stream open when this ZipFile is disposed, so
                // FastZip can read the same stream next.
                using (var zipFile = new ZipFile(stream) { IsStreamOwner = false })
                    EnsureEntriesInsideDirectory(zipFile, _workspace.MediaManager.ResourcesPath);
                var fastZip = new FastZip();
                // Always overwrites existing files, uses no filters and does not restore entry
                // timestamps; the final true makes FastZip the owner of the stream.
                fastZip.ExtractZip(stream, _workspace.MediaManager.ResourcesPath, FastZip.Overwrite.Always,
                    null, null, null, false, true);
                Debug.Log("Extracting zip file success, loading data");
                return BrabedexJsonUtil.DeserializeFile<WorkspaceData>(DataFilePath, true);
            }
            catch (Exception e)
            {
                Debug.LogError("Extracting zip file error");
                Debug.LogException(e);
                throw;
            }
        }

        private WorkspaceData ExtractZipFile(string file)
        {
            try
            {
                Debug.Log($"Extracting zip file {file} to {_workspace.MediaManager.ResourcesPath} file exists: {File.Exists(file)} ");
                // The archive is opened once here for the path check and then again by FastZip for
                // extraction.
                using (var zipFile = new ZipFile(file))
                    EnsureEntriesInsideDirectory(zipFile, _workspace.MediaManager.ResourcesPath);
                var fastZip = new FastZip();
                fastZip.ExtractZip(file, _workspace.MediaManager.ResourcesPath, null);
                Debug.Log("Extracting zip file success, loading data");
                return BrabedexJsonUtil.DeserializeFile<WorkspaceData>(DataFilePath, true);
            }
            catch (Exception e)
            {
                Debug.LogError("Extracting zip file error");
                Debug.LogException(e);
                throw;
            }
        }

        private static void EnsureEntriesInsideDirectory(ZipFile zipFile, string targetDirectory)
        {
            // An empty target means the current directory. The root gets a trailing separator so
            // that a sibling such as "/res2" cannot pass a prefix test against "/res".
            var root = Path.GetFullPath(string.IsNullOrEmpty(targetDirectory) ? "." : targetDirectory);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            foreach (ZipEntry entry in zipFile)
            {
                // Entry names are resolved against root, so ".." parts collapse. For example, root
                // "/res/" with entry "../x" gives "/x", which fails both tests and throws.
                var target = Path.GetFullPath(Path.Combine(root, entry.Name));
                // The second test accepts an entry that resolves to the root folder itself, whose
                // full path lacks the trailing separator.
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(target + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException($"Zip entry {entry.Name} points outside of {targetDirectory}");
            }
        }

        public async Task LoadData(WorkspaceData data)
        {
            // Clear runs before Initialize and Load, so the workspace is empty when the new data
            // initializes against it.
            _workspace.Clear();
            data.Initialize(_workspace);
            await _workspace.Load(data);
        }
    }
}
