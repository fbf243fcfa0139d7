using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Brabedex.Player.Scenes
{
    /// <summary>
    /// The scenes of the programs and the test scene of the editor's suites, by name, built when the
    /// program (or a test) loads them; the assets they load through Resources are registered once, before the
    /// first scene.
    /// </summary>
    public static class Scenes
    {
        public const string MainStartup = "MainStartup";
        public const string Main = "Main";
        public const string MirrorFiles = "MirrorFiles";
        public const string Mirror = "Mirror";
        public const string WebPlayer = "WebPlayer";
        public const string GenerateKeys = "GenerateKeys";
        public const string Test = "Test";

        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
        {
            { MainStartup, EditorScenes.BuildMainStartup },
            { Main, EditorScenes.BuildMain },
            { MirrorFiles, MirrorScenes.BuildMirrorFiles },
            { Mirror, MirrorScenes.BuildMirror },
            { WebPlayer, WebPlayerScene.Build },
            { GenerateKeys, GenerateKeysScene.Build },
            { Test, TestScene.Build },
        };

        private static bool _installed;

        public static void Install()
        {
            if (_installed)
            {
                return;
            }
            _installed = true;
            EditorScenes.RegisterAssets();
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (Builders.TryGetValue(scene.name, out var build))
                {
                    build();
                }
            };
        }
    }
}
