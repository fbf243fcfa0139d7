using System.Linq;
using Assets.Brabedex.Scripts.Properties;
using Assets.Brabedex.Scripts.UI;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.Splash;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
        protected Workspace Workspace { get; set; }

        protected EditorHost()
        {
            BeforeStart();
            Scenes.Install();
            StartWithNewDocument();
        }

        // MainStartup loads, and New on the splash loads Main with a new document.
        protected void StartWithNewDocument()
        {
            SceneManager.LoadSceneAsync(Scenes.MainStartup, LoadSceneMode.Single);
            EngineLoop.Step(Frame);
            Run(Object.FindObjectOfType<SplashFilesView>().NewFileButton.SimulateAreaClick());
            Assert.True(EngineLoop.StepUntil(() => (Workspace = Object.FindObjectOfType<Workspace>())?.Current != null, Frame, 100));
        }

        // What a test puts in place before the editor starts (a last run's settings, a served outside service).
        protected virtual void BeforeStart()
        {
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

        // A click on one of the top panel's buttons, by its name.
        protected void ClickTopPanel(string button)
        {
            Run(Workspace.TopPanel.Get<Button>(b => b.name == button).SimulateAreaClick());
        }

        // A rectangle made at once on the selected artboard, as the top panel's button does with Alt held; it
        // is selected.
        protected Rectangle AddRectangle()
        {
            using (new TestsKeyPress(KeyCode.LeftAlt))
            {
                ClickTopPanel("RectangleButton");
            }
            return (Rectangle)Workspace.Selection.SelectedItems.Single().Item;
        }

        protected static PropertiesView Properties => Object.FindObjectOfType<PropertiesView>();

        // A property's field of the properties panel.
        protected static InputField Field(string property) => Properties.GetComponentsInChildren<FloatEditorView>().Single(v => v.name == property).GetComponentInChildren<InputField>();

        // A value typed into a property's field of the properties panel, then Return.
        protected static void Type(string property, string value)
        {
            Click(At(Field(property)));
            Field(property).text = value;
            Press(KeyCode.Return);
        }

        // Keys held down for a frame, then let go.
        protected static void Press(params KeyCode[] keys)
        {
            using (new TestsKeyPress(keys))
            {
                Step();
            }
            Step();
        }
    }
}
