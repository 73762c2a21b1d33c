/*
 * Static helpers over the shared AdWebServicesBase instance read the access token and login user
 * name and check login state. EnsureValidToken adds an optional login prompt through AuthUIProxy,
 * gated by ShowLoginUI.
 */
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using CoordinationModel;

namespace Autodesk.CoordinationModelDB
{
    public class Authenticator
    {
        public static AdWebServicesBase Instance
        {
            get => AdWebServicesBase.GetInstance();
        }

        /// <summary>
        /// Returns a new object on each call, although every member is static.
        /// </summary>
        public static Authenticator GetInstance()
        {
            return new Authenticator();
        }

        public static string GetToken()
        {
            var result = Instance.GetOAuth2AccessToken();
            return result;
        }

        public static string GetUserId()
        {
            return Instance.GetLoginUserName();
        }

        public static bool IsLoginValid()
        {
            if (!Instance.IsLoggedIn() || Instance.IsLoginExpired())
            {
                return false;
            }
            return true;
        }

        public static bool EnsureValidToken()
        {
            if (!IsLoginValid())
            {
                // A failed Login returns false at once. A disabled prompt, a null proxy or a
                // successful login all fall through to the recheck below.
                if (ShowLoginUI && AuthUIProxy != null && !AuthUIProxy.Login())
                {
                    return false;
                }
                if (!IsLoginValid())
                {
                    return false;
                }
            }
            return true;
        }

        public static bool ShowLoginUI { get; set; } = true;

        public static IAuthUIProxy AuthUIProxy { get; set; } = null;
    }
}
