/*
 * Stand-in for PygmyMonkey's FileBrowser, the native open/save/folder dialogs (not to be had here).
 * No dialog is shown: each panel answers at once from a setting that the host or a test sets
 * beforehand, the path(s) the user would pick. An answer left null answers as a cancelled dialog.
 */
using System;

namespace PygmyMonkey.FileBrowser
{
    public static class FileBrowser
    {
        public static string OpenFileAnswer;
        public static string[] OpenFilesAnswer;
        public static string SaveFileAnswer;
        public static string OpenFolderAnswer;

        public static void OpenFilePanel(string title, string startingDirectory, string[] extensions,
            string buttonName, Action<bool, string> onDone)
        {
            onDone(OpenFileAnswer == null, OpenFileAnswer);
        }

        public static void OpenMultipleFilesPanel(string title, string startingDirectory, string[] extensions,
            string buttonName, Action<bool, string[]> onDone)
        {
            var canceled = OpenFilesAnswer == null || OpenFilesAnswer.Length == 0;
            onDone(canceled, OpenFilesAnswer);
        }

        public static void SaveFilePanel(string title, string message, string startingDirectory, string defaultName,
            string[] extensions, string buttonName, Action<bool, string> onDone)
        {
            onDone(SaveFileAnswer == null, SaveFileAnswer);
        }

        public static void OpenFolderPanel(string title, string startingDirectory, string buttonName,
            Action<bool, string> onDone)
        {
            onDone(OpenFolderAnswer == null, OpenFolderAnswer);
        }
    }
}
