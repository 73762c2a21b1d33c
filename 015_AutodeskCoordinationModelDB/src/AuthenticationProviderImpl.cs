/*
 * Installs a Navisworks drawing token provider that returns the current OAuth2 access token from
 * Authenticator, but only while the web-services login exists and has not expired.
 */
using CoordinationModel;

namespace Autodesk.CoordinationModelDB
{
    public class AuthenticationProviderImpl : NavisworksDrawing.AuthenticationProvider
    {
        public static void Initialize()
        {
            NavisworksDrawing.AuthenticationProvider.SetInstance(new AuthenticationProviderImpl());
        }

        public override string GetToken()
        {
            if (Authenticator.IsLoginValid())
            {
                return Authenticator.GetToken();
            }

            // With no valid login it posts a debug message and returns an empty string instead of
            // throwing, so callers must treat an empty token as failure.
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Failed to obtain a valid token for Navisworks", "Alex Sample", "2023/06/21", 98, "F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\CoordinationModel\\CoordinationModelDB\\Authenticator.cs");
            return string.Empty;
        }
    }
}
