/*
 * Supplies analytics gateway clients per region through the shared provider base. The host is the
 * gateway service's endpoint in the region. Registering the client always throws
 * NotSupportedException, so any path that registers it ends in that exception.
 */
using System;
using Autodesk.Gateway.Client.Analytics;
using Autodesk.Http;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.Clients.Shared;
using Autodesk.Revit.CloudWorksharing.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.CloudWorksharing.Clients.Gateway
{
    /// <summary>
    /// Provides analytics gateway clients for the region's gateway endpoint.
    /// </summary>
    public class AnalyticsClientProvider : CloudServiceClientProviderBase<IAnalyticsClient>
    {
        /// <summary>
        /// The base keeps both providers; this class adds no state of its own.
        /// </summary>
        public AnalyticsClientProvider(ICloudConfigurationProvider cloudConfigurationProvider, IProductInfoProvider productInfoProvider)
            : base(cloudConfigurationProvider, productInfoProvider)
        {
        }

        /// <summary>
        /// The gateway name is shared by all four gateway providers, so they resolve the same
        /// endpoint for a region.
        /// </summary>
        protected override string ServiceName => _cloudConfigurationProvider.GatewayServiceName;

        /// <inheritdoc />
        protected override void AddClient(ServiceCollection sc, RestClientOptions restOptions) =>
            throw new NotSupportedException("The gateway's analytics client library is not available here.");
    }
}
