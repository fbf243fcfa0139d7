/*
 * Holds the sign-in state, the authorization code and the access token as a saved config object,
 * and trades the code for a token. A new instance gets a random GUID as State. The code arrives
 * through the deep-link handler, and GetNewToken posts it to the token endpoint and then saves the
 * token.
 */
using System;
using System.Threading.Tasks;
using Assets.Brabedex.Scripts.Constants;
using Externals.Mokus.UnityUtils.Extensions;
using Brabedex.Scripts.FigmaImport.Data;
using RestSharp;
using UnityEngine;

namespace Brabedex.Scripts.FigmaImport
{
    public class FigmaAuthenticationState: ConfigFile<FigmaAuthenticationState>
    {
        public string State;
        public string Code;
        public string AccessToken;

        private const string JSONContentType = "application/json";

        public FigmaAuthenticationState()
        {
            State = Guid.NewGuid().ToString();
        }

        public bool IsAuthenticated => AccessToken != null;

        public static void NewState()
        {
            SetInstance(new FigmaAuthenticationState());
            // Replaces the instance with a fresh state and deletes the saved file, so a later
            // FileExists check passes only once a new callback is saved.
            Delete();
        }

        public async Task GetNewToken()
        {
            AccessToken = await GetToken();
            Debug.Log("figma token received");
            Save();
        }

        private async Task<string> GetToken()
        {
            var client = new RestClient(FigmaConstants.TokenBaseUrl);
            var request = new RestRequest(Method.POST);
            request
                .AddParameter("client_id", FigmaConstants.FigmaClientId)
                .AddParameter("client_secret", FigmaConstants.FigmaSecret)
                .AddParameter("redirect_uri", FigmaConstants.ExternalAuthenticationCallbackUrl)
                .AddParameter("code", Instance.Code)
                .AddParameter("grant_type", "authorization_code");

            // Forces the response to be read as JSON whatever content type the server sends.
            request.OnBeforeDeserialization = r => { r.ContentType = JSONContentType; };
            var response = await client.ExecuteTaskAsync<FigmaTokenResponse>(request);

            if (!response.IsSuccessful)
                throw new Exception(response.Content);

            return response.Data.AccessToken;
        }

    }
}
