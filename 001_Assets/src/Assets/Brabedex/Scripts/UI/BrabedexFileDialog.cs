/*
 * Wraps the callback-based FileBrowser panels in awaitable tasks. Each public method disables the
 * background FPS switcher, opens a panel, and passes a TaskCompletionSource to a shared result
 * handler. The handler completes the task with the chosen path, or null on cancel, stores the
 * picked folder as the next starting directory in BrabedexData, and turns the switcher back on.
 * Initialize has to run before OpenMultipleFiles, SaveFile or OpenFolder, because they use the
 * switcher without a null check.
 */
using Externals.Mokus.UnityUtils.Extensions;
using Externals.Telriren.UnityUtils.Performance;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using PygmyMonkey.FileBrowser;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Brabedex.Scripts.UI
{
    public static class BrabedexFileDialog
    {
        private static BackgroundFPSSwitcher _fpsSwitcher;
        /// <summary>
        /// When this is set, the next OpenMultipleFiles call returns the array without opening a
        /// panel and resets it to null, so it answers one call only.
        /// </summary>
        public static string[] MultipleFilesTestResult;

        public static void Initialize(BackgroundFPSSwitcher fpsSwitcher)
        {
            _fpsSwitcher = fpsSwitcher;
        }

        public static async Task<string> OpenFile()
        {
            return await OpenFile(BrabedexFileConstants.BrabedexFilesExtensions);
        }

        /// <summary>
        /// Returns the chosen path, or null when the panel is canceled. The switcher is disabled
        /// only while the panel is open and is turned back on in OnFileDialogResult.
        /// </summary>
        public static async Task<string> OpenFile(string[] extensions)
        {
            if (_fpsSwitcher != null)
            {
                _fpsSwitcher.IsEnabled = false;
            }

            var completion = new TaskCompletionSource<string>();
            FileBrowser.OpenFilePanel(Messages.OpenFile, _startingDirectory, extensions, Messages.OpenFileButtonName, (canceled, fileName) => { OnFileDialogResult(completion, canceled, fileName); });
            return await completion.Task;
        }

        public static async Task<string[]> OpenMultipleFiles(string[] extensions)
        {
            if (MultipleFilesTestResult != null)
            {
                var result = MultipleFilesTestResult;
                MultipleFilesTestResult = null;
                return result;
            }
            
            _fpsSwitcher.IsEnabled = false;
            var completion = new TaskCompletionSource<string[]>();
            FileBrowser.OpenMultipleFilesPanel(Messages.OpenFile, _startingDirectory, extensions, Messages.OpenFileButtonName, (canceled, files) => { OnMultipleFileDialogResult(completion, canceled, files); });
            return await completion.Task;
        }

        public static void SaveFileTesting(string defaultName)
        {
            // Passes a null completion, so OnFileDialogResult only records the folder and
            // re-enables the switcher, and there is nothing to await.
            FileBrowser.SaveFilePanel(Messages.SaveFile, string.Empty, _startingDirectory, defaultName, BrabedexFileConstants.BrabedexFilesExtensions, Messages.OpenFileButtonName, (canceled, fileName) => { OnFileDialogResult(null, canceled, fileName); });
        }

        public static async Task<string> SaveFile(string defaultName)
        {
            return await SaveFile(defaultName, BrabedexFileConstants.BrabedexFilesExtensions);
        }

        public static async Task<string> SaveFile(string defaultName, string[] extensions)
        {
            return await DoSaveFile(defaultName, extensions).LogExceptions();
        }

        private static async Task<string> DoSaveFile(string defaultName, string[] extensions)
        {
            _fpsSwitcher.IsEnabled = false;
            var completion = new TaskCompletionSource<string>();
            FileBrowser.SaveFilePanel(Messages.SaveFile, string.Empty, _startingDirectory, defaultName, extensions, Messages.SaveFileButtonName, (canceled, fileName) => { OnFileDialogResult(completion, canceled, fileName); });
            return await completion.Task;
        }

        private static void OnFileDialogResult(TaskCompletionSource<string> completion, bool canceled, string fileName)
        {
            if (!canceled)
            {
                // The folder of the chosen path becomes the start folder for every later panel and
                // is saved in BrabedexData. For OpenFolder the path is the folder itself, so its
                // parent is stored, e.g. C:\a\b gives C:\a.
                _startingDirectory = Path.GetDirectoryName(fileName);
                BrabedexData.Instance.DefaultFolder = _startingDirectory;
                BrabedexData.Instance.Save();
            }

            // A canceled panel completes with null. The completion is null only when called from
            // SaveFileTesting.
            completion?.SetResult(canceled ? null : fileName);
            EnableFpsSwitcher();
        }

        private static void EnableFpsSwitcher()
        {
            if (_fpsSwitcher != null)
            {
                _fpsSwitcher.IsEnabled = true;
                // Re-enabling also clears IsPaused, whatever state it was left in while the panel
                // was open.
                _fpsSwitcher.IsPaused = false;
            }
        }

        private static void OnMultipleFileDialogResult(TaskCompletionSource<string[]> completion, bool canceled, string[] files)
        {
            if (!canceled)
            {
                // Only the first file's folder is stored, e.g. picks of C:\a\x.png and C:\b\y.png
                // leave C:\a as the start folder.
                _startingDirectory = Path.GetDirectoryName(files.First());
                BrabedexData.Instance.DefaultFolder = _startingDirectory;
                BrabedexData.Instance.Save();
            }

            completion.SetResult(canceled ? null : files);
            EnableFpsSwitcher();
        }

        /// <summary>
        /// This static initializer reads the saved default folder when the class is first
        /// initialized, so BrabedexData.Instance must be available by then.
        /// </summary>
        private static string _startingDirectory = BrabedexData.Instance.DefaultFolder;

        public static async Task<string> OpenFolder(string message)
        {
            _fpsSwitcher.IsEnabled = false;
            var completion = new TaskCompletionSource<string>();
            FileBrowser.OpenFolderPanel(message, _startingDirectory, Messages.OpenFileButtonName, (canceled, fileName) => { OnFileDialogResult(completion, canceled, fileName); });
            return await completion.Task;
        }
    }
}
