using Assets.Externals.Telriren.UnityUtils.Utils;
using Brabedex.Scripts.Payment;
using Brabedex.Scripts.Splash;
using Brabedex.Scripts.WorkspaceParts;
using UnityEngine;
using Xunit;

namespace Brabedex.Tests.WorkspaceParts
{
    [Collection("Engine")]
    public class StartupTests : EngineHost
    {
        [Fact]
        public void StartShowsTheSplashAndHidesThePaymentView()
        {
            EngineLoop.Initialize();
            var root = new GameObject("Canvas", typeof(RectTransform));
            root.SetActive(false);
            var canvas = root.AddComponent<Canvas>();
            root.AddComponent<Startup>();
            var splash = new GameObject("Splash", typeof(RectTransform));
            splash.transform.SetParent(root.transform);
            splash.AddComponent<SplashView>();
            var payment = new GameObject("PaymentView", typeof(RectTransform));
            payment.transform.SetParent(root.transform);
            payment.AddComponent<PaymentView>();

            root.SetActive(true);
            EngineLoop.Step(0.02f);

            Assert.Same(canvas, CanvasUtil.Canvas);
            Assert.True(splash.GetComponent<SplashView>().IsVisible);
            Assert.False(payment.GetComponent<PaymentView>().IsVisible);
        }
    }
}
