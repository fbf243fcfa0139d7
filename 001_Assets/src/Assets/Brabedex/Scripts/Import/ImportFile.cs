/*
 * Imports image and PSD files into the workspace as rectangle items on the selected artboard, as
 * one undoable command. StartImport asks the user for files, and ImportFiles shows a cancellable
 * loading dialog while ImportFileItems builds the items on a worker task, sending PSDs to
 * PsdImport and other files through ImportUtil, which runs its part on the main thread. New items
 * sit under a container object until ImportFilesCommand adds them to the artboard, applies their
 * resource actions and selects them. Replaced files and failed files are collected in two lists
 * and reported after the command runs.
 */
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.PSD;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Telriren.UnityUtils.Threading;
using global::Brabedex.Scripts.Commands.Assets;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Assets.Brabedex.Scripts.Commands.ArtboardCommands;
using Assets.Brabedex.Scripts.Media;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools;
using Assets.Telriren.UnityTools.Behaviour;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Extensions;
using Assets.Telriren.UnityUtils;

namespace Assets.Brabedex.Scripts.Import
{
    public class ImportFile : BehaviourBase
    {
        private Workspace _workspace;
        /// <summary>
        /// Holder for items built during import before the command adds them to the artboard;
        /// created in Awake and destroyed in OnDestroy.
        /// </summary>
        private GameObject _importContainer;

        protected override void Awake()
        {
            base.Awake();

            _workspace = GetComponent<Workspace>();
            _importContainer = new GameObject("ImportContainer");
        }

        public async Task StartImport()
        {
            var files = await BrabedexFileDialog.OpenMultipleFiles(BrabedexFileConstants.ImportImagesExtensions);
            // A null or empty selection ends here without showing the loading dialog.
            if (files != null && !files.IsEmpty())
            {
                await ImportFiles(files);
            }
        }

        public async Task ImportFiles(params string[] files)
        {
            _workspace.Dialogs.Loading.Show(string.Empty, true);
            var replacedFiles = new List<string>();
            var errorFiles = new List<string>();
            // The per-file work runs on a thread-pool task so the loading dialog keeps updating;
            // the two lists are filled as a side effect.
            var items = await Task.Run(() => ImportFileItems(files, replacedFiles, errorFiles));
            // A null result means the import was cancelled; null entries are dropped as well.
            items = items?.Where(i => i != null).ToList();
            _workspace.Dialogs.Loading.Hide();

            // Only a non-empty list becomes a command, so a cancelled or fully failed import
            // leaves nothing to undo.
            if (items != null && !items.IsEmpty())
            {
                var command = new ImportFilesCommand(_workspace, items);
                _workspace.ExecuteCommand(command, false);
            }

            // One replaced file is named in the notice; two or more get a single generic notice.
            if (replacedFiles.Count == 1)
            {
                _workspace.NotificationView.Show(Messages.Notifications.ResouceFileXWasReplaced.FormatThis(replacedFiles.First()), false);
            }
            else if (replacedFiles.Count > 1)
            {
                _workspace.NotificationView.Show(Messages.Notifications.MultipleResoucesWasReplaced, false);
            }

            if (errorFiles.Count > 0)
            {
                // Failed files are listed by file name only, e.g. C:\a\x.png and D:\y.psd become
                // "x.png, y.psd".
                _workspace.Dialogs.ErrorDialog.Show(Messages.FileManager.Errors.FilesXCantBeOpened.FormatThis(errorFiles.Select(Path.GetFileName).ToList().Join(", ")));
            }
        }

        private async Task<List<ImportFileData>> ImportFileItems(string[] files, List<string> replacedFiles, List<string> errorFiles)
        {
            // Cancelling the loading dialog sets this token; it is checked before each file and
            // passed into PsdImport, so a file already being processed can finish before the loop
            // stops.
            var cancelation = new CancellationTokenSource();

            _workspace.Dialogs.Loading.CancelEvent += d => cancelation.Cancel();

            var result = new List<ImportFileData>();
            foreach (var file in files)
            {
                var title = Messages.Dialogs.ProcessingFileXPleaseWait.FormatThis(Path.GetFileName(file));
                // The title is set through the main-thread helper because this method runs on a
                // worker task.
                _workspace.Dialogs.Loading.SetTextInMainThread(title);
                if (cancelation.IsCancellationRequested)
                {
                    break;
                }
                if (PsdImport.IsFileAcceptable(file))
                {
                    try
                    {
                        var itemsResult = await PsdImport.Import(_workspace, _importContainer, file, cancelation);
                        result.AddRange(itemsResult);
                    }
                    catch (Exception)
                    {
                        // A PSD that can't be read is reported with the other files that can't be opened.
                        errorFiles.Add(file);
                    }
                }
                else
                {
                    var data = await ImportUtil.ImportFileAsync(_workspace, _importContainer, file, replacedFiles, errorFiles);
                    if (data != null)
                    {
                        result.Add(data);
                    }
                }
            }

            // After a cancel, the items built so far are destroyed and null is returned, so
            // nothing is partly imported.
            if (cancelation.IsCancellationRequested)
            {
                foreach (var importFileData in result)
                {
                    importFileData.Item.Destroy();
                }
            }

            return cancelation.IsCancellationRequested ? null : result;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _importContainer.Destroy();
        }
    }

