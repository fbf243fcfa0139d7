using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Player.Scenes;
using Assets.Telriren.UnityUtils.UI.Containers;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.PreviewApp;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using Brabedex.Scripts.PreviewApp.Platforms.IOS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    /// <summary>
    /// The Mirror app through its scenes: the files list plays a file, the file's click interaction changes
    /// the artboard, and the exit gesture goes back to the list; pulling the list down searches again.
    /// </summary>
    [Collection("Engine")]
    public class MirrorAppTests : EngineHost
    {
        private const float Frame = 1f / 30;

        private static bool IsPlaying(params string[] items) => MirrorTesting.Played().SequenceEqual(items);

        [Fact]
        public void FileFromTheListPlaysFollowsAClickAndExitsToTheList()
        {
            var path = MirrorTesting.SaveDocument(Path.Combine(Application.persistentDataPath, "Shop.brabedex"));
            var known = new MirrorFiles();
            known.Add(path);
            known.Save();
            SceneManager.LoadSceneAsync(Scenes.MirrorFiles, LoadSceneMode.Single);
            MirrorTesting.StepUntil(() => Object.FindObjectsOfType<MirrorFileComponent>().Any(c => c.Data?.FilePath == path));
            var file = Object.FindObjectsOfType<MirrorFileComponent>().Single(c => c.Data?.FilePath == path);

            file.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard", "Button")));
            var button = Object.FindObjectOfType<MirrorApplicationPanel>().Artboard.Single(i => i.ItemName == "Button");
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard1")));
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step(Frame);
            Input.SetKey(KeyCode.Escape, false);

            Assert.True(MirrorTesting.StepUntil(() => Object.FindObjectOfType<MirrorApplicationPanel>() == null && file.isActiveAndEnabled));
        }

        [Fact]
        public void FileOpenedInTheAppFromAnotherIsMovedToItsFolderAndPlays()
        {
            var inbox = MirrorTesting.SaveDocument(Path.Combine(Application.persistentDataPath, "Inbox", "Mail.brabedex"));
            SceneManager.LoadSceneAsync(Scenes.MirrorFiles, LoadSceneMode.Single);
            EngineLoop.Step(Frame);

            Object.FindObjectOfType<ExternalFileLoaderIOS>().OnOpenWithUrl("file:///private" + inbox);

            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard", "Button")));
            Assert.False(File.Exists(inbox));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Mail.brabedex")));
        }

        [Fact]
        public void PullingTheListDownPastItsTopSearchesAgain()
        {
            Scenes.Install();
            SceneManager.LoadSceneAsync(Scenes.MirrorFiles, LoadSceneMode.Single);
            EngineLoop.Step(Frame);
            var files = Object.FindObjectOfType<MirrorFilesView>();
            bool Searching() => files.ListView.DataSource.Contains(MirrorFile.Loading);
            MirrorTesting.StepUntil(Searching);
            Assert.True(MirrorTesting.StepUntil(() => !Searching(), 600));
            var list = files.GetComponentInChildren<ScrollRectEx>().gameObject;
            var pointer = new PointerEventData(EventSystem.current) { position = new Vector2(500, 500) };

            ExecuteEvents.Execute(list, pointer, ExecuteEvents.beginDragHandler);
            pointer.position = new Vector2(500, 300);
            ExecuteEvents.Execute(list, pointer, ExecuteEvents.dragHandler);
            EngineLoop.Step(Frame);
            ExecuteEvents.Execute(list, pointer, ExecuteEvents.endDragHandler);

            Assert.True(MirrorTesting.StepUntil(Searching, 30));
        }
    }
}
