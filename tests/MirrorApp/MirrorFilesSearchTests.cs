using System;
using System.IO;
using System.Linq;
using Assets.Telriren.UnityUtils.UI;
using Assets.Telriren.UnityUtils.UI.Containers;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.MirrorApp.FilesList.Dialogs;
using Brabedex.Scripts.MirrorApp.FilesList.Sorting;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    /// <summary>
    /// The Mirror app's file list as its scene holds it, before its start searches the disk.
    /// </summary>
    [Collection("Engine")]
    public class MirrorFilesSearchTests : EngineHost
    {
        private readonly MirrorFilesView _view;
        private readonly MirrorFilesSearch _search;
        private readonly string _folder = Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName());

        public MirrorFilesSearchTests()
        {
            var root = new GameObject("Files", typeof(RectTransform));
            root.SetActive(false);
            _view = root.AddComponent<MirrorFilesView>();
            var search = Child("Search", Child("Header", root), typeof(MirrorFilesSearch));
            Child("Checkmark", Child("SearchToggle", search, typeof(Toggle)));
            Child("Input", search, typeof(InputField));
            Child("Loader", Child("List", root, typeof(ScrollRectEx), typeof(MirrorFilesListView)), typeof(ScrollRectLoader));
            Child("NoFilesFound", Child("Content", root), typeof(Button));
            var error = Child("ErrorDialog", Child("ModalCover", root, typeof(MirrorDialogs)), typeof(MirrorErrorDialog));
            Child("Text", error, typeof(Text));
            Child("Text", Child("CancelButton", error, typeof(Button), typeof(ButtonParts)), typeof(Text));
            root.SetActive(true);
            _search = search.GetComponent<MirrorFilesSearch>();
            Directory.CreateDirectory(_folder);
        }

        private static GameObject Child(string name, GameObject parent, params Type[] components)
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform);
            foreach (var component in components)
            {
                child.AddComponent(component);
            }
            return child;
        }

        private MirrorFile File(string name, int changedYear, int? usedMonth = null)
        {
            var path = Path.Combine(_folder, name + ".brabedex");
            System.IO.File.WriteAllText(path, name);
            System.IO.File.SetLastWriteTime(path, new DateTime(changedYear, 1, 1));
            return new MirrorFile(path) { LastUsed = usedMonth.HasValue ? new DateTime(2026, usedMonth.Value, 1) : (DateTime?)null };
        }

        private string[] Shown()
        {
            return _view.ListView.DataSource.Select(f => f == MirrorFile.Loading ? "..." : f.FileNameWithoutExtension).ToArray();
        }

        [Fact]
        public void ListFollowsTheChosenSortingWithTheLoadingRowLast()
        {
            _search.DataSource = new ObservableList<MirrorFile> { File("b", 2020, 1), MirrorFile.Loading, File("a", 2022), File("c", 2021, 2) };

            Assert.Equal(new[] { "a", "b", "c", "..." }, Shown());
            _view.SetSorting(SortingType.LastChanged);
            Assert.Equal(new[] { "a", "c", "b", "..." }, Shown());
            _view.SetSorting(SortingType.LastUsed);
            Assert.Equal(new[] { "c", "b", "a", "..." }, Shown());
            _search.Add(File("d", 2019, 3));
            Assert.Equal(new[] { "d", "c", "b", "a", "..." }, Shown());
        }

        [Fact]
        public void SearchShowsMatchingNamesUntilItIsTurnedOff()
        {
            _search.DataSource = new ObservableList<MirrorFile> { File("Login screen", 2020), File("Checkout", 2021), MirrorFile.Loading };
            var toggle = _search.GetComponentInChildren<Toggle>();
            var input = _search.GetComponentInChildren<InputField>(true);

            toggle.isOn = true;
            input.text = "LOG";

            Assert.True(input.gameObject.activeSelf);
            Assert.Equal(new[] { "Login screen", "..." }, Shown());
            toggle.isOn = false;
            Assert.False(input.gameObject.activeSelf);
            Assert.Equal(new[] { "Checkout", "Login screen", "..." }, Shown());
        }
    }
}
