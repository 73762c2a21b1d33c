/*
 * Builds the headers for gateway requests from the product info provider. Each call returns a new
 * dictionary that holds only User-Agent, so a caller may change it without touching anyone else's
 * copy.
 */
using System.Collections.Generic;
using Autodesk.Revit.CloudWorksharing.Shared;

namespace Autodesk.Revit.CloudWorksharing.Clients.Gateway
{
    /// <summary>
    /// The headers every gateway request carries.
    /// </summary>
    public class GatewayRequestHeadersProvider
    {
        private readonly IProductInfoProvider _productInfoProvider;

        public GatewayRequestHeadersProvider(IProductInfoProvider productInfoProvider)
        {
            _productInfoProvider = productInfoProvider;
        }

        public IDictionary<string, string> GetHeaders() => new Dictionary<string, string> { ["User-Agent"] = _productInfoProvider.GetUserAgent() };
    }
}
