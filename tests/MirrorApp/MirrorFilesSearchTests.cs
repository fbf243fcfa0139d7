/*
 * Each test gets its own instance, built by the constructor, and then changes the list's order or
 * filter and reads the result through Shown. That instance has a random folder, three files with
 * set write times, and a saved known list. Sorting is done by pressing the popup's buttons, and
 * filtering by the toggle and input field under MirrorFilesSearch. Rows are also added straight
 * into the search to see where new and Loading rows land under the current sort.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.MirrorApp.FilesList.Sorting;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    /// <summary>
    /// The Mirror app's file list as its scene loads it, with three files that the app knows from before:
    /// b changed in 2020 and used in January, a changed in 2022 and never used, c changed in 2021 and used in
    /// February; the list is shown once the app's search of the disk ends.
    /// </summary>
    [Collection("Engine")]
    public class MirrorFilesSearchTests : EngineHost
    {
        private readonly MirrorFilesView _view;
        private readonly MirrorFilesSearch _search;
        /// <summary>
        /// A random subfolder per instance, so the same file names can be written by each test.
        /// </summary>
        private readonly string _folder = Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName());

        public MirrorFilesSearchTests()
        {
            Directory.CreateDirectory(_folder);
            Directory.CreateDirectory(Application.persistentDataPath);
            // The saved list is removed, so only the three files added below are known.
            File.Delete(Path.Combine(Application.persistentDataPath, ".files.data"));
            var known = new MirrorFiles();
            // Add returns the file's entry, whose LastUsed is set before Save.
            known.Add(NewFile("b", 2020)).LastUsed = new DateTime(2026, 1, 1);
            known.Add(NewFile("a", 2022));
            known.Add(NewFile("c", 2021)).LastUsed = new DateTime(2026, 2, 1);
            known.Save();
            _view = MirrorTesting.LoadFilesList();
            _search = _view.GetComponentInChildren<MirrorFilesSearch>();
        }

        private string NewFile(string name, int changedYear)
        {
            var path = Path.Combine(_folder, name + ".brabedex");
            File.WriteAllText(path, name);
            // Write time set to 1 January of the given year; the last-added sort orders by it.
            File.SetLastWriteTime(path, new DateTime(changedYear, 1, 1));
            return path;
        }

        private string[] Shown()
        {
            // The Loading placeholder is shown as "..." so its place in the order can be asserted.
            return _view.ListView.DataSource.Select(f => f == MirrorFile.Loading ? "..." : f.FileNameWithoutExtension).ToArray();
        }

        // The sorting button pressed, then one of its popup's buttons.
        private void SortBy(string button)
        {
            var sorting = _view.GetComponentInChildren<MirrorSorting>();
            foreach (var name in new[] { "SortingButton", button })
            {
                // SimulateAreaClick gives a task-like result whose IsCompleted is polled before
                // the next press.
                var press = sorting.GetComponentsInChildren<Button>().Single(b => b.name == name).SimulateAreaClick();
                Assert.True(MirrorTesting.StepUntil(() => press.IsCompleted));
            }
            // The popup must close after a choice; the true argument lets an inactive popup be
            // found.
            Assert.False(sorting.GetComponentInChildren<SortingPopup>(true).IsVisible);
        }

        [Fact]
        public void ListIsSortedByTheButtonsOfTheSortingPopupWithTheLoadingRowLast()
        {
            // Default order is by name.
            Assert.Equal(new[] { "a", "b", "c" }, Shown());
            SortBy("LastAddedButton");
            // Last added orders newest write time first: a 2022, c 2021, b 2020.
            Assert.Equal(new[] { "a", "c", "b" }, Shown());
            SortBy("LastUsedButton");
            // Last used orders newest first: c in February, b in January, then a, never used.
            Assert.Equal(new[] { "c", "b", "a" }, Shown());
            _search.Add(MirrorFile.Loading);
            _search.Add(new MirrorFile(NewFile("d", 2019)) { LastUsed = new DateTime(2026, 3, 1) });
            // d, used in March, goes first under the last-used sort, while the Loading row stays
            // at the end.
            Assert.Equal(new[] { "d", "c", "b", "a", "..." }, Shown());
            SortBy("ByNameButton");
            Assert.Equal(new[] { "a", "b", "c", "d", "..." }, Shown());
        }

        [Fact]
        public void SearchShowsMatchingNamesUntilItIsTurnedOff()
        {
            var toggle = _search.GetComponentInChildren<Toggle>();
            var input = _search.GetComponentInChildren<InputField>(true);

            Click(At(toggle));
            Assert.True(input.gameObject.activeSelf);
            // Typing "B" leaves only b, so matching ignores case.
            input.text = "B";

            Assert.Equal(new[] { "b" }, Shown());
            Click(At(toggle));
            Assert.False(input.gameObject.activeSelf);
            // Turning search off hides the field and brings back the whole list.
            Assert.Equal(new[] { "a", "b", "c" }, Shown());
        }
    }
}
