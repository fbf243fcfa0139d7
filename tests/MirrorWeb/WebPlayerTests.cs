using Brabedex.Scripts.MirrorWeb;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.MirrorWeb
{
    [Collection("Engine")]
    public class WebPlayerTests
    {
        [Fact]
        public void ParameterIsReadDecodedFromThePageQuery()
        {
            Application.absoluteURL = "http://localhost/player/index.html?x=1&id=my%20proto#id=other";

            Assert.Equal("my proto", WebPlayerUtil.getParameterByName("id"));
            Assert.Null(WebPlayerUtil.getParameterByName("name"));

            Application.absoluteURL = "http://localhost/player/index.html#id=other";

            Assert.Null(WebPlayerUtil.getParameterByName("id"));
        }

        [Fact]
        public void IdWithAPathIsRefusedWithAnError()
        {
            EngineLoop.Initialize();
            Application.absoluteURL = "http://localhost/player/index.html?id=../private/file";
            var root = new GameObject("WebPlayer");
            root.SetActive(false);
            root.AddComponent<WebPlayerRoot>();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.transform.SetParent(root.transform);
            var error = new GameObject("ErrorText", typeof(RectTransform), typeof(Text));
            error.transform.SetParent(canvas.transform);
            root.SetActive(true);

            EngineLoop.StepUntil(() => error.activeSelf, 0.02f, 10);

            Assert.True(error.activeSelf);
            Assert.Equal("Incorrect prototype ID", error.GetComponent<Text>().text);
        }
    }
}
