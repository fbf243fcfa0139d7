/*
 * Recognizes the sign-in callback link passed as an argument and stores the state and code it
 * carries.
 */
using System.Diagnostics.CodeAnalysis;
using System.Web;
using Assets.Brabedex.Scripts.Constants;
using UnityEngine;

namespace Brabedex.Scripts.FigmaImport
{
    /// <summary>
    /// Handles brabedex:// reference
    /// </summary>
    public static class DeepLinkHandler
    {
        public static bool TryHandleDeepLink(string[] args)
        {
            // The link is read from the second argument; fewer arguments, or one that does not
            // start with the callback address, means there is no callback.
            if (args.Length < 2)
                return false;

            var arg = args[1];
            if (!arg.StartsWith(FigmaConstants.ExternalAuthenticationCallbackUrl))
                return false;

            var uri = new System.Uri(arg);
            var query = HttpUtility.ParseQueryString(uri.Query);

            FigmaAuthenticationState.Instance.State = query[FigmaConstants.State];
            FigmaAuthenticationState.Instance.Code = query[FigmaConstants.Code];
            FigmaAuthenticationState.Save();

            return true;
        }
    }
}
