/*
 * Supplies model management clients per region. The host is the management service's endpoint,
 * taken through the base. Registration adds the shared header and synchronization-context
 * handlers, the OAuth2 management services, and an OAuth2 client for IManagementClient built from
 * the library defaults.
 */
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Management.Client;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.Clients.Shared;
using Autodesk.Revit.CloudWorksharing.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.CloudWorksharing.Clients.Management
{
    /// <summary>
    /// Provides model management clients for the region's management service endpoint.
    /// </summary>
    public class ManagementClientProvider : CloudServiceClientProviderBase<IManagementClient>
    {
        public ManagementClientProvider(ICloudConfigurationProvider cloudConfigurationProvider, IProductInfoProvider productInfoProvider)
            : base(cloudConfigurationProvider, productInfoProvider)
        {
        }

        protected override string ServiceName => _cloudConfigurationProvider.ManagementServiceName;

        /// <inheritdoc />
        protected override void AddClient(ServiceCollection sc, RestClientOptions restOptions)
        {
            // The handlers go into restOptions itself, and the defaults below are handed that same
            // object, so the client's pipeline gets both handlers.
            AddDefaultHandlers(restOptions);
            sc.AddOAuth2Management();
            sc.AddOAuth2ClientWithDefaults<IManagementClient, IOAuth2ClientFactoryPattern<IManagementClient>>(sp =>
            {
                var defaults = ClientDefaultsOptions.GetDefaultOptions(nameof(IManagementClient), null, true, true);
                // Only the retry count is changed, to three; every other setting stays as
                // GetDefaultOptions returns it.
                defaults.Retry.Retries = 3;
                defaults.RestClientOptions = restOptions;
                return defaults;
            });
        }
    }
}
