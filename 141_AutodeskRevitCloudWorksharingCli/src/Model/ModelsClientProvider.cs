/*
 * Supplies models clients per region. The host is the model service's endpoint, shared with the
 * model-data and sync-queue providers. Registration adds the shared handlers, configures
 * ModelOptions with the rest options, no circuit breaker, three retries and RetryAfter, and
 * registers the model client defaults.
 */
using Autodesk.C4R.Model.Client;
using Autodesk.Http;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.Clients.Shared;
using Autodesk.Revit.CloudWorksharing.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.CloudWorksharing.Clients.Model
{
    /// <summary>
    /// Provides models clients for the region's model service endpoint.
    /// </summary>
    public class ModelsClientProvider : CloudServiceClientProviderBase<IModelsDataClient>
    {
        public ModelsClientProvider(ICloudConfigurationProvider cloudConfigurationProvider, IProductInfoProvider productInfoProvider)
            : base(cloudConfigurationProvider, productInfoProvider)
        {
        }

        protected override string ServiceName => _cloudConfigurationProvider.ModelServiceName;

        /// <inheritdoc />
        protected override void AddClient(ServiceCollection sc, RestClientOptions restOptions)
        {
            // Adds the handlers to the restOptions object that the ModelOptions below point to, so
            // the client's pipeline includes them.
            AddDefaultHandlers(restOptions);
            sc.Configure<ModelOptions>(options =>
            {
                options.RestClientOptions = restOptions;
                // The option values match the other model-client providers; only the service name
                // can differ.
                options.CircuitBreaker = null;
                options.Retries = 3;
                options.RetryAfter = true;
            });
            sc.AddModelDefault();
        }
    }
}
