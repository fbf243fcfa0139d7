/*
 * Tests MirrorFiles, the known-files list kept in .files.data in the data folder, as a plain
 * object without loading a scene. The constructor deletes that file, so each test starts with
 * nothing saved. Each test adds files made in their own random cache folders, saves, and reads
 * them back through a new MirrorFiles.
 */
using System;
using System.IO;
using System.Linq;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    [Collection("Engine")]
    public class MirrorFilesTests : EngineHost
    {
        private readonly string _dataFile = Path.Combine(Application.persistentDataPath, ".files.data");

        public MirrorFilesTests()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.Delete(_dataFile);
        }

        private static string NewFile(string name)
        {
            // A random subfolder keeps the given file name while no two calls share a path.
            var path = Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName(), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "prototype");
            return path;
        }

        [Fact]
        public void SavedFilesAreReloadedWhileTheyExist()
        {
            var kept = NewFile("kept.brabedex");
            var deleted = NewFile("deleted.brabedex");
            var files = new MirrorFiles();
            files.Add(kept).LastUsed = new DateTime(2026, 3, 4, 5, 6, 7);
            files.Add(deleted);
            files.Save();
            // Deleted after saving, so only the reload has to drop it.
            File.Delete(deleted);

            var reloaded = new MirrorFiles().Files;

            var file = Assert.Single(reloaded);
            Assert.Equal(kept, file.FilePath);
            // LastUsed survives saving and loading to the second.
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), file.LastUsed);
        }

        [Fact]
        public void KnownFileIsAddedOnce()
        {
            var path = NewFile("once.brabedex");
            var files = new MirrorFiles();
            var found = 0;
            files.FileFoundEvent += file => found++;

            var first = files.Add(path);

            // Adding the same path again returns the same entry, and FileFoundEvent fires only for
            // the first add.
            Assert.Same(first, files.Add(path));
            Assert.Equal(1, found);
        }

        [Fact]
        public void RemovedFileIsNotSavedAndUnchangedListIsNotWritten()
        {
            var path = NewFile("removed.brabedex");
            var files = new MirrorFiles();
            // Saving a list that never changed writes no data file.
            files.Save();
            Assert.False(File.Exists(_dataFile));

            files.Remove(files.Add(path));
            files.Save();

            // Add then Remove still counts as a change, so the file is written, but it holds no
            // entries.
            Assert.True(File.Exists(_dataFile));
            Assert.Empty(new MirrorFiles().Files);
        }
    }
}
