/*
 * Base for the per-service client providers. A subclass names its service; the base looks up that
 * service's endpoint for the region in the cloud configuration and uses it as the host. Subclasses
 * call AddDefaultHandlers from their client registration to put the product User-Agent handler and
 * the synchronization-context handler in front of the client's pipeline.
 */
using System;
using Autodesk.Http;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.Shared;

namespace Autodesk.Revit.CloudWorksharing.Clients.Shared
{
    /// <summary>
    /// A client provider whose host is its service's endpoint in the region, as the cloud configuration names it.
    /// </summary>
    public abstract class CloudServiceClientProviderBase<T> : CloudWorksharingClientProviderBase<T>
    {
        /// <summary>
        /// Kept for subclasses, which read their service names from it.
        /// </summary>
        protected readonly ICloudConfigurationProvider _cloudConfigurationProvider;
        /// <summary>
        /// Passed on to each RequestHeadersHandler this base creates.
        /// </summary>
        protected readonly IProductInfoProvider _productInfoProvider;

        protected CloudServiceClientProviderBase(ICloudConfigurationProvider cloudConfigurationProvider, IProductInfoProvider productInfoProvider)
        {
            _cloudConfigurationProvider = cloudConfigurationProvider;
            _productInfoProvider = productInfoProvider;
        }

        /// <summary>
        /// Names the service both for the endpoint lookup and for the exception thrown when the
        /// region has no endpoint for it.
        /// </summary>
        protected abstract string ServiceName { get; }

        /// <inheritdoc />
        protected override UriFragment GetHostUri(string region)
        {
            // Blocks on the asynchronous lookup through Result, so a failed lookup arrives wrapped
            // in an AggregateException rather than as the inner exception.
            UriFragment serviceEndpoint = _cloudConfigurationProvider.GetServiceEndpointAsync(region, ServiceName).Result;
            if (serviceEndpoint == null)
            {
                // The text is passed as the parameter name, for example "ModelService's endpoint"
                // when ServiceName is "ModelService".
                throw new ArgumentNullException($"{ServiceName}'s endpoint");
            }
            // Copies host, port, path and scheme into a new fragment, so the returned object is
            // not the one the configuration handed back.
            return new UriFragment { Host = serviceEndpoint.Host, Port = serviceEndpoint.Port, Path = serviceEndpoint.Path, Scheme = serviceEndpoint.Scheme };
        }

        /// <summary>Adds the request headers and the synchronization-context stages to the client's pipeline.</summary>
        protected void AddDefaultHandlers(RestClientOptions restOptions)
        {
            // Each modifier makes a new handler every time it runs, so every pipeline built from
            // these options gets its own instances.
            restOptions.PipelineModifiers.Add((pipe, provider) => pipe.AddHandlerFirst(new RequestHeadersHandler(_productInfoProvider)));
            restOptions.PipelineModifiers.Add((pipe, provider) => pipe.AddHandlerFirst(new SynchronizationContextHandler()));
        }
    }
}
