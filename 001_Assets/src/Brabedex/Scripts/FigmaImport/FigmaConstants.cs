/*
 * Holds the fixed values of the sign-in flow: client credentials, callback address, URL scheme
 * names, and the authorization and token endpoints.
 */
using System.Diagnostics.CodeAnalysis;
using Assets.Brabedex.Scripts.Constants;

namespace Brabedex.Scripts.FigmaImport
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class FigmaConstants
    {
        public static readonly string FigmaClientId = "YOUR_FIGMA_CLIENT_ID";
        public static readonly string FigmaSecret = "YOUR_FIGMA_CLIENT_SECRET";
        /// <summary>
        /// The same callback address is sent as the redirect URI, matched by DeepLinkHandler and
        /// sent again in the token request.
        /// </summary>
        public static readonly string ExternalAuthenticationCallbackUrl = "brabedex://fakeFigmaAuthenticationCallback";
        public static readonly string UrlSchemeName = "brabedex";
        public static readonly string UrlSchemeFriendlyName = "Brabedex Protocol";
        /// <summary>
        /// The placeholders are filled as {0} client id, {1} callback address and {2} state.
        /// </summary>
        public static readonly string FigmaAuthenticationRequest = "https://www.figma.com/oauth?client_id={0}&redirect_uri={1}&scope=file_read&state={2}&response_type=code";

        public static string TokenBaseUrl = "https://www.figma.com/api/oauth/token";

        public static readonly string FigmaResourcesFolder = "FigmaResources";

        public const string Code = "code";
        public const string State = "state";
    }
}
