using Brabedex.Player.Scenes;
using Brabedex.Scripts.Payment;
using Brabedex.Scripts.Splash;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Brabedex.Tests.WorkspaceParts
{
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
            Assert.False(Object.FindObjectOfType<PaymentView>(true).IsVisible);
        }
    }
}
