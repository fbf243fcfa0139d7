using System.Threading.Tasks;
using Assets.Brabedex.Scripts.UI;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.Splash;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Brabedex.Tests
{
    /// <summary>
    /// The editor as a user starts it: the MainStartup scene loads, and New on the splash loads Main with a
    /// new document. The program's own mouse and key simulations run through Run, which steps the frames.
    /// </summary>
    [Collection("Engine")]
    public abstract class EditorHost : EngineHost
    {
        protected const float Frame = 1f / 30f;

        protected Workspace Workspace { get; set; }

        protected EditorHost()
        {
            BeforeStart();
            Scenes.Install();
            SceneManager.LoadSceneAsync(Scenes.MainStartup, LoadSceneMode.Single);
            EngineLoop.Step(Frame);
            Run(Object.FindObjectOfType<SplashFilesView>().NewFileButton.SimulateAreaClick());
            Assert.True(EngineLoop.StepUntil(() => (Workspace = Object.FindObjectOfType<Workspace>())?.Current != null, Frame, 100));
        }

        // What a test puts in place before the editor starts (a last run's settings, a served outside service).
        protected virtual void BeforeStart()
        {
        }

        // Steps the frames until the program's task ends, and rethrows what it failed with.
        protected static void Run(Task task, int maxFrames = 300)
        {
            Assert.True(EngineLoop.StepUntil(() => task.IsCompleted, Frame, maxFrames), "The task did not end.");
            task.GetAwaiter().GetResult();
        }

        // Steps the frames, a frame's time apart, until the condition holds or ten seconds pass: for the
        // program's waits on timers and outside services.
        protected static bool StepUntil(System.Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < 10)
            {
                System.Threading.Thread.Sleep(5);
                EngineLoop.Step(Frame);
            }
            return condition();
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
