/*
 * Tests the startup scene in the engine. Each test installs the scenes, loads the startup scene
 * and steps the engine once. The tests then check which views are visible, or simulate a click on
 * the New button and wait until the editor shows an untitled document.
 */
using Assets.Externals.Telriren.UnityUtils.Testing;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.Payment;
using Brabedex.Scripts.Splash;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Brabedex.Tests.WorkspaceParts
{
    /// <summary>
    /// Classes in the same xUnit collection do not run in parallel, so these tests do not overlap
    /// with other tests in the Engine collection.
    /// </summary>
    [Collection("Engine")]
    public class StartupTests : EngineHost
    {
        [Fact]
        public void StartShowsTheSplashAndHidesThePaymentView()
        {
            Scenes.Install();
            SceneManager.LoadSceneAsync(Scenes.MainStartup, LoadSceneMode.Single);
            EngineLoop.Step(0.02f);

            Assert.True(Object.FindObjectOfType<SplashView>().IsVisible);
            // Passing true also finds inactive objects, so the lookup still succeeds when the
            // payment view's object is inactive.
            Assert.False(Object.FindObjectOfType<PaymentView>(true).IsVisible);
        }

        [Fact]
        public void APressOnNewOpensABlankDocument()
        {
            Scenes.Install();
            SceneManager.LoadSceneAsync(Scenes.MainStartup, LoadSceneMode.Single);
            EngineLoop.Step(0.02f);
            var point = Object.FindObjectOfType<SplashFilesView>().NewFileButton.gameObject.GetClickPosition();
            MouseSimulation.ObjectAt(point).SimulateAreaClick();

            // StepUntil returns a result instead of looping with no limit, and asserting it fails
            // the test when the document never appears.
            Assert.True(EngineLoop.StepUntil(() => EditorScenes.Shows().StartsWith("Document"), 0.02f, 100));
            Assert.Equal("Document: *Artboard 200x300; name: Untitled.brabedex", EditorScenes.Shows());
        }
    }
}
