/*
 * Exercises the file menu's document entries through FileMenuHost: new from a template, save,
 * open, recent files, examples from the menu and from the splash scene, the exit prompt, and
 * saving after a failed open. Each test compares Document, the artboard sizes joined by commas,
 * and DocumentName, where a trailing asterisk marks unsaved changes. Opening a file or an example
 * finishes over several frames, so those steps poll with StepUntil for up to 100 frames.
 */
using System.IO;
using System.Linq;
using Assets.Brabedex.Scripts.Constants;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.UI.Controls.Menu;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.Splash;
using Brabedex.Scripts.UI.FileMenu;
using PygmyMonkey.FileBrowser;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.Files
{
    public class FileMenuTests : FileMenuHost
    {
        /// <summary>
        /// This is the first template whose label starts with "iPhone (". The null check skips
        /// empty entries, and the first test asserts that its size is 375x667.
        /// </summary>
        private static readonly DocumentTemplate IPhone = DocumentTemplate.Templates.First(t => t?.Label.StartsWith("iPhone (") == true);

        [Fact]
        public void NewFromTemplateHasTheDevicesSize()
        {
            Run(ClickFileMenu("New from Template", IPhone.Label));

            Assert.Equal("375x667", Document);
        }

        [Fact]
        public void SavedDocumentOpensAndIsListedInRecentFiles()
        {
            Run(ClickFileMenu("New from Template", IPhone.Label));
            // The name is given without an extension and is saved as Phone.brabedex, the path the
            // rest of the test opens again.
            FileBrowser.SaveFileAnswer = Path.Combine(Folder, "Phone");
            Run(ClickFileMenu("Save as..."));
            var file = Path.Combine(Folder, "Phone.brabedex");
            Assert.Equal("Phone.brabedex", DocumentName);
            Run(ClickFileMenu("New"));
            // New gives the default document, one artboard of 200x300.
            Assert.Equal("200x300", Document);

            FileBrowser.OpenFileAnswer = file;
            Run(ClickFileMenu("Open"));
            Assert.True(EngineLoop.StepUntil(() => Document == "375x667", Frame, 100));
            Assert.Equal("Phone.brabedex", DocumentName);

            ClickTopPanel("ArtboardButton");
            Assert.Equal("Phone.brabedex*", DocumentName);
            // A document that has a file saves back to that file. A null answer would cancel a
            // name prompt, as the exit test shows, so the larger file shows that no prompt was
            // needed.
            FileBrowser.SaveFileAnswer = null;
            var saved = new FileInfo(file).Length;
            Run(ClickFileMenu("Save"));
            Assert.Equal("Phone.brabedex", DocumentName);
            Assert.True(new FileInfo(file).Length > saved);

            Run(ClickFileMenu("Open Recent"));
            Assert.Contains("Phone.brabedex", Workspace.TopPanel.GetComponentsInChildren<ContextMenuItem>().Select(i => i.Data.Name));
        }

        [Fact]
        public void ExampleOfTheSplashOpensAsANewDocument()
        {
            SceneManager.LoadSceneAsync(Scenes.MainStartup, LoadSceneMode.Single);
            Step();
            var example = Object.FindObjectOfType<SplashFilesView>().GetComponentsInChildren<Button>().First(b => b.name == "BasicExampleButton");
            Run(example.SimulateAreaClick());
            // Loading the splash scene with LoadSceneMode.Single replaces the editor scene. The
            // condition therefore looks up the new Workspace and stores it before reading the
            // document.
            Assert.True(EngineLoop.StepUntil(() => (Workspace = Object.FindObjectOfType<Workspace>())?.Current != null && Document == "375x667, 375x667", Frame, 100));
            Assert.Equal(Messages.FileManager.Untitled, DocumentName);
        }

        [Fact]
        public void ExamplesOfTheFileMenuOpenAndOneOpensBesideAChangedDocumentWhichKeepsItsFile()
        {
            // Each example opens in place of the new, empty document, and the editor starts again.
            foreach (var (example, document) in new[] { ("Basic", "375x667, 375x667"), ("Scroll", "375x667"), ("Page", "375x667, 375x667"), ("SymbolEvents", "375x667, 375x667"), ("Parallax", "375x667") })
            {
                // Each pair names an example and the artboard sizes it opens with.
                Run(ClickFileMenu("Examples", example + ".brabedex"));
                Assert.True(EngineLoop.StepUntil(() => Document == document, Frame, 100), example);
                Assert.False(Workspace.Dialogs.ErrorDialog.IsVisible, example);
                StartWithNewDocument();
            }

            ClickTopPanel("ArtboardButton");
            FileBrowser.SaveFileAnswer = Path.Combine(Folder, "Mine.brabedex");
            Run(ClickFileMenu("Save as..."));

            // The example opens in a window of its own, which stops at once here.
            System.Environment.SetEnvironmentVariable("PLAYER_FRAMES", "1");
            Run(ClickFileMenu("Examples", "Basic.brabedex"));
            Step(3);
            // Cleared again so that no later test starts a window that stops after one frame.
            System.Environment.SetEnvironmentVariable("PLAYER_FRAMES", null);

            Assert.Equal("Mine.brabedex", DocumentName);
        }

        [Fact]
        public void CancelledNameOfTheQuitGuardsSaveKeepsTheProgramOpenAndTheChanges()
        {
            var quit = false;
            System.Action onQuit = () => quit = true;
            // Quitting is observed through this event, which is unhooked in finally so it cannot
            // reach later tests.
            Application.quitting += onQuit;
            try
            {
                ClickTopPanel("ArtboardButton");
                Run(ClickFileMenu("Exit"));
                Assert.True(Workspace.Dialogs.SaveChanges.IsVisible);

                // A null name answers the save dialog as cancelled, so the exit does not go on.
                FileBrowser.SaveFileAnswer = null;
                Click(At(Workspace.Dialogs.SaveChanges.YesButton));
                Step(3);

                Assert.False(quit);
                Assert.Equal(Messages.FileManager.Untitled + "*", DocumentName);
            }
            finally
            {
                Application.quitting -= onQuit;
            }
        }

        [Fact]
        public void SaveAfterAnUnreadableFileAsksForAName()
        {
            var unreadable = Path.Combine(Folder, "Notes.brabedex");
            File.WriteAllText(unreadable, "not a document");
            FileBrowser.OpenFileAnswer = unreadable;
            Run(ClickFileMenu("Open"));
            // The unreadable file shows an error, and the default 200x300 document stays open with
            // no file.
            Assert.True(EngineLoop.StepUntil(() => Workspace.Dialogs.ErrorDialog.IsVisible, Frame, 100));
            Assert.Equal("200x300", Document);

            FileBrowser.SaveFileAnswer = Path.Combine(Folder, "Blank.brabedex");
            Run(ClickFileMenu("Save"));

            // Save asked for a new name instead of writing over the file that failed to open.
            Assert.Equal("not a document", File.ReadAllText(unreadable));
            Assert.True(File.Exists(FileBrowser.SaveFileAnswer));
        }
    }
}
