/*
 * Builds IVersioningClient instances on an OAuth2 client factory base. CreateBare asks the fluent
 * REST client factory for an IVersioningClient transport made from the given pipeline builder and
 * options. It then wraps that transport in a VersioningClient whose logger is created under the
 * VersioningClient category.
 */
namespace Autodesk.C4R.Versioning.Client
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Extensions;
    using Autodesk.Http;
    using Autodesk.Http.DevPortal;
    using Autodesk.Http.Fluent;
    using Autodesk.Http.Pipeline;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Factory to construct VersioningClient instances.
    /// </summary>
    public class VersioningClientFactory : OAuth2ClientFactoryBase<IVersioningClient>,
        IVersioningClientFactory
    {
        readonly IFluentRestClientFactory _fluentRestServiceClientFactory;
        readonly ILoggerFactory _loggerFactory;

        /// <summary>
        /// Null factories are rejected here, so CreateBare can use both fields without checks.
        /// </summary>
        public VersioningClientFactory(
            IFluentRestClientFactory fluentRestServiceClientFactory,
            ILoggerFactory loggerFactory,
            IServiceProvider serviceProvider)
            : base(serviceProvider, false)
        {
            Check.IsNotNull(fluentRestServiceClientFactory, nameof(fluentRestServiceClientFactory));
            Check.IsNotNull(loggerFactory, nameof(loggerFactory));

            _fluentRestServiceClientFactory = fluentRestServiceClientFactory;
            _loggerFactory = loggerFactory;
        }

        public override IVersioningClient CreateBare(RestClientOptions options,
            IRestClientPipelineBuilder builder) =>
            new VersioningClient(
                _fluentRestServiceClientFactory
                    .Create< VersioningClient, IVersioningClient>(builder, options),
                _loggerFactory.CreateLogger<VersioningClient>());
    }
}
