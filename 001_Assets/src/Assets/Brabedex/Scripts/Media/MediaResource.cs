/*
 * Base for one imported media file. It holds the original path, internal file name and display
 * name, a tree-view node tagged with itself, and the set of workspace items that use it. Its
 * working copy lives under the manager's resources folder and can be moved into the deleted folder
 * and back, by file name. Serialize saves the working copy's write time, and the constructor
 * restores it on load, so IsOriginalFileChanged compares against the copy's timestamp. Subclasses
 * supply the icon, size, validity and reloading; RefreshFile runs the reload and then raises
 * ChangeEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Brabedex.Scripts.Serialization.Media;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Mokus2D.Util.Resources;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Utils;
using UIWidgets;
using UnityEngine;

namespace Assets.Brabedex.Scripts.Media
{
    public abstract class MediaResource:DisposableBase
    {
        protected readonly MediaManager Manager;
        public readonly string OriginalPath;
        public readonly string ResourceFileName;
        public string DisplayName { get; private set; }
        private readonly HashSet<ItemBase> _items=new HashSet<ItemBase>();
        public readonly TreeNode<TreeViewItem> Node;

        public abstract Sprite Icon { get; }
        public abstract Vector2 Size { get; }
        public abstract ItemMedia CreateItemMedia(ItemBase item);
        public abstract bool IsValid { get; }
        protected abstract void DoRefreshFile();

        public event Action ChangeEvent;
        public event Action NameChangeEvent;
        public event Action<int> UseCountChangeEvent;

        ImageMedia _media;

        protected MediaResource(MediaManager manager, MediaResourceData data)
        {
            Manager = manager;
            OriginalPath = MediaManager.FixPath(data.OriginalPath);
            ResourceFileName = data.ResourceFileName;
            DisplayName=data.DisplayName;
            Node=new TreeNode<TreeViewItem>(new TreeViewItem(DisplayName));
            Node.Item.Tag = this;
            Node.Item.Icon = Icon;

            // Restoring the saved UTC write time keeps the change check consistent after loading.
            // Any failure is ignored and construction continues.
            if (data.LastWriteTimeUTC.HasValue)
            {
                try
                {
                    File.SetLastWriteTimeUtc(ResourcePath, (DateTime) data.LastWriteTimeUTC);                    
                }
                catch (Exception)
                {
                }

            }
        

}
        /// <summary>
        /// True only for an absolute original path outside the temporary cache that still exists
        /// and whose local write time differs from the working copy's.
        /// </summary>
        public bool IsOriginalFileChanged
        {
            get { return Path.IsPathRooted(OriginalPath) && !Manager.IsTempPath(OriginalPath) && File.Exists(OriginalPath) &&File.GetLastWriteTime(OriginalPath)!=File.GetLastWriteTime(ResourcePath); }
        }
        
          
        
        public int UseCount { get { return _items.Count; } }
        
        public HashSet<ItemBase> Usages { get { return _items; } }
        /// <summary>
        /// The set ignores a repeated item, but UseCountChangeEvent still fires with the unchanged
        /// count.
        /// </summary>
        public void AddUsage(ItemBase item)
        {
            _items.Add(item);
            UseCountChangeEvent.Dispatch(UseCount);
        }

        public void RemoveUsage(ItemBase item)
        {
            _items.Remove(item);
            UseCountChangeEvent.Dispatch(UseCount);
        }


        /// <summary>
        /// Also updates the tree node label, so the tree and NameChangeEvent listeners see the same
        /// name.
        /// </summary>
        public void SetDisplayName(string name)
        {
            DisplayName = name;
            Node.Item.Name = DisplayName;
            NameChangeEvent.Dispatch(); 
        }
        public string ResourcePath
        {
            get { return MediaManager.FixPath(CombineInFolder(Manager.ResourcesPath,  ResourceFileName)); }
        }
        private string GetDeletedPath(string fileName=null)
        {
            return CombineInFolder(Manager.DeletedResourcesPath,  fileName ?? ResourceFileName);
        }

        /// <summary>
        /// Rejects names that resolve outside the folder, such as '../a.png', by comparing full
        /// paths against the folder plus a trailing separator.
        /// </summary>
        private static string CombineInFolder(string folder, string fileName)
        {
            var path = Path.Combine(folder, fileName);
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal))
                throw new ArgumentException("Invalid resource file name " + fileName);
            return path;
        }
        public void CopyOriginalFile()
        {
            CopyOriginalFile(OriginalPath);
        }

        public void CopyOriginalFile(string originalPath)
        {
            // Overwrites any existing working copy.
            File.Copy(originalPath, ResourcePath, true);
        }

        /// <summary>
        /// Passing a different removedFileName stores the file under that name, and
        /// RestoreFromDeletedFolder needs the same name to bring it back.
        /// </summary>
        public void MoveToDeletedFolder(string removedFileName = null)
        {
            var deletedPath = GetDeletedPath(removedFileName);
            FileUtils.ForceDirectory(deletedPath);
            File.Move(ResourcePath, deletedPath);
        }


        public void RestoreFromDeletedFolder(string fileName = null)
        {
            File.Move(GetDeletedPath(fileName ?? ResourceFileName),ResourcePath );
        }

        public MediaResourceData Serialize()
        {
            return new MediaResourceData()
            {
                OriginalPath = OriginalPath,
                ResourceFileName = ResourceFileName,
                DisplayName = DisplayName,
                LastWriteTimeUTC =File.GetLastWriteTimeUtc(ResourcePath)
            };
        }

        /// <summary>
        /// The reload happens before the event, so ItemMedia.OnChange applies the new content.
        /// </summary>
        public void RefreshFile()
        {
            DoRefreshFile();
            ChangeEvent.Dispatch();
        }

        /// <summary>
        /// Removes only the working copy; the resource stays registered, and nothing happens when
        /// the file is absent.
        /// </summary>
        public void Delete()
        {
            if (File.Exists(this.ResourcePath))
            {
                File.Delete(this.ResourcePath);
            }
        }
     
    }
}
