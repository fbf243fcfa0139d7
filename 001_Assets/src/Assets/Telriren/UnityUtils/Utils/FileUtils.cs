/*
 * File-system helpers: a recursive folder copy, a lazy recursive file search that skips unreadable
 * folders, and creating the folder of a file path.
 */
using System.Collections.Generic;
using System.IO;

namespace Assets.Telriren.UnityUtils.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Copies this folder's files first, then recurses into each subfolder under the same name.
        /// With overwrite false, File.Copy throws when a target file already exists.
        /// </summary>
        public static void CopyDirectoryRecursively(string sourceDirectory, string targetDirectory, bool overwrite)
        {
            // CreateDirectory does nothing if the folder already exists, so copying into an
            // existing target merges into it.
            Directory.CreateDirectory(targetDirectory);
            foreach (var file in Directory.GetFiles(sourceDirectory))
            {
                File.Copy(file, Path.Combine(targetDirectory, Path.GetFileName(file)), overwrite);
            }
            foreach (var directory in Directory.GetDirectories(sourceDirectory))
            {
                CopyDirectoryRecursively(directory, Path.Combine(targetDirectory, Path.GetFileName(directory)), overwrite);
            }
        }

        public static void CopyDirectoryRecursively(DirectoryInfo sourceDirectory, DirectoryInfo targetDirectory, bool overwrite)
        {
            CopyDirectoryRecursively(sourceDirectory.FullName, targetDirectory.FullName, overwrite);
        }

        // The files matching the pattern in the folder and all its subfolders; folders that can't be read are skipped.
        public static IEnumerable<string> EnumerateFilesRecursively(string rootDirectory, string searchPattern)
        {
            // An explicit stack walks the tree depth first without recursion. Subfolders are
            // pushed in listed order, so they are visited in reverse.
            var directories = new Stack<string>();
            directories.Push(rootDirectory);
            while (directories.Count > 0)
            {
                var directory = directories.Pop();
                string[] files;
                string[] subdirectories;
                // Both listings are taken into arrays inside the try, because C# forbids yield
                // return in a try block with a catch. A folder whose listing fails yields none of
                // its files.
                try
                {
                    files = Directory.GetFiles(directory, searchPattern);
                    subdirectories = Directory.GetDirectories(directory);
                }
                catch (IOException)
                {
                    // An I/O error on one folder skips it and its subfolders and goes on with the
                    // rest.
                    continue;
                }
                catch (System.UnauthorizedAccessException)
                {
                    continue;
                }
                foreach (var file in files)
                {
                    yield return file;
                }
                foreach (var subdirectory in subdirectories)
                {
                    directories.Push(subdirectory);
                }
            }
        }

        // Creates the folder that the file path lies in.
        public static void ForceDirectory(string filePath)
        {
            // A bare name such as "file.txt" has an empty directory part, so nothing is created.
            // "a/b/c.txt" creates a/b.
            var directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