    /// <summary>
    /// Pairs a built rectangle with the resource action for its media and the path it came from;
    /// ResourceAction is null when the matching resource is already up to date.
    /// </summary>
    public class ImportFileData
    {
        [CanBeNull]
        public readonly Rectangle Item;
        public readonly ResourceAction ResourceAction;
        public readonly string FileName;

        public ImportFileData([CanBeNull] Rectangle item, ResourceAction resourceAction, string fileName)
        {
            Item = item;
            ResourceAction = resourceAction;
            FileName = fileName;
        }
    }

    public class ImportFilesCommand : ArtboardCommand
    {
        private readonly List<ImportFileData> _itemsData;

        /// <summary>
        /// The target artboard is taken from the selected container when the command is created.
        /// </summary>
        public ImportFilesCommand(Workspace workspace, List<ImportFileData> itemsData) : base(workspace, workspace.SelectedContainer.Artboard)
        {
            _itemsData = itemsData;
        }

        protected override void DoExecute()
        {
            ImportItems();

            // Items are selected only after all are added, skipping data with no rectangle.
            var importedItems = _itemsData.Where(d => d?.Item != null).Select(d => d.Item).Cast<ItemBase>().ToList();
            Workspace.Selection.SelectItems(importedItems);
            Workspace.RefreshPreview();
        }

        private void ImportItems()
        {
            foreach (var item in _itemsData)
            {
                // The resource action runs on every execute, including a redo after undo, while
                // media is assigned only while WasUndone is false.
                if (item.ResourceAction != null)
                {
                    item.ResourceAction.Execute();
                }

                if (!WasUndone)
                {
                    SetItemMedia(item);
                }

                Artboard.AddChild(item.Item, false);
            }
        }
        
        private void SetItemMedia(ImportFileData data)
        {
            // The lookup follows the resource action, so it finds a resource just added or updated
            // as well as one that already matched the file.
            var resource = Workspace.MediaManager.GetResourceByFile(data.FileName);
            data.Item.MediaFile = resource.ResourceFileName;
            data.Item.Media.OnImport();
        }

        protected override void DoUndo()
        {
            foreach (var item in _itemsData)
            {
                // Undo mirrors ImportItems in reverse: the item leaves the artboard first, then
                // its resource change is rolled back.
                Artboard.RemoveChild(item.Item, true);

                if (item.ResourceAction != null)
                {
                    item.ResourceAction.Undo();
                }
            }

            Workspace.RefreshPreview();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Destruction is posted through MainThread.Execute so the Unity objects are destroyed
            // on the main thread.
            MainThread.Execute(DestroyAll);
        }

        private void DestroyAll()
        {
            foreach (var item in _itemsData)
            {
                item.Item.Destroy();
            }
        }
    }

    public static class ImportUtil
    {
        private static readonly Color DefaultColor = Color.white;

        public static Task<ImportFileData> ImportFileAsync(Workspace workspace, [NotNull] GameObject container, string fileName, List<string> replacedFiles, List<string> errorFiles)
        {
            // Wraps ImportFile in a task run on the main thread, since it creates Unity objects,
            // so the worker loop can await it; no display name is passed.
            return MainThread.ExecuteTask(() => ImportFile(workspace, container, fileName, null, replacedFiles, errorFiles));
        }

        [CanBeNull]
        public static ImportFileData ImportFile(Workspace workspace, [NotNull] GameObject container, string fileName, string displayName,
                                                  List<string> replacedFiles, List<string> errorFiles)
        {
            // The path is normalised first so the resource lookup, both report lists and the
            // stored file name all use the same form.
            fileName = MediaManager.FixPath(fileName);

            bool isUpdate;
            ResourceAction resourceAction;
            try
            {
                resourceAction = CreateImportResourceAction(workspace, fileName, displayName, out isUpdate);
            }
            catch (Exception)
            {
                // A file that can't be taken as media (e.g. of an unknown type) is reported, not imported.
                errorFiles.Add(fileName);
                return null;
            }

            if (isUpdate)
            {
                replacedFiles.Add(fileName);
            }

            // The new rectangle is white and named after the file without its extension, e.g.
            // C:\art\logo.png gives "logo".
            var item = Rectangle.Instantiate(workspace, container.transform);
            item.Color = (SerializableColor)DefaultColor;
            item.ItemName = Path.GetFileNameWithoutExtension(fileName);

            return new ImportFileData(item, resourceAction, fileName);
        }

        [CanBeNull]
        public static ResourceAction CreateImportResourceAction(Workspace workspace, string fileName, string displayName, out bool isUpdate)
        {
            // Three cases: no resource for the file gives an add action; a resource whose original
            // file changed gives an update action and sets isUpdate; an unchanged existing
            // resource gives null, so the item reuses it with nothing to apply.
            var resource = workspace.MediaManager.GetResourceByFile(fileName);
            ResourceAction resourceAction = null;
            isUpdate = false;

            if (resource == null)
            {
                resourceAction = new AddResourceAction(workspace, fileName, displayName);
            }
            else if (resource.IsOriginalFileChanged)
            {
                resourceAction = new UpdateResourceAction(workspace, resource);
                isUpdate = true;
            }

            return resourceAction;
        }

    }
}
