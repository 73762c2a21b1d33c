/*
 * Resolves the base URI for API calls. It uses the EXTENDED_PROPERTIES_BASE_ADDRESS environment
 * variable when it is set, and otherwise a developer API host whose prefix depends on whether the
 * web-services singleton reports the staging server.
 */
using Autodesk.Revit;
using System;

namespace Autodesk.ExtendedProperties.Server
{
    internal sealed class BaseAddressHelper
    {
        internal Uri BaseURI { get; private set; }

        internal BaseAddressHelper()
        {
            AdWebServicesBase webServices = AdWebServicesBase.GetInstance();
            // Throws ArgumentNullException if no web-services instance is available.
            ArgumentNullException.ThrowIfNull(webServices, nameof(webServices));

            var network = webServices.IsUsingStagingServer() ? "developer-stg" : "developer";
            // The setting EXTENDED_PROPERTIES_BASE_ADDRESS (an environment variable) points runs and tests at another server.
            BaseURI = new Uri(Environment.GetEnvironmentVariable("EXTENDED_PROPERTIES_BASE_ADDRESS") ?? $"https://{network}.api.autodesk.com/");
        }
    }
}
