/*
 * Owns the registry of imported media for one workspace and indexes each resource twice: by its
 * normalized original path and by its internal file name. AddResource, RemoveResource, Clear and
 * Load keep both dictionaries in step. Working copies live in a uniquely named folder under the
 * temporary cache, and removed ones live in a second such folder. Import, update and load all end
 * in AddResource, which raises AddResourceEvent. Files are written before a resource is created or
 * refreshed, so it reads current content. GetFullPath refuses file names that resolve outside the
 * resources folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.Names;
using Brabedex.Scripts.Serialization.Media;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Scripts.WorkspaceParts;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
    public class MediaManager 
    {
        public event Action<MediaResource> AddResourceEvent;
        public event Action<MediaResource> RemoveResourceEvent;
        public event Action ClearEvent;

        const char WindowsPathSeparator = '\\';
        private const char PathSeparator = '/';

        /// <summary>
        /// Keys pass through FixPath, so 'C:\img\a.png' and 'C:/img/a.png' find the same resource.
        /// </summary>
        private readonly Dictionary<string, MediaResource> _resourcesByOriginalPath =
            new Dictionary<string, MediaResource>();

        private readonly Dictionary<string, MediaResource> _resourcesByInternalFile =
            new Dictionary<string, MediaResource>();

        public string ResourcesPath { get; }

        public string DeletedResourcesPath { get; }

        readonly WorkspaceBase _workspace;

        /// <summary>
        /// Both folders get unique names from CreateUniqueName, which keeps working copies apart
        /// from removed ones.
        /// </summary>
        public MediaManager(WorkspaceBase workspace)
        {
            _workspace = workspace;
            ResourcesPath = CreateUniqueTempPath();
            Debug.Log("Using temporary folder " + ResourcesPath);
            Directory.CreateDirectory(ResourcesPath);
            DeletedResourcesPath = CreateUniqueTempPath();
            Directory.CreateDirectory(DeletedResourcesPath);
        }

        public string CreateUniqueTempPath()
        {
            return Path.Combine(Application.temporaryCachePath, CreateUniqueName());
        }

        /// <summary>
        /// Returns a forward-slash path such as folder/&lt;unique&gt;.png. The parameterless
        /// CreateUniqueName call binds to the overload below with extension null.
        /// </summary>
        public string CreateUniqueName(string folder,string extension)
        {
            return FixPath(Path.ChangeExtension(Path.Combine(folder, CreateUniqueName()), extension));
        }
        /// <summary>
        /// Empties the whole temporary cache, not just this manager's folders: subfolders are
        /// deleted recursively, then loose files.
        /// </summary>
        public void DeleteAllCache()
        {
            Debug.Log("Deleting all cache");
            var info = new DirectoryInfo(Application.temporaryCachePath);
            foreach (var d in info.EnumerateDirectories())
            {
                Debug.Log("Deleting directory "+info.FullName);
                d.Delete(true);
            }

            foreach (var f in info.EnumerateFiles())
            {
                f.Delete();
            }
        }
        /// <summary>
        /// With extension 'png' and additionalPath 'thumbs' this gives
        /// ResourcesPath/thumbs/&lt;unique&gt;.png. Without additionalPath the file sits directly
        /// in ResourcesPath.
        /// </summary>
        public string CreateResourcePath(string extension,string additionalPath=null)
        {
            return Path.ChangeExtension(
              Path.Combine(additionalPath==null?ResourcesPath:Path.Combine(ResourcesPath, additionalPath), CreateUniqueName()), extension);
        }

        public bool HasResource(string file)
        {
            file = FixPath(file);
            return _resourcesByOriginalPath.ContainsKey(file);
        }
        public bool HasResourceByInternalFile(string file)
        {
            file = FixPath(file);
            return _resourcesByInternalFile.ContainsKey(file);
        }

        /// <summary>
        /// Iterates the original-path map, which holds the same resources as the internal-file map,
        /// so each resource is written once.
        /// </summary>
        public MediaData Serialize()
        {
            MediaData data = new MediaData();
            foreach (var res in _resourcesByOriginalPath.Values)
            {
                data.Add(res.Serialize());
            }
            return data;
        }

        /// <summary>
        /// A missing internal file name is reported by an exception rather than a null result.
        /// </summary>
        public ItemMedia CreateItemMedia(ItemBase item, string internalFile)
        {
            var res = _resourcesByInternalFile.TryGetValue(internalFile);
            if (res == null) throw new Exception("No such resource "+internalFile);
            return res.CreateItemMedia(item);
        }

        public string CreateUniqueName(string extension = null)
        {
            var name = NameUtil.GetUniqueName();
            if (extension != null) name = Path.ChangeExtension(name, extension);
            return name;
        }


        /// <summary>
        /// The folders are recreated after deletion so that later imports can write files straight
        /// away.
        /// </summary>
        public void ClearAndDeleteFiles()
        {
            Clear();
            SafeDeleteDirectory(ResourcesPath);
            SafeDeleteDirectory(DeletedResourcesPath);
            CreateResourcesFolders();
        }

        /// <summary>
        /// Only a missing directory is ignored; other IO errors still propagate.
        /// </summary>
        void SafeDeleteDirectory(string path)
        {
            try
            {
                Debug.Log("Deleting directory "+path);
                Directory.Delete(path, true);
            }
            catch (DirectoryNotFoundException)
            {
                
            }
        }

        public void CreateResourcesFolders()
        {
            if (!Directory.Exists(ResourcesPath)) Directory.CreateDirectory(ResourcesPath);
            if (!Directory.Exists(DeletedResourcesPath)) Directory.CreateDirectory(DeletedResourcesPath);
        }

        /// <summary>
        /// Forgets all resources without touching their files on disk.
        /// </summary>
        public void Clear()
        {
            _resourcesByInternalFile.Clear();
            _resourcesByOriginalPath.Clear();
            ClearEvent.Dispatch();
        }

        public MediaResource GetResourceByFile(string file)
        {
            file = FixPath(file);
            return _resourcesByOriginalPath.TryGetValue(file);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for an unknown id; TryGetResourceById below is
        /// the variant that returns null.
        /// </summary>
        public MediaResource GetResourceById(string id)
        {
            return _resourcesByInternalFile[id];
        }
        
        public MediaResource TryGetResourceById(string id)
        {
            return _resourcesByInternalFile.TryGetValue(id);
        }

        /// <summary>
        /// Only swaps backslashes for forward slashes; case and relative segments stay as given.
        /// </summary>
        public static string FixPath(string path)
        {
            path = path.Replace(WindowsPathSeparator, PathSeparator);
            return path;
        }

        /// <summary>
        /// The lookup passes the path through FixPath, as the keys do. When nothing is found, an
        /// internal resource is built and registered, so repeat calls return the same instance.
        /// </summary>
        public MediaResource GetInternalResource(string path)
        {
            var res = _resourcesByOriginalPath.TryGetValue(FixPath(path));
            if (res == null)
            {
                var data = MediaResourceData.InternalResource(path);
                res = ResourceFactory.CreateResource(this, data);
                AddResource(res);
            }

            return res;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when a key already exists, so a second resource
        /// with the same original path or file name is rejected before the event fires.
        /// </summary>
        public void AddResource(MediaResource resource)
        {
            _resourcesByOriginalPath.Add(resource.OriginalPath, resource);
            _resourcesByInternalFile.Add(resource.ResourceFileName, resource);
            AddResourceEvent.Dispatch(resource);
        }

        /// <summary>
        /// Removes both index entries and raises RemoveResourceEvent; files on disk stay where they
        /// are.
        /// </summary>
        public void RemoveResource(MediaResource resource)
        {
            _resourcesByOriginalPath.Remove(resource.OriginalPath);
            _resourcesByInternalFile.Remove(resource.ResourceFileName);
            RemoveResourceEvent.Dispatch(resource);
        }

        public void OnQuit()
        {
            if (Directory.Exists(ResourcesPath))
            {
                Directory.Delete(ResourcesPath,true);
            }
        }

        /// <summary>
        /// Replaces the current registry with saved data. A null argument leaves the registry empty
        /// without raising ClearEvent.
        /// </summary>
        public void Load(MediaData data)
        {
            _resourcesByInternalFile.Clear();
            _resourcesByOriginalPath.Clear();
            if (data != null)
            {
                foreach (var resourceData in data.Resources)
                {
                    var path = FixPath(resourceData.OriginalPath);
                    // A later entry with the same normalized original path is rekeyed by its
                    // internal file name, so AddResource does not throw on the duplicate. For
                    // example, of two entries for 'C:/a.png', the first keeps its path and the
                    // second is registered under its file name.
                    if (_resourcesByOriginalPath.ContainsKey(path))
                    {
                        resourceData.OriginalPath = resourceData.ResourceFileName;
                    }

                    AddResource(resourceData);
                }
            }
        }
        
        /// <summary>
        /// Writes the bytes first. It then either registers a new resource for this file name or
        /// makes the existing one reload and raise ChangeEvent.
        /// </summary>
        public void UpdateResource(MediaResourceData resourceData, byte[] content)
        {
            WriteResourceContent(resourceData, content);

            MediaResource res =  _resourcesByInternalFile.TryGetValue(resourceData.ResourceFileName);
            if (res == null)
            {
                AddResource(resourceData);
            }
            else
            {
                res.RefreshFile();
            }

        }

        private void WriteResourceContent(MediaResourceData resourceData, byte[] content)
        {
            File.WriteAllBytes(GetFullPath(resourceData), content);
        }

        public string GetFullPath(MediaResourceData resourceData)
        {
            return GetFullPath(resourceData.ResourceFileName);
        }

        /// <summary>
        /// With ResourcesPath /tmp/x/abc, 'img.png' passes, while '../img.png' resolves to
        /// /tmp/x/img.png and throws. The trailing separator on root stops a sibling such as
        /// /tmp/x/abcd from matching.
        /// </summary>
        public string GetFullPath(string resourceFileName)
        {
            var path = Path.Combine(ResourcesPath, resourceFileName);
            var root = Path.GetFullPath(ResourcesPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal))
                throw new ArgumentException("Invalid resource file name " + resourceFileName);
            return path;
        }

        /// <summary>
        /// The new resource is not added to the indexes here.
        /// </summary>
        public MediaResource CreateResource(string fileName)
        {
            return ResourceFactory.CreateResource(this, MediaResourceData.NewResource(this,fileName));
        }

        void AddResource(MediaResourceData resourceData)
        {
            var res = ResourceFactory.CreateResource(this, resourceData);
            AddResource(res);
        }

        /// <summary>
        /// Returns null when no source file exists. Otherwise a fresh resource is built from the
        /// saved original path, filled from the file that was found, and registered.
        /// </summary>
        public MediaResource ImportResource(CopyMediaData mediaData, MediaResourceData data)
        {
            MediaResource res = null;
            var filePath = GetExistingSourceFile(mediaData,data);
            if (filePath != null)
            {
                res = ResourceFactory.NewResource(this, data.OriginalPath);
                res.CopyOriginalFile(filePath);
                AddResource(res);
            }
            return res;
        }

        private static string GetExistingSourceFile(CopyMediaData mediaData, MediaResourceData data)
        {
            //try a local file first, then original
            var filePath = Path.Combine(mediaData.MediaFolder, data.ResourceFileName);
            if (!File.Exists(filePath))
            {
                filePath = data.OriginalPath;
                // A null result makes ImportResource skip this resource.
                if (!File.Exists(filePath)) filePath = null;
            }
            return filePath;
        }

        /// <summary>
        /// A substring test: true for any path that contains ResourcesPath anywhere, not only as a
        /// prefix.
        /// </summary>
        public bool IsResourcesPath(string path)
        {
            return path.Contains(ResourcesPath);
        }

        public bool IsTempPath(string path)
        {
            return path.Contains(Application.temporaryCachePath);
        }
    }
}
