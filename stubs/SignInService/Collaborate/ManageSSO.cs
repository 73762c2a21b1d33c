// Stand-in for the host's collaboration sign-in calls (ManageSSO), over the sign-in stand-in.
using System;
using Autodesk.Revit.ExceptionHelper;

namespace Autodesk.Revit.DB.Collaborate
{
    public static class ManageSSO
    {
        /// <summary>The signed-in user's OAuth2 authorization header ("Bearer TOKEN"); empty when nobody is signed in.</summary>
        public static string getOAuth2Header()
        {
            string token = AdWebServicesBase.GetInstance().GetOAuth2AccessToken();
            return string.IsNullOrEmpty(token) ? string.Empty : "Bearer " + token;
        }

        /// <summary>The authorization that signs a request to the URL with the HTTP method: the signed-in user's header; empty when nobody is signed in.</summary>
        public static string getSignedUrl(string url, string action) => getOAuth2Header();

        /// <summary>Asks the user to sign in; there is no sign-in screen here, so nobody new is signed in and the helper's exception is thrown.</summary>
        public static void logIntoA360(ref string message, NativeExceptionHelper helper)
        {
            if (AdWebServicesBase.GetInstance().IsLoggedIn())
                return;
            throw helper?.Exception ?? new InvalidOperationException("Not signed in.");
        }
    }
}
