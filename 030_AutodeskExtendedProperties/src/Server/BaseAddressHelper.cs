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
            // Fails at once if the web services instance is not available.
            ArgumentNullException.ThrowIfNull(webServices, nameof(webServices));

            // Staging host is picked once, at construction, from the Revit web services setting.
            var network = webServices.IsUsingStagingServer() ? "developer-stg" : "developer";
            BaseURI = new Uri($"https://{network}.api.autodesk.com/");
        }
    }
}
