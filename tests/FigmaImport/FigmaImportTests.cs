/*
 * Drives the editor's Import from Figma dialog against a local HTTP server that answers on the
 * paths of the Figma API, the token endpoint and the image renders. The constructor points both
 * base URLs at a free loopback port. Serve starts the listener there with fixed answers by path
 * and records each request's Authorization header or form body, which the tests read afterwards.
 * One test signs in again through the browser callback and imports a frame into an artboard. The
 * other imports with nothing listening and reads the error shown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Assets.Brabedex.Scripts.Texts;
using Assets.Brabedex.Scripts.WorkspaceItems;
using Assets.Externals.Telriren.UnityUtils.Testing.Extensions;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.FigmaImport.Data;
using Brabedex.Scripts.UI.FileMenu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brabedex.Tests.FigmaImport
{
    public class FigmaImportTests : EditorHost, IDisposable
    {
        /// <summary>
        /// The file key in this link, file-1, is the key that the answered paths /v1/files/file-1
        /// and /v1/images/file-1 use.
        /// </summary>
        private const string FileUrl = "https://www.figma.com/file/file-1/Prototype";

        /// <summary>
        /// One frame, Home, holds a rectangle Card and a vector Icon. The images answer renders
        /// only node 1:3, so only Icon gets a media file.
        /// </summary>
        private const string File = @"{ ""name"": ""Prototype"", ""document"": { ""id"": ""0:0"", ""type"": ""DOCUMENT"", ""children"": [
  { ""id"": ""0:1"", ""type"": ""CANVAS"", ""children"": [
    { ""id"": ""1:1"", ""name"": ""Home"", ""type"": ""FRAME"", ""absoluteBoundingBox"": { ""x"": 0, ""y"": 0, ""width"": 375, ""height"": 667 }, ""children"": [
      { ""id"": ""1:2"", ""name"": ""Card"", ""type"": ""RECTANGLE"", ""absoluteBoundingBox"": { ""x"": 10, ""y"": 20, ""width"": 200, ""height"": 120 } },
      { ""id"": ""1:3"", ""name"": ""Icon"", ""type"": ""VECTOR"", ""absoluteBoundingBox"": { ""x"": 10, ""y"": 200, ""width"": 40, ""height"": 30 } } ] } ] } ] } }";

        // The user signed in in an earlier session, before the editor starts (field initializers run before the base constructor).
        private readonly bool _signedIn = SignIn();

        private readonly HttpListener _server = new HttpListener();
        /// <summary>
        /// Keyed by path, so a repeated request keeps only its latest value. It is concurrent
        /// because the serving task writes it while the test thread reads it.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _requests = new ConcurrentDictionary<string, string>();
        private readonly string _url;

        public FigmaImportTests()
        {
            // Port 0 lets the system pick a free loopback port. The probe is stopped at once so
            // the HttpListener in Serve can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _url = $"http://127.0.0.1:{((IPEndPoint) probe.LocalEndpoint).Port}/";
            probe.Stop();
            FigmaDataProviderBase.BaseUrl = _url + "v1/";
            FigmaConstants.TokenBaseUrl = _url + "oauth/token";
        }

        /// <summary>
        /// Stores a token in the shared sign-in state; the returned value only gives the field
        /// initializer something to assign. The sign-in flow in the test replaces this token with
        /// token-1.
        /// </summary>
        private static bool SignIn()
        {
            FigmaAuthenticationState.SetInstance(new FigmaAuthenticationState { AccessToken = "token-0" });
            return true;
        }

        // Answers each path from the answers, and keeps each request's authorization or form.
        private void Serve(Dictionary<string, byte[]> answers)
        {
            _server.Prefixes.Add(_url);
            _server.Start();
            Task.Run(async () =>
            {
                while (_server.IsListening)
                {
                    var context = await _server.GetContextAsync();
                    var path = context.Request.Url.AbsolutePath;
                    // A request with no Authorization header, such as the token exchange, is
                    // stored as its form body, and that body is what the code=code-1 check reads.
                    _requests[path] = context.Request.Headers["Authorization"] ?? new StreamReader(context.Request.InputStream).ReadToEnd();
                    context.Response.StatusCode = answers.TryGetValue(path, out var body) ? 200 : 404;
                    // For an unknown path body is null, so zero bytes are written and the 404
                    // response is empty.
                    context.Response.OutputStream.Write(body ?? new byte[0], 0, body?.Length ?? 0);
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// xUnit creates and disposes an instance for each test; the listener runs only if that
        /// test called Serve.
        /// </summary>
        public void Dispose()
        {
            if (_server.IsListening) _server.Stop();
        }

        private ImportFromFigmaDialog Dialog => Workspace.Dialogs.ImportFromFigma;

        private void ShowDialog()
        {
            Run(Workspace.TopPanel.Get<Toggle>(t => t.name == "FileToggle").SimulateAreaClick());
            Run(Workspace.TopPanel.Get<BrabedexContextMenuItem>(m => m.Data?.Name == Messages.FileMenu.ImportFromFigma).SimulateAreaClick());
        }

        private void Import()
        {
            ShowDialog();
            Dialog.ImportView.FileUrlInputField.text = FileUrl;
            Click(At(Dialog.ImportView.ImportButton));
        }

        [Fact]
        public void SignedInUserImportsTheFileIntoArtboards()
        {
            var image = new MemoryStream();
            new System.Drawing.Bitmap(40, 30).Save(image, System.Drawing.Imaging.ImageFormat.Png);
            Serve(new Dictionary<string, byte[]>
            {
                ["/oauth/token"] = Encoding.UTF8.GetBytes(@"{ ""access_token"": ""token-1"" }"),
                ["/v1/files/file-1"] = Encoding.UTF8.GetBytes(File),
                ["/v1/images/file-1"] = Encoding.UTF8.GetBytes(@"{ ""images"": { ""1:3"": """ + _url + @"render/1-3.png"" } }"),
                ["/render/1-3.png"] = image.ToArray()
            });

            ShowDialog();
            // Signing out drops the token from the earlier session, so the dialog offers
            // authentication instead of the import view.
            Click(At(Dialog.ImportView.Get<Button>(b => b.name == "SignOutButton")));
            Click(At(Dialog.Get<Button>(b => b.name == "AuthenticateButton")));
            // The state parameter of the link the program opened in the browser is sent back in
            // the callback below.
            var state = HttpUtility.ParseQueryString(new Uri(Application.LastOpenedURL).Query)["state"];
            // The browser sends the user back through the callback link, which a second start of the program saves.
            DeepLinkHandler.TryHandleDeepLink(new[] { "Brabedex.exe", $"{FigmaConstants.ExternalAuthenticationCallbackUrl}?state={state}&code=code-1" });
            Assert.True(StepUntil(() => Dialog.ImportView.gameObject.activeSelf));
            Import();
            Assert.True(StepUntil(() => !Dialog.IsVisible));

            Assert.Contains("code=code-1", _requests["/oauth/token"]);
            Assert.Equal("Bearer token-1", _requests["/v1/files/file-1"]);
            var artboard = Workspace.Current.GetArtboard(0);
            Assert.Equal("Home", artboard.ItemName);
            // Card is not in the images answer, so it stays a plain rectangle. Icon takes the
            // rendered PNG and its 40x30 size.
            Assert.Null(((Rectangle) artboard.GetByName("Card")).MediaFile);
            var icon = (Rectangle) artboard.GetByName("Icon");
            Assert.NotNull(icon.MediaFile);
            Assert.Equal(new Vector2(40, 30), icon.SizeAbs);
        }

        [Fact]
        public void FailedImportShowsWhatFailed()
        {
            // Nothing listens at the address: the request fails before any answer.
            Import();
            var error = Dialog.ImportView.Get<Text>(t => t.name == "ErrorText");
            Assert.True(StepUntil(() => error.gameObject.activeSelf));

            // With no server on the port the request fails with no status. The dialog then shows
            // the unknown-error message with its placeholder filled in.
            Assert.StartsWith("Unknown error code:", error.text);
            Assert.DoesNotContain("{0}", error.text);
            // The link can be corrected for another try.
            Assert.True(Dialog.ImportView.FileUrlInputField.interactable);
        }
    }
}
