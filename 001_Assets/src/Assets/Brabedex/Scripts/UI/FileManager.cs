/*
 * Tracks the open document and moves workspace state to and from archive files. Saving commits the
 * current edit, writes the workspace JSON, then zips the media resources folder into the chosen
 * file. Opening goes through a single-window or multi-window file processor, which calls back into
 * LoadFile. Unsaved changes are found by comparing the workspace command step with the step
 * recorded at the last save or load. The window title shows the file name and edited state and is
 * refreshed after every command change. Symbol preview images are kept as PNG files under the
 * resources folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Brabedex.Scripts.Commands;
using Brabedex.Scripts.Video;
using Brabedex.Scripts.WorkspaceParts;
using Brabedex.Scripts.WorkspaceParts.FileProcessors;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.Texts;
using Assets.Telriren.UnityTools.UnityExtensions;
using Assets.Telriren.UnityUtils.Architecture;
using Assets.Telriren.UnityUtils.Utils;
using Assets.Externals.Telriren.UnityUtils.Dialogs;
using Assets.Externals.Telriren.UnityUtils.Symbols;
using Externals.Mokus.UnityUtils.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI
{
    public class FileManager
    {
        public event Action FileLoadedEvent;
        public readonly Workspace Workspace;
        
        private string _currentFile = null;
        private const string PreviewExtension = "png";

        /// <summary>
        /// Command number that was saved to file
        /// </summary>
        private int _savedFileStep;
        /// <summary>
        /// Cached copy of HasChangesInCurrentFile, so the title is redrawn only when the state
        /// flips.
        /// </summary>
        private bool _isFileEdited;
        private const string SymbolPreviews = "SymbolPreviews";
        private readonly FileProcessorBase _fileProcessor;

        public FileManager(Workspace workspace)
        {
            Workspace = workspace;
            // The processor type is fixed at construction from PlatformSettings.IsMultiWindow, and
            // LoadFile and NewFile requests are delegated to it.
            _fileProcessor = PlatformSettings.IsMultiWindow ? (FileProcessorBase) new FileProcessorMultiWindow(this) : new FileProcessorSingleWindow(this);
            Debug.Log("Creating file processor " + _fileProcessor.GetType().Name);
            Workspace.CommandsChangeEvent += OnCommandsChange;
            RefreshWindowTitle();
        }

        /// <summary>
        /// Returns <c>true</c> if some changes were made after the last save
        /// </summary>
        public bool HasChangesInCurrentFile => _savedFileStep != Workspace.CommandStep;

        private bool IsFileEdited
        {
            get => _isFileEdited;
            set
            {
                if (_isFileEdited != value)
                {
                    _isFileEdited = value;
                    RefreshWindowTitle();
                }
            }
        }

        public string CurrentFile
        {
            get => _currentFile;
            set
            {
                if (_currentFile != value)
                {
                    _currentFile = value;
                    RefreshWindowTitle();
                }
            }
        }

        /// <summary>
        /// For example, saved at step 5, one more command gives step 6 and marks the file edited; a
        /// step back at 5 clears the mark again.
        /// </summary>
        private void OnCommandsChange(Command command)
        {
            IsFileEdited = HasChangesInCurrentFile;
        }

        public void RefreshWindowTitle()
        {
            // Path.GetFileName returns null for a null path, so a document that was never saved is
            // titled Untitled.
            string name = Path.GetFileName(_currentFile) ?? Messages.FileManager.Untitled;
            Workspace.SetDocumentTitle(name, _isFileEdited);
        }

        public async Task Save()
        {
            if (_currentFile == null)
            {
                // for the first save, open additional window
                await SaveAs();
            }
            else
            {
                // Resetting the saved step right after writing makes HasChangesInCurrentFile false
                // until the next command.
                SaveToFileAndResetCommands(_currentFile);
                AddRecentFile(_currentFile);
                IsFileEdited = false;
            }
        }

        public void SetCurrentFile(string name)
        {
            CurrentFile = name;
        }

        public async Task SaveAs()
        {
            BrabedexConfig config = BrabedexConfig.Instance;
            // Offers the current file name as the default, or an empty name for a document never
            // saved. A null result means cancel and leaves the file and edited state unchanged.
            string file = await BrabedexFileDialog.SaveFile(_currentFile == null ? string.Empty : Path.GetFileName(_currentFile));
            if (file != null)
            {
                // For example, "demo" has no extension, so the Brabedex extension is added. A name
                // with some other extension gets it appended rather than replaced.
                if (Path.GetExtension(file) != BrabedexFileConstants.BrabedexFileExtension)
                {
                    // if the name doesn't have extension, add it
                    file += BrabedexFileConstants.BrabedexFileExtension;
                }

                SaveToFileAndResetCommands(file);
                CurrentFile = file;
                IsFileEdited = false;
            }

            // it means we did save to file, not just clicked on Save As in the project which had name already
            if (_currentFile != null)
            {
                AddRecentFile(_currentFile);
            }
        }

        public string SaveToTempFile()
        {
            // Unlike Save, the command step is not reset, so a temp save leaves
            // HasChangesInCurrentFile unchanged.
            string file = Workspace.BasicFileManager.CreateTempFilePath();
            SaveWorkspaceData();
            SaveArchiveFile(file);
            return file;
        }

        private void SaveToFileAndResetCommands(string fileName)
        {
            SaveToFile(fileName);
            RefreshCommandStep();
        }

        public void SaveToFile(string fileName)
        {
            // The workspace data file is written before the archive is built.
            SaveWorkspaceData();
            SaveArchiveFile(fileName);
        }

        public void SaveWorkspaceData()
        {
            string jsonText = GetSerializedWorkspaceText();
            File.WriteAllText(Workspace.BasicFileManager.DataFilePath, jsonText);
        }

        public string GetSerializedWorkspaceText()
        {
            // Ending the current edit first commits an in-progress change, so it is part of the
            // serialized data.
            Workspace.Current.EndEdit();
            string jsonText = BrabedexJsonUtil.SerializeToText(new WorkspaceData(Workspace));
            return jsonText;
        }

        private void SaveArchiveFile(string fileName)
        {
            // delete the file if it would not be updated correctly
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            var fastZip = new FastZip();
            // Zips everything under the resources folder recursively; the null filter selects all
            // files.
            fastZip.CreateZip(fileName, Workspace.MediaManager.ResourcesPath, true, null);

            if (DebugConstants.IsDebugFileContents)
            {
                DirectoryInfo debugDir = new DirectoryInfo(fileName + ".debug");
                DirectoryInfo sourceDir = new DirectoryInfo(Workspace.MediaManager.ResourcesPath);
                if (debugDir.Exists)
                {
                    debugDir.Delete(true);
                    debugDir.Create();
                }

                FileUtils.CopyDirectoryRecursively(sourceDir, debugDir, true);
            }

            Debug.Log("Saved zip file: " + fileName);
        }

        private void RefreshCommandStep()
        {
            // Recorded after every save and load; HasChangesInCurrentFile compares the workspace
            // step against it.
            _savedFileStep = Workspace.CommandStep;
        }

        public async Task Open()
        {
            try
            {
                string file = await BrabedexFileDialog.OpenFile();
                if (file != null)
                {
                    // will throw exception if failed
                    await OpenFile(file);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                // Exceptions from the dialog or from loading are logged and then rethrown to the
                // caller.
                throw;
            }
        }

        public static string ExamplesFolder => new DirectoryInfo(Path.Combine(Application.streamingAssetsPath, BrabedexFileConstants.ExamplesFolder)).FullName;

        public async Task OpenExample(string example)
        {
            // For example, an example named "Intro" becomes "Intro" with the Brabedex extension,
            // inside the streaming assets examples folder.
            string fileOnly = Path.ChangeExtension(example, BrabedexFileConstants.BrabedexFileExtension);
            var file = Path.Combine(ExamplesFolder, fileOnly);
            await DoOpenFile(file);
            // An example opened in this window is a new document; one opened in another window leaves this one's file.
            if (CurrentFile == file)
                CurrentFile = null;
        }

        public async Task OpenFile(string file)
        {
            // The file joins the recent list before loading, even if loading then fails.
            AddRecentFile(file);
            await DoOpenFile(file);
        }

        private async Task DoOpenFile(string file)
        {
            string fileName = Path.GetFileName(file);
            Workspace.Dialogs.Loading.Show(Messages.FileManager.LoadingX.FormatThis(fileName), false);
            // One frame passes after the loading dialog is shown, so it can be drawn before the
            // load runs.
            await NextFrameCaller.Instance.NextFrame();

            await _fileProcessor.LoadFile(file);
            Workspace.Dialogs.Loading.Hide();
        }

        public async Task LoadFile(string file)
        {
            try
            {
                // Set before loading so the title shows the new file. On failure ClearFile resets
                // it to null and a fresh project, and the error dialog names the file.
                // FileLoadedEvent fires after both success and failure.
                CurrentFile = file;
                
                await Workspace.BasicFileManager.ClearAndLoadFile(file);
                RefreshCommandStep();
            }
            catch (Exception)
            {
                ClearFile(null);
                var name = Path.GetFileName(file);
                Workspace.Dialogs.ErrorDialog.Show(Messages.FileManager.Errors.FileXCannotBeOpened.FormatThis(name));
            }

            FileLoadedEvent.Dispatch();
        }

        public async Task LoadFileContent(string content)
        {
            // Loads JSON text directly rather than an archive and leaves CurrentFile untouched.
            // The command step is reset, so the loaded content counts as saved.
            var workspaceData = BrabedexJsonUtil.DeserializeText<WorkspaceData>(content, true);
            await Workspace.BasicFileManager.LoadData(workspaceData);
            RefreshCommandStep();
        }

        public void SetFileEdited()
        {
        }

        public void New(Vector2? size = null)
        {
            // An empty workspace is reset in place and fitted to the screen; otherwise the
            // processor decides how the new file is made.
            if (Workspace.IsEmptyFile)
            {
                ClearFile(size);
                Workspace.ScrollableContainer.FitToScreenDefaultZoom();
            }
            else
            {
                _fileProcessor.NewFile(size);
            }
        }

        public async Task<bool> SaveChanges()
        {
            // Returns true when the caller may go on: either Save was chosen and nothing is left
            // unsaved, or the changes were discarded. Cancel returns false. Save also returns
            // false when the Save As dialog is dismissed for an untitled file, since the command
            // step then still differs.
            SaveChangesResult result = await Workspace.Dialogs.SaveChanges.Show();
            if (result == SaveChangesResult.Save)
            {
                await Save();
                return !HasChangesInCurrentFile;
            }

            return result != SaveChangesResult.Cancel;
        }

        private void AddRecentFile(string file)
        {
            BrabedexData.Instance.AddRecentFile(file);
        }

        public void ClearFile(Vector2? size)
        {
            CurrentFile = null;
            IsFileEdited = false;
            Workspace.NewProject(size);
            RefreshCommandStep();
        }

        public async Task<bool> OnApplicationQuit()
        {
            // Quitting is canceled up front. The result tells the caller whether it may quit, and
            // it is true at once when there are no unsaved changes.
            Workspace.CancelQuit();
            bool result = true;
            if (HasChangesInCurrentFile) 
            {
                result = await SaveChanges();
            }

            return result;
        }

        public ICancelableTask SaveVideoFile(string tempPath, string format, string fileName, int bitrate)
        {
            return VideoFileUtil.SaveVideoFile(tempPath, format, fileName, bitrate);
        }

        public void HasSymbolPreview(Symbol symbol)
        {
        }

        public void DeleteSymbolPreview(Symbol symbol)
        {
            // Removes every preview of the symbol, since all its artboard previews share one
            // folder named after it.
            string folder = Path.Combine(Workspace.MediaManager.ResourcesPath, SymbolPreviews, symbol.Name);    
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, recursive: true);
            }
        }

        public Texture2D GetSymbolPreview(Artboard artboard)
        {
            string file = GetPreviewFile(artboard);
            if (File.Exists(file))
            {
                // Returns null when no preview has been saved for the artboard.
                return BrabedexTextureUtil.LoadTexture(file, false);
            }

            return null;
        }

        public void SaveSymbolPreview(Artboard artboard, Texture2D texture)
        {
            string saveFilePath = GetPreviewFile(artboard);
            byte[] bytes = texture.EncodeToPNG();

            // Creates the symbol folder on first save; CreateDirectory does nothing when the
            // folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(saveFilePath));
            File.WriteAllBytes(saveFilePath, bytes);
        }

        private string GetPreviewFile(Artboard artboard)
        {
            // The path is Resources/SymbolPreviews/<symbol name>/<artboard name>.png.
            // ChangeExtension replaces anything after the last dot in the artboard name, e.g.
            // "Frame.1" gives "Frame.png".
            return Path.ChangeExtension(Path.Combine(Workspace.MediaManager.ResourcesPath, SymbolPreviews, artboard.ParentSymbol.Name, artboard.ItemName), PreviewExtension);
        }
    }
}
