/*
 * Supplies the versioning client for a region. The host comes from the cloud configuration's
 * endpoint for the versioning service, and the client is registered with the versioning library's
 * defaults on top of the base class's options, with pipeline modifiers for logging, request
 * headers and synchronization context. The base class caches the result per region.
 */
using System;
using Autodesk.C4R.Versioning.Client;
using Autodesk.C4R.Versioning.Client.Logging;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.Clients.Shared;
using Autodesk.Revit.CloudWorksharing.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.CloudWorksharing.Clients.Versioning
{
    /// <summary>
    /// Versioning client provider that creates versioning clients for specified server resources.
    /// </summary>
    public class VersioningClientProvider : CloudWorksharingClientProviderBase<IVersioningClient>
    {
        private readonly ILogger _logger;
        private readonly ICloudConfigurationProvider _cloudConfigurationProvider;
        private readonly IProductInfoProvider _productInfoProvider;

        public VersioningClientProvider(ILogger logger, ICloudConfigurationProvider cloudConfigurationProvider, IProductInfoProvider productInfoProvider)
        {
            _logger = logger;
            _cloudConfigurationProvider = cloudConfigurationProvider;
            _productInfoProvider = productInfoProvider;
        }

        /// <inheritdoc />
        protected override UriFragment GetHostUri(string region)
        {
            string serviceName = _cloudConfigurationProvider.VersioningServiceName;
            // Blocks on the async endpoint lookup with .Result, so any failure surfaces wrapped in
            // an AggregateException. This runs inside the base class's lock while a region's
            // client is first created.
            UriFragment serviceEndpoint = _cloudConfigurationProvider.GetServiceEndpointAsync(region, serviceName).Result;

            if (serviceEndpoint == null)
            {
                // The string passed here becomes the exception's parameter name, and client
                // creation for the region stops.
                throw new ArgumentNullException($"{serviceName}'s endpoint");
            }

            var restClientUriFragment = new UriFragment
            {
                Host = serviceEndpoint.Host,
                Port = serviceEndpoint.Port,
                Path = serviceEndpoint.Path,
                Scheme = serviceEndpoint.Scheme
            };
            return restClientUriFragment;
        }

        /// <inheritdoc />
        protected override void AddClient(ServiceCollection sc, RestClientOptions restOptions)
        {
            var pipelineModifiers = restOptions.PipelineModifiers ?? new();

            // Each modifier places its handler with AddHandlerFirst when the pipeline is built, so
            // the order of these three registrations decides their order relative to each other.
            pipelineModifiers.Add((pipe, provider) =>
            {
                // Logging updated latency at the end.
                pipe.AddHandlerFirst(new VersioningLoggingHandler(_logger));
            });
            pipelineModifiers.Add((pipe, provider) =>
            {
                // Inject HTTP request headers.
                pipe.AddHandlerFirst(new RequestHeadersHandler(_productInfoProvider));
            });
            pipelineModifiers.Add((pipe, provider) =>
            {
                // Restore the SynchronizationContext after Task continuations.
                pipe.AddHandlerFirst(new SynchronizationContextHandler());
            });

            // Sets three retries with RetryAfter enabled and no circuit breaker, and passes on the
            // base options, which carry the host and the OAuth2 signer.
            sc.Configure<VersioningOptions>(options =>
            {
                options.RestClientOptions = restOptions;
                options.CircuitBreaker = null;
                options.Retries = 3;
                options.RetryAfter = true;
            });
            // This registration must supply IVersioningClient, because the base's CreateClient
            // resolves that type from this collection right after AddClient returns.
            sc.AddVersioningDefault();
        }
    }
}
