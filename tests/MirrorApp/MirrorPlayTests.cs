using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.MirrorApp.FilesList;
using Brabedex.Scripts.PreviewApp;
using Brabedex.Scripts.PreviewApp.FileSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    /// <summary>
    /// The Mirror app through its scenes: the files list plays a file, the file's click interaction changes
    /// the artboard, and the exit gesture goes back to the list.
    /// </summary>
    [Collection("Engine")]
    public class MirrorPlayTests : EngineHost
    {
        private const float Frame = 1f / 30;

        private static MirrorApplicationPanel Panel => Object.FindObjectOfType<MirrorApplicationPanel>();

        private static bool IsPlaying(string artboard) => Panel != null && Panel.Artboard.IsVisible && Panel.Artboard.ItemName == artboard;

        [Fact]
        public void FileFromTheListPlaysFollowsAClickAndExitsToTheList()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var path = MirrorTesting.SaveDocument(Path.Combine(Application.persistentDataPath, "Shop.brabedex"));
            var known = new MirrorFiles();
            known.Add(path);
            known.Save();
            SceneManager.LoadSceneAsync(Scenes.MirrorFiles, LoadSceneMode.Single);
            MirrorTesting.StepUntil(() => Object.FindObjectsOfType<MirrorFileComponent>().Any(c => c.Data?.FilePath == path));
            var file = Object.FindObjectsOfType<MirrorFileComponent>().Single(c => c.Data?.FilePath == path);

            file.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard")));
            var button = Panel.Artboard.Single(i => i.ItemName == "Button");
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.True(MirrorTesting.StepUntil(() => IsPlaying("Artboard1")));
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step(Frame);
            Input.SetKey(KeyCode.Escape, false);

            Assert.True(MirrorTesting.StepUntil(() => Panel == null && file.isActiveAndEnabled));
        }
    }
}
