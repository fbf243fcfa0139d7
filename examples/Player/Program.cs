using System;
using System.Diagnostics;
using System.Threading;
using System.Linq;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.Database.Common;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.FigmaImport.Data;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.MirrorWeb.Publish;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brabedex.Player
{
    /// <summary>
    /// The example host: does the engine's part for one of the programs on the engine stand-in and no
    /// more. It builds the objects of each scene as the program loads it, gives Resources the assets that the
    /// code loads, passes its command line on, steps the frames and prints what the program shows.
    ///   mono Player.exe [-s "W|H"] [-f "file"] [file.brabedex] [sign-in link]   the editor
    ///   mono Player.exe mirror                                                  the Mirror app
    ///   mono Player.exe web "http://host/page?id=..."                           the web player
    ///   mono Player.exe keys                                                    the key pair generation
    ///   mono Player.exe test SuiteName                                          one of the editor's in-engine suites
    /// PLAYER_FRAMES sets how many frames run, at 30 a second (default 600), unless the program quits before.
    /// The outside services are looked for on this machine: DynamoDB (dynalite) on port 4567, S3 (s3rver) on
    /// 4568, where the web player finds the published prototypes too, and Figma's web API on 4569; Cognito
    /// hands out guest credentials.
    /// </summary>
    internal static class Program
    {
        private const float FrameTime = 1f / 30f;

        private static int Main(string[] args)
        {
            string firstScene;
            Func<string> shows;
            switch (args.FirstOrDefault())
            {
                case "mirror":
                    firstScene = Scenes.Scenes.MirrorFiles;
                    shows = MirrorScenes.Shows;
                    break;
                case "web":
                    Application.absoluteURL = args.ElementAtOrDefault(1) ?? string.Empty;
                    firstScene = Scenes.Scenes.WebPlayer;
                    shows = WebPlayerScene.Shows;
                    break;
                case "keys":
                    firstScene = Scenes.Scenes.GenerateKeys;
                    shows = GenerateKeysScene.Shows;
                    break;
                case "test":
                    TestScene.Suite = args.ElementAtOrDefault(1);
                    firstScene = Scenes.Scenes.Test;
                    shows = TestScene.Shows;
                    break;
                default:
                    firstScene = Scenes.Scenes.MainStartup;
                    shows = EditorScenes.Shows;
                    break;
            }
            DatabaseConstants.DynamoServiceUrl = "http://127.0.0.1:4567";
            CognitoAWSCredentials.GuestCredentials = new ImmutableCredentials("guest", "guest", null);
            PublishOnlineDialog.StorageServiceURL = "http://127.0.0.1:4568";
            PublishOnlineDialog.TargetURLFormat = "http://localhost/player/?id={0}&width={1}&height={2}";
            WebPlayerRoot.PrototypeUrlFormat = "http://127.0.0.1:4568/prototype-bucket/prototypes/{0}.brabedex";
            FigmaDataProviderBase.BaseUrl = "http://127.0.0.1:4569/v1/";
            FigmaConstants.TokenBaseUrl = "http://127.0.0.1:4569/api/oauth/token";
            var frames = int.TryParse(Environment.GetEnvironmentVariable("PLAYER_FRAMES"), out var count) ? count : 600;
            var quit = false;
            Application.quitting += () => quit = true;
            Scenes.Scenes.Install();
            EngineLoop.Initialize();
            SceneManager.LoadSceneAsync(firstScene, LoadSceneMode.Single);
            string shown = null;
            var clock = Stopwatch.StartNew();
            for (var frame = 0; frame < frames && !quit && !TestScene.Ended; frame++)
            {
                // A frame takes its real time, as in the player, so downloads and unzipping have it too.
                var rest = (frame + 1) * FrameTime - clock.Elapsed.TotalSeconds;
                if (rest > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(rest));
                }
                EngineLoop.Step(FrameTime);
                var now = shows();
                if (now != shown)
                {
                    Console.WriteLine($"[frame {frame}] {now}");
                    shown = now;
                }
            }
            Console.WriteLine(quit ? "The program quit." : TestScene.Ended ? "The suite ended." : $"Stopped after {frames} frames.");
            return 0;
        }
    }
}
