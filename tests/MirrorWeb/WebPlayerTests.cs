/*
 * Tests the web player scene against a local HTTP server of the prototypes. The constructor starts
 * it on a free loopback port serving a per-instance folder, and points
 * WebPlayerRoot.PrototypeUrlFormat at it. Tests put a document, or bad bytes, in that folder as
 * id.brabedex and open the player with a page link carrying the id. They then poll the played
 * names or the error text, and Dispose closes the listener.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brabedex.Player.Scenes;
using Brabedex.Scripts.MirrorWeb;
using Brabedex.Scripts.PreviewApp;
using Brabedex.Tests.MirrorApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Brabedex.Tests.MirrorWeb
{
    [Collection("Engine")]
    public class WebPlayerTests : EngineHost, IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _folder = Path.Combine(Application.temporaryCachePath, Path.GetRandomFileName());

        // The prototypes' host: a loopback server of the files in the folder; the player is pointed at it.
        public WebPlayerTests()
        {
            // Port 0 makes the system pick a free port, which is read and released so the HTTP
            // listener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            // Serves requests by the last part of their path only, from the folder; a missing file
            // gets an empty body.
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    var context = await _listener.GetContextAsync();
                    var file = Path.Combine(_folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                    var bytes = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            // {0} is the prototype id; the doubled braces keep it literal in the interpolated
            // string.
            WebPlayerRoot.PrototypeUrlFormat = $"http://127.0.0.1:{port}/{{0}}.brabedex";
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private static Text Play(string id) => MirrorTesting.PlayOnWeb("http://localhost/player/index.html?id=" + id);

        [Fact]
        public void ParameterIsReadDecodedFromThePageQuery()
        {
            // The id is in the query, encoded as my%20proto, and again after #; only the query
            // counts, and it is decoded.
            Application.absoluteURL = "http://localhost/player/index.html?x=1&id=my%20proto#id=other";

            Assert.Equal("my proto", WebPlayerUtil.getParameterByName("id"));
            Assert.Null(WebPlayerUtil.getParameterByName("name"));

            Application.absoluteURL = "http://localhost/player/index.html#id=other";

            // With the id only after #, no parameter is found.
            Assert.Null(WebPlayerUtil.getParameterByName("id"));
        }

        [Fact]
        public void PrototypeOfThePageIdPlaysAndFollowsATap()
        {
            MirrorTesting.SaveDocument(Path.Combine(_folder, "shop.brabedex"));

            Play("shop");

            Assert.True(MirrorTesting.StepUntil(() => MirrorTesting.Played().SequenceEqual(new[] { "Artboard", "Button" })));
            Click(At(Object.FindObjectOfType<MirrorApplicationPanel>().Artboard.Single(i => i.ItemName == "Button")));
            Assert.True(MirrorTesting.StepUntil(() => MirrorTesting.Played().SequenceEqual(new[] { "Artboard1" })));
        }

        [Fact]
        public void IdWithAPathIsRefusedWithAnError()
        {
            // An id holding path parts is refused with this text.
            var error = Play("../private/file");

            Assert.True(MirrorTesting.StepUntil(() => error.gameObject.activeSelf));
            Assert.Equal("Incorrect prototype ID", error.text);
        }

        [Fact]
        public void BrokenPrototypeFileIsReported()
        {
            // Plain text rather than a packed document, so opening it fails.
            File.WriteAllText(Path.Combine(_folder, "broken.brabedex"), "not a prototype");

            var error = Play("broken");

            Assert.True(MirrorTesting.StepUntil(() => error.gameObject.activeSelf));
            Assert.Equal("Error opening prototype", error.text);
        }
    }
}
