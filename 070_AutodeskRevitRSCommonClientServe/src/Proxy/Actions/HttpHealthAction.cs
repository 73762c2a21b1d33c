/*
 * Client action for health checks that uses the health binding and addresses the endpoint over
 * plain HTTP whatever scheme is configured.
 */
using Autodesk.Revit.RS.Common.ClientServer.Proxy.Bindings;
using System;
using System.ServiceModel;
using Autodesk.C4R.Model.Common.ClientServer.Proxy.Configurations;

namespace Autodesk.Revit.RS.Common.ClientServer.Proxy.Actions
{
    public class HttpHealthAction : BaseClientAction
    {
        private HttpHealthAction(EndpointElement endpoint)
        {
            ActionName = "HttpHealthAction";
            ClientBinding = HttpHealthBinding.Binding;
            Secure = false;
            ActionEndpoint = endpoint;
        }
        /// <summary>
        /// Builds the base address, then replaces only the scheme; host, port and path stay as
        /// configured, so a configured https endpoint keeps its port but is called over http.
        /// </summary>
        public override EndpointAddress GetEndpointAddress(string relativeAddress)
        {
            var uriBuilder = new UriBuilder(base.GetEndpointAddress(relativeAddress).Uri)
            {
                Scheme = "http",
            };
            return new EndpointAddress(uriBuilder.Uri);
        }

        public static IClientAction GetAction(EndpointElement endpoint)
        {
            return new HttpHealthAction(endpoint);
        }
    }
}
