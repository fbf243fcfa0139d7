/*
 * Each test sets up its own state on disk with MirrorTesting, and only then loads a scene. That
 * state is a document saved in the app's data folder, a known-files list saved, or the list's data
 * file deleted. Progress is checked by polling StepUntil, because opening a file and searching the
 * disk finish over many frames. Objects are reached by clicks and drags at their screen positions,
 * found with At.
 */
using System.IO;
using System.Linq;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Player.Scenes;
using Assets.Telriren.UnityUtils.UI.Containers;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.PreviewApp;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using Brabedex.Scripts.PreviewApp.Platforms.IOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    /// <summary>
    /// The Mirror app through its scenes, by presses and drags at the places of its objects: the files list
    /// plays a tapped file, a tap on the file's item follows its click interaction, and the exit gesture goes
    /// back to the list; pulling the list down, or "No files found", searches again; a row swiped left
    /// uncovers its delete button.
    /// </summary>
    [Collection("Engine")]
    public class MirrorAppTests : EngineHost
    {
        /// <summary>
        /// True only when the panel plays these names in this order, the artboard's first; nothing
        /// shown yields an empty array and so fails for any names given.
        /// </summary>
        private static bool IsPlaying(params string[] items) => MirrorTesting.Played().SequenceEqual(items);

        // The row of a file that the app knows from before.
        private static MirrorFileComponent KnownFileRow(string name, out string path)
        {
            // The document goes into the data folder, is added to a new known list and saved, so
            // the scene's load lists it among the known files.
            path = MirrorTesting.SaveDocument(Path.Combine(Application.persistentDataPath, name + ".brabedex"));
            var known = new MirrorFiles();
            known.Add(path);
            known.Save();
            // A copy for the lambda below, since an out parameter can't be captured.
            var file = path;
            MirrorTesting.LoadFilesList();
            // Single fails the test if the row is missing or repeated; rows without data are
            // skipped by the null-conditional.
            return Object.FindObjectsOfType<MirrorFileComponent>().Single(c => c.Data?.FilePath == file);
        }

        [Fact]
        public void FileFromTheListPlaysFollowsATapAndExitsToTheList()
        {
            var file = KnownFileRow("Shop", out _);

            Click(At(file));
            // The first artboard plays with its one item, the Button that SaveDocument placed.
            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard", "Button")));
            // The Button's click action goes to the second artboard, named Artboard1.
            Click(At(Object.FindObjectOfType<MirrorApplicationPanel>().Artboard.Single(i => i.ItemName == "Button")));
            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard1")));
            // Escape held for one frame and then released.
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step(Frame);
            Input.SetKey(KeyCode.Escape, false);

            // Done when the panel is gone and the row from before is active again.
            Assert.True(MirrorTesting.StepUntil(() => Object.FindObjectOfType<MirrorApplicationPanel>() == null && file.isActiveAndEnabled));
        }

        [Fact]
        public void FileOpenedInTheAppFromAnotherIsMovedToItsFolderAndPlays()
        {
            // Saved into an Inbox subfolder of the data folder, as a file handed over by another
            // app.
            var inbox = MirrorTesting.SaveDocument(Path.Combine(Application.persistentDataPath, "Inbox", "Mail.brabedex"));
            SceneManager.LoadSceneAsync(Scenes.MirrorFiles, LoadSceneMode.Single);
            EngineLoop.Step(Frame);

            // The iOS open-with callback gets a file URL with /private before the path; the
            // asserts below expect the file moved out of Inbox to the data folder under its own
            // name.
            Object.FindObjectOfType<ExternalFileLoaderIOS>().OnOpenWithUrl("file:///private" + inbox);

            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard", "Button")));
            Assert.False(File.Exists(inbox));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Mail.brabedex")));
        }

        [Fact]
        public void PullingTheEmptyAreaOfTheListDownSearchesAgain()
        {
            var files = MirrorTesting.LoadFilesList();
            var list = (RectTransform)files.GetComponentInChildren<ScrollRectEx>().transform;

            // Starts at the list's centre x, 300 units above its bottom edge (yMin), over the
            // empty area, and pulls 200 down.
            Drag(list.GetScreenPosition(new Vector2(list.rect.center.x, list.rect.yMin + 300)), new Vector2(0, -200));

            // The Loading row coming back into the data source shows a new search started.
            Assert.True(MirrorTesting.StepUntil(() => files.ListView.DataSource.Contains(MirrorFile.Loading), 30));
        }

        [Fact]
        public void NoFilesFoundPressedListsTheFilesAddedSince()
        {
            // No known files, so the list loads empty and shows No files found.
            File.Delete(Path.Combine(Application.persistentDataPath, ".files.data"));
            // Written in the cache folder first and moved to the desktop only after the list
            // loaded, so only a new search can find it.
            var document = MirrorTesting.SaveDocument(Path.Combine(Application.temporaryCachePath, "Added.brabedex"));
            var files = MirrorTesting.LoadFilesList();
            var noFilesFound = files.transform.Find("Content/NoFilesFound");
            Assert.True(noFilesFound.gameObject.activeSelf);
            var added = Path.Combine(Desktop, "Added.brabedex");
            Directory.CreateDirectory(Desktop);
            File.Move(document, added);

            try
            {
                Click(At(noFilesFound));

                // Up to 600 frames for the search to reach the desktop.
                Assert.True(MirrorTesting.StepUntil(() => files.ListView.DataSource.Any(f => f.FilePath == added), 600));
            }
            finally
            {
                // Deleted even when the assert fails, so the desktop file is not left behind.
                File.Delete(added);
            }
        }

        [Fact]
        public void RowSwipedLeftUncoversTheDeleteButtonThatDeletesTheFile()
        {
            var file = KnownFileRow("Old", out var path);
            var delete = file.transform.Find("DeleteButton").GetComponent<Button>();

            Drag(At(file), new Vector2(-200, 0));
            // Polled because the button only becomes interactable once the swipe has uncovered it.
            Assert.True(MirrorTesting.StepUntil(() => delete.interactable, 30));
            Click(At(delete));

            Assert.False(File.Exists(path));
            Assert.DoesNotContain(Object.FindObjectOfType<MirrorFilesView>().ListView.DataSource, f => f.FilePath == path);
        }
    }
}
