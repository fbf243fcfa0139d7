/*
 * Undoable command that brings the workspace in line with an imported layer tree. The constructor
 * plans all the work. Resource actions add or update images found in the import folder and remove
 * stale ones. Optional processors resize artboards or drop an untouched default artboard. Item
 * processors come from matching each layer's Id against existing items. DoExecute runs every
 * Execute, then every AfterExecute, then restores selection and view. DoUndo undoes processors in
 * reverse order. Subclasses supply the property mapping and the mask tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Commands.Assets;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Hierarchy;
using Brabedex.Scripts.AdobeXDImport.Data;
using Assets.Brabedex.Scripts.Media;
using Brabedex.Scripts.Serialization.Media;
using Brabedex.Scripts.SketchImport;
using Brabedex.Scripts.SketchImport.ItemProcessors;
using Brabedex.Scripts.SyncImport.Data;
using Brabedex.Scripts.SyncImport.Processors;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityTools.UnityExtensions;
using UnityEngine;
using UnityObject = UnityEngine.Object;
using static Assets.Brabedex.Scripts.WorkspaceItems.ItemUtil;

namespace Brabedex.Scripts.SyncImport
{
    public abstract class SyncCommandBase : Command
    {
        public readonly Workspace Workspace;
        public readonly float ScaleFactor;

        private readonly List<SyncProcessorBase> _processors = new List<SyncProcessorBase>();
        private readonly HashSet<SyncError> _errors = new HashSet<SyncError>();
        /// <summary>
        /// Maps a container item to the item acting as its mask; a later mask for the same
        /// container replaces the earlier one.
        /// </summary>
        private readonly Dictionary<ItemBase, ItemBase> _masks = new Dictionary<ItemBase, ItemBase>();

        public abstract string ImportFolder { get; }

        protected SyncCommandBase(Workspace workspace, ISyncNode root, bool resizeArtboards, string importPath, float scaleFactor) : base(workspace)
        {
            Workspace = workspace;
            ScaleFactor = scaleFactor;
            // Creates the resources subfolder so AddRemoveResourcesActions can enumerate it on a
            // first import.
            Directory.CreateDirectory(Path.Combine(Workspace.MediaManager.ResourcesPath, ImportFolder));

            // Must run first, because the file names it returns tell AddRemoveResourcesActions
            // which existing resources to keep.
            var existingResources = AddResourcesActions(importPath);
            AddRemoveResourcesActions(existingResources);

            var defaultArtboard = workspace.Current.GetArtboard(0);
            // True only for a workspace holding a single empty artboard with no SketchId; that
            // artboard is then removed.
            var hasNoArtboards = workspace.Current.ArtboardsCount == 1 && !defaultArtboard.HasChildren && defaultArtboard.SketchId.IsEmpty();

            // Processors run in list order, so artboard resizing and removal happen before any
            // item processor.
            if (resizeArtboards)
            {
                _processors.Add(new SyncResizeArtboardsProcessor(this, workspace, root));
            }

            if (hasNoArtboards)
            {
                _processors.Add(new SyncRemoveArtboard(this, defaultArtboard));
            }

            CreateItemsProcessors(root);
        }

        public virtual void TryProcessMask(SyncItemProcessorBase parent, ItemBase item, ISyncNode layer, ISyncNode parentLayer)
        {
            // A mask is recorded under the parent processor's item. A masked sibling processed
            // before its mask finds nothing recorded and is not reparented.
            var isMask = IsMask(layer, parentLayer);
            if (isMask)
            {
                SetMask(parent.Item, item, layer);
            }

            var rectangle = item as Rectangle;
            if (rectangle != null)
            {
                // Set on every rectangle, so an updated item that is no longer a mask has
                // MaskChildren cleared.
                rectangle.MaskChildren = isMask;
            }

            if (IsMasked(layer, parentLayer))
            {
                var mask = GetMask(parent.Item);
                // Skipped when no mask is recorded or the item already sits under the mask; the
                // move keeps the item's position.
                if (mask != item.Parent && mask != null)
                {
                    ChangeParentKeepingPosititon(Workspace, item, mask);
                }
            }
        }

        protected abstract bool IsMask(ISyncNode layer, ISyncNode parentLayer);

        protected abstract bool IsMasked(ISyncNode layer, ISyncNode parentLayer);

        public abstract void ApplyItemProperties(ItemBase item, ISyncNode layer, ISyncNode parentLayer);

        protected virtual void SetMask(ItemBase parent, ItemBase mask, ISyncNode layer)
        {
            _masks[parent] = mask;
        }

        protected ItemBase GetMask(ItemBase parent)
        {
            return _masks.TryGetValue(parent);
        }


        public string GetResourceFileName(string layerId)
        {
            return SyncUtil.GetResourceFileName(layerId, ImportFolder);
        }

        private void CreateItemsProcessors(ISyncNode root)
        {
            // A copy of existing items keyed by Id. Each matched layer removes its entry, so the
            // entries left are items absent from the import.
            var cache = Workspace.Current.SketchObjects.CopyCache();
            CreateChildrenProcessors(null, root.Children, cache);

            // Leftovers are removed deepest first, so children go before their parents; items
            // without a parent are kept.
            foreach (var item in cache.Values.OrderBy(i => -i.NestingDepth).ToList())
            {
                if (item.HasParent)
                {
                    var removeProcessor = new RemoveSyncItemProcessor(this, item);
                    _processors.Add(removeProcessor);
                }
            }
        }

        /// <summary>
        /// Walks the tree depth-first and adds a parent's processor before its children's, so the
        /// parent item exists when the children are added. A null list adds nothing.
        /// </summary>
        private void CreateChildrenProcessors(SyncItemProcessorBase parent,
            IEnumerable<ISyncNode> layers, Dictionary<string, ItemBase> cache)
        {
            if (layers == null)
            {
                return;
            }

            foreach (var layer in layers)
            {
                var processor = CreateProcessors(layer, parent, cache);
                _processors.Add(processor);
                if (layer.Children != null)
                {
                    CreateChildrenProcessors(processor, layer.Children, cache);
                }
            }
        }

        private SyncItemProcessorBase CreateProcessors(ISyncNode layer, SyncItemProcessorBase parent, Dictionary<string, ItemBase> cache)
        {
            var item = cache.TryGetValue(layer.Id);
            if (item == null)
            {
                return new AddSyncItemProcessor(this, parent, layer);
            }

            cache.Remove(layer.Id);
            // A type change becomes a replacement. The remove processor is appended here, ahead of
            // the add processor the caller appends, so the old item goes before the new one is
            // created.
            if (item.ItemType != layer.GetMatchingType())
            {
                _processors.Add(new RemoveSyncItemProcessor(this, item));
                return new AddSyncItemProcessor(this, parent, layer);
            }

            return new UpdateSyncItemProcessor(this, parent, layer, item);
        }

        private void AddRemoveResourcesActions(HashSet<string> existingResources)
        {
            var dir = new DirectoryInfo(
                Path.Combine(Workspace.MediaManager.ResourcesPath, ImportFolder));

            foreach (var f in dir.EnumerateFiles())
            {
                // Files in the resources subfolder that the import no longer supplies are removed,
                // if a resource with that id is registered.
                if (existingResources.Contains(f.Name))
                {
                    continue;
                }

                var resource = Workspace.MediaManager.TryGetResourceById(GetResourceFileName(f.Name));
                if (resource != null)
                {
                    AddAction(new RemoveResourceAction(Workspace, resource));
                }
            }
        }

        private HashSet<string> AddResourcesActions(string importPath)
        {
            var dir = new DirectoryInfo(importPath);

            var existingResources = new HashSet<string>();
            foreach (var f in dir.EnumerateFiles())
            {
                if (f.Name == BrabedexFileConstants.SketchXDDataFile ||
                    f.Name == SketchConstants.ProgressFile)
                {
                    continue;
                }

                // The resource id is the import folder combined with the file name given a .png
                // extension, e.g. XDImport with abc.png.
                var id = GetResourceFileName(f.Name);
                var resource = Workspace.MediaManager.TryGetResourceById(id);
                existingResources.Add(f.Name);
                if (resource != null)
                {
                    // A known id gets an update from the new file; otherwise a new image resource
                    // is created and added.
                    AddAction(new SketchUpdateResourceAction(Workspace, resource, f.FullName));
                    continue;
                }

                var descriptor = MediaResourceData.NewSketchResource(Workspace.MediaManager, f.FullName, f.Name, id);
                resource = new ImageResource(Workspace.MediaManager, descriptor);
                AddAction(new AddResourceAction(Workspace, resource));
            }

            return existingResources;
        }

        protected override void DoExecute()
        {
            foreach (var processor in _processors)
            {
                processor.Execute(Workspace);
            }

            // AfterExecute runs only after every processor has executed, so hooks such as group
            // refitting see all children in place.
            foreach (var processor in _processors)
            {
                processor.AfterExecute(Workspace, WasUndone);
            }

            Workspace.ShowCurrentArtboards();
            Workspace.Preview.SetDirty();
            // A selected artboard with no parent is no longer in the hierarchy, so the default
            // artboard is selected and scrolled into view.
            var hasSelection = Workspace.SelectedArtboard.Parent != null;
            if (!hasSelection)
            {
                Workspace.SelectArtboard(Workspace.Current.DefaultArtboard);
            }

            if (!hasSelection)
            {
                Workspace.ScrollableContainer.MoveIfOutOffScreen(Workspace.SelectedArtboard.RectTransform);
            }
            else if (Workspace.Current.Root.EnumerateChildren().Where(a => !a.SketchId.IsEmpty()).All(a => !Workspace.ScrollableContainer.IsOnScreen(a.RectTransform)))
            {
                Workspace.ScrollableContainer.FitToScreen();
            }

            // Errors are shown on the first run only, not when the command runs again after an
            // undo.
            if (!WasUndone)
            {
                ShowErrorsIfAny();
            }
        }

        protected override void DoUndo()
        {
            // Reverse order undoes children and replacement adds before the processors they depend
            // on.
            foreach (var processor in _processors.ReverseForEach())
            {
                processor.Undo(Workspace);
            }

            Workspace.ShowCurrentArtboards();
            Workspace.Preview.SetDirty();
            Workspace.ScrollableContainer.MoveIfOutOffScreen(Workspace.SelectedArtboard.RectTransform);
        }

        private void ShowErrorsIfAny()
        {
            if (_errors.Contains(SyncError.MaskWithNoHasEnabledFill))
            {
                Workspace.Dialogs.ErrorDialog.Show(Messages.ImportErrors.MaskWithNoFillFound);
            }
        }

        public void AddError(SyncError error)
        {
            if (!_errors.Contains(error))
            {
                _errors.Add(error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            foreach (var p in _processors)
            {
                p.Dispose();
            }
        }

        /// <summary>
        /// Per-item hook with no default behaviour; ImportFromXDCommand overrides it to refit
        /// groups.
        /// </summary>
        public virtual void AfterExecute(ItemBase item, ISyncNode layer, bool wasUndone)
        {
        }
    }
}
