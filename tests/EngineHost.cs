using System;
using System.IO;
using System.Threading.Tasks;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Assets.Telriren.UnityUtils.UnityConstants;
using Brabedex.Scripts.Database.Common;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.MirrorWeb.Publish;
using Externals.Mokus.UnityUtils.Testing.Util;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests
{
    /// <summary>
    /// The engine's part for the tests: the program's folders and the user's local data lie under a new
    /// temporary folder, and the outside services are looked for on this machine, where a test that needs one
    /// starts it; Cognito hands out guest credentials. The program's own mouse simulation presses at screen
    /// points through Run, which steps the frames.
    /// </summary>
    public abstract class EngineHost
    {
        protected const float Frame = 1f / 30f;

        static EngineHost()
        {
            Application.RootFolder = Path.Combine(Path.GetTempPath(), "BrabedexTests-" + Guid.NewGuid().ToString("N"));
            // The user's local data folder, where the Adobe XD plugin writes its export.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Application.RootFolder, "LocalData"));
            // The user's desktop, where the Mirror app searches for files.
            Directory.CreateDirectory(Path.Combine(Application.RootFolder, "Config"));
            File.WriteAllText(Path.Combine(Application.RootFolder, "Config", "user-dirs.dirs"), $"XDG_DESKTOP_DIR=\"{Desktop}\"\n");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Application.RootFolder, "Config"));
            DatabaseConstants.DynamoServiceUrl = "http://127.0.0.1:4567";
            CognitoAWSCredentials.GuestCredentials = new ImmutableCredentials("guest", "guest", null);
            PublishOnlineDialog.StorageServiceURL = "http://127.0.0.1:4568";
            PublishOnlineDialog.TargetURLFormat = "http://localhost/player/?id={0}&width={1}&height={2}";
        }

        // The web player reads the published prototypes where publishing puts them (its own test serves
        // others).
        protected EngineHost()
        {
            WebPlayerRoot.PrototypeUrlFormat = "http://127.0.0.1:4568/prototype-bucket/prototypes/{0}.brabedex";
        }

        protected static string Desktop => Path.Combine(Application.RootFolder, "Desktop");

        // Steps the frames until the program's task ends, and rethrows what it failed with.
        protected static void Run(Task task, int maxFrames = 300)
        {
            Assert.True(EngineLoop.StepUntil(() => task.IsCompleted, Frame, maxFrames), "The task did not end.");
            task.GetAwaiter().GetResult();
        }

        protected static Vector2 At(Component component) => component.gameObject.GetClickPosition();

        protected static void Click(Vector2 point, MouseButton? button = null, int clicks = 1)
        {
            MoveOver(point);
            var target = MouseSimulation.ObjectAt(point);
            Run(new TestClicker { Button = button ?? MouseButton.Left, ClickCount = clicks, Offset = point - target.GetClickPosition() }.SimulateClick(target));
        }

        // The pointer comes over the point, and the program sees what lies under it.
        protected static void MoveOver(Vector2 point)
        {
            MouseSimulation.MoveOver(MouseSimulation.ObjectAt(point), point);
            Step(2);
        }

        protected static void Drag(Vector2 from, Vector2 offset)
        {
            MoveOver(from);
            Run(from.SimulateDragTo(from + offset));
        }

        protected static void Step(int frames = 1)
        {
            for (var i = 0; i < frames; i++)
            {
                EngineLoop.Step(Frame);
            }
        }
    }
}
