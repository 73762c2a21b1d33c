using System;
using Autodesk.Revit;

namespace Autodesk.ExtendedProperties.Server
{
    internal static class TokenHelper
    {
        internal static string GetToken()
        {
            // Get the instance with which Revit can interact with web services
            AdWebServicesBase instance = AdWebServicesBase.GetInstance();
            
            // Fails with ArgumentNullException when no web services instance is available.
            ArgumentNullException.ThrowIfNull(instance, "webServices");

            // Retrieve the token for the plugin to connect
            return instance.GetOAuth2AccessToken();
        }
    }
}
