/*
 * Checks that a Figma file request answered with an error status raises an HttpException carrying
 * that status. Serve binds a listener on a free loopback port and points the Figma API base at it.
 * It answers a single request with the given status and body, then returns the request's result
 * with its Authorization header.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Brabedex.Scripts.FigmaImport;
using Brabedex.Scripts.FigmaImport.Data;
using Xunit;

namespace Brabedex.Tests.Import
{
    [Collection("Figma sign-in")]
    public class FigmaFileTests : EngineHost
    {
        private static async Task<(T result, string authorization)> Serve<T>(int status, string body, System.Func<Task<T>> request)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            try
            {
                FigmaDataProviderBase.BaseUrl = $"http://127.0.0.1:{port}/";
                // The request starts before the listener accepts, so GetContextAsync receives it.
                // Awaiting pending afterwards rethrows its failure to the caller.
                var pending = request();
                var context = await listener.GetContextAsync();
                var authorization = context.Request.Headers["Authorization"];
                Assert.Equal("/files/file-1", context.Request.Url.AbsolutePath);
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return (await pending, authorization);
            }
            finally
            {
                // Stopped even when the request or an assertion throws, which frees the port.
                listener.Stop();
            }
        }

        [Fact]
        public async Task ServerErrorIsRaisedWithItsStatus()
        {
            FigmaAuthenticationState.SetInstance(new FigmaAuthenticationState { AccessToken = "token-1" });

            var error = await Assert.ThrowsAsync<HttpException>(() => Serve(404, "{}", () => new FigmaFileDataProvider("file-1").GetData()));

            Assert.Equal(404, error.GetHttpCode());
        }
    }
}
