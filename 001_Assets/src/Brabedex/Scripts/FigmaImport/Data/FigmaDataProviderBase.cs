/*
 * Requests to the Figma web API with the signed-in user's token. BaseUrl is a setting, so a test
 * can point the requests at a server on this machine. An answer other than success is thrown as an
 * HttpException with its status code; a cancelled request gives the default value.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using RestSharp;

namespace Brabedex.Scripts.FigmaImport.Data
{
    public abstract class FigmaDataProviderBase
    {
        public static string BaseUrl = "https://api.figma.com/v1/";

        private const string AuthorizationHeader = "Authorization";
        private const string BearerFormat = "Bearer {0}";

        protected static async Task<T> Get<T>(RestRequest request, CancellationToken cancellation)
        {
            var client = new RestClient(BaseUrl);
            request.AddHeader(AuthorizationHeader, string.Format(BearerFormat, FigmaAuthenticationState.Instance.AccessToken));
            var response = await Execute(client, request, cancellation);
            if (cancellation.IsCancellationRequested)
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        protected static async Task<byte[]> Download(string url, CancellationToken cancellation)
        {
            var response = await Execute(new RestClient(url), new RestRequest(Method.GET), cancellation);
            return cancellation.IsCancellationRequested ? null : response.RawBytes;
        }

        private static async Task<IRestResponse> Execute(RestClient client, RestRequest request, CancellationToken cancellation)
        {
            var response = await client.ExecuteTaskAsync(request, cancellation);
            if (cancellation.IsCancellationRequested)
            {
                return response;
            }

            if (response.StatusCode == 0 && response.ErrorException != null)
            {
                throw response.ErrorException;
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new HttpException((int) response.StatusCode, response.Content);
            }

            return response;
        }
    }
}
