using System;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Brabedex.Scripts.Serialization;
using Assets.Brabedex.Scripts.Serialization.Json;
using Assets.Brabedex.Scripts.UI.ActionsParts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Brabedex.Scripts.Serialization.Symbols;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.PreviewApp;
using Brabedex.Scripts.PreviewApp.FileSystem;
using Brabedex.Scripts.PreviewApp.FilesList;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorApp
{
    public static class MirrorTesting
    {
        // Steps frames until the condition holds, giving the work on other threads (unzipping, downloads)
        // real time to finish.
        public static bool StepUntil(Func<bool> condition, int maxFrames = 300)
        {
            for (var frame = 0; frame < maxFrames && !condition(); frame++)
            {
                EngineLoop.Step(1f / 30);
                Thread.Sleep(10);
            }
            return condition();
        }

        // The Mirror app's files list loaded, once its search of the disk has ended.
        public static MirrorFilesView LoadFilesList()
        {
            Scenes.Install();
            SceneManager.LoadSceneAsync(Scenes.MirrorFiles, LoadSceneMode.Single);
            EngineLoop.Step(1f / 30);
            var files = UnityEngine.Object.FindObjectOfType<MirrorFilesView>();
            StepUntil(() => files.ListView.DataSource.Contains(MirrorFile.Loading));
            Assert.True(StepUntil(() => !files.ListView.DataSource.Contains(MirrorFile.Loading), 600));
            return files;
        }

        // The web player started on a page's link, as the player's page is opened; its error text.
        public static Text PlayOnWeb(string link)
        {
            Scenes.Install();
            Application.absoluteURL = link;
            SceneManager.LoadSceneAsync(Scenes.WebPlayer, LoadSceneMode.Single);
            EngineLoop.Step(1f / 30);
            return UnityEngine.Object.FindObjectOfType<WebPlayerRoot>().GetComponentInChildren<Text>(true);
        }

        // The artboard that the Mirror's panel plays and its items' names, after the artboard's own.
        public static string[] Played()
        {
            var panel = UnityEngine.Object.FindObjectOfType<MirrorApplicationPanel>();
            return panel != null && panel.Artboard.IsVisible ? panel.Artboard.Select(i => i.ItemName).ToArray() : new string[0];
        }

        // A .brabedex file written by the project's serialization and packed as the editor packs it: two
        // artboards, and in the middle of the first (200x300) a rectangle named "Button" whose click goes to
        // the second.
        public static string SaveDocument(string path)
        {
            Scenes.Install();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var workspace = new GameObject("Workspace").AddComponent<MirrorWorkspace>();
            var root = new SymbolData();
            root.Initialize(workspace);
            var symbol = root.GetSymbol();
            var home = symbol.CreateAndAddArtboard();
            var next = symbol.CreateAndAddArtboard();
            var button = Rectangle.Instantiate(workspace);
            home.AddChild(button);
            button.ItemName = "Button";
            button.LocalPosition = new Vector2(50, -100);
            new ToArtboardItemAction(new ActionId(ActionType.Click), button, next).Add();
            BrabedexJsonUtil.Serialize(new WorkspaceData { Root = symbol.Serialize() }, workspace.BasicFileManager.DataFilePath);
            new FastZip().CreateZip(path, workspace.MediaManager.ResourcesPath, true, null);
            symbol.Destroy();
            UnityEngine.Object.DestroyImmediate(workspace.gameObject);
            return path;
        }
    }
}
