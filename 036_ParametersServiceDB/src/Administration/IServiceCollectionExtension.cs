using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.CircuitBreaker;
using Autodesk.Http.DevPortal;
using Autodesk.Http.OAuth.Implementation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using System.Diagnostics.CodeAnalysis;

namespace ParametersServiceDB.Administration
{
    /// <summary>
    /// Methods to add services for the <see cref="IAdministrationClient"/> to an <see cref="IServiceCollection"/> instance.
    /// </summary>
    public static class IServiceCollectionExtension
    {
        /// <summary>
        /// Add services for the <see cref="IAdministrationClient"/> \methods.
        /// </summary>
        /// <remarks>
        /// Use <see cref="AddAdministrationClientThreeLegged(IServiceCollection)"/>
        /// to pre-configure clients with industry best-practices for retries and timeout logic.
        /// </remarks>
        /// <param name="services">The service collection.</param>
        /// <returns>The service collection.</returns>
        public static IServiceCollection AddAdministrationClient(this IServiceCollection services)
        {
            // Uses TryAdd so that calling this more than once keeps the first factory
            // registration.
            Check.IsNotNull(services, nameof(services));

            services.AddRestClient();
            services.TryAddSingleton<IAdministrationClientFactory, AdministrationClientFactory>();

            return services;
        }

        /// <summary>
        /// Add services for the <see cref="IAdministrationClient"/> methods. After building the service provider, an instance
        /// of <see cref="IAdministrationClient"/> can be resolved using the <see cref="IServiceProvider"/>. These clients are
        /// three-legged station to station OAuth 2.0 clients with default configurations for retry and circuit break logic.
        /// Use <see cref="AddAdministrationClient"/> for more control over the client configurations.
        /// </summary>
        /// <param name="services">The service collection.</param>
        /// <returns>The service collection.</returns>
        public static IServiceCollection AddAdministrationClientThreeLegged(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            // Options are read lazily when the client is resolved, so Configure calls made before
            // BuildServiceProvider take effect.
            return services.AddAdministrationClientDefault(sp =>
            {
                var creds = sp.GetRequiredService<IOptions<AdministrationThreeLeggedOptions>>().Value;
                // Each check throws at resolve time if the host did not configure the option.
                Check.IsNotNull(creds.RestClientOptions, nameof(creds.RestClientOptions));
                Check.IsNotNull(creds.DesktopTokenProvider, nameof(creds.DesktopTokenProvider));
                Check.IsNotNull(creds.DesktopTokenInvalidate, nameof(creds.DesktopTokenInvalidate));

                // Configure authorization of default client options using desktop token provider.
                creds.RestClientOptions!.Authorization.SignerType = RequestSignerType.Custom;
                creds.RestClientOptions!.Authorization.CustomSigner = new DesktopRequestSigner(
                    creds.DesktopTokenProvider!,
                    creds.DesktopTokenInvalidate!);

                return GetDefaultAdministrationOptions(
                    creds.RestClientOptions!,
                    null, // No default OAuth2Options for desktop client provider.
                    creds.Retries,
                    creds.CircuitBreaker,
                    creds.RetryAfter);
            });
        }

        /// <summary>
        /// Add services for the <see cref="IAdministrationClient"/> methods with default configurations for retry and circuit break logic.
        /// After building the service provider, an instance of <see cref="IAdministrationClient"/> can be resolved using the
        /// <see cref="IServiceProvider"/>. Use <see cref="AddAdministrationClient"/> for more control over the default client
        /// configurations.
        /// </summary>
        /// <param name="services">The service collection.</param>
        /// <param name="gettor">
        /// A function to retrieve the configuration options for the administration service.
        /// </param>
        /// <returns>The service collection.</returns>
        private static IServiceCollection AddAdministrationClientDefault(
            this IServiceCollection services,
            Func<IServiceProvider, ClientDefaultsOptions> gettor)
        {
            Check.IsNotNull(services, nameof(services));

            return services
                .AddAdministrationClient()
                .AddOAuth2ClientWithDefaults<IAdministrationClient, IAdministrationClientFactory>(gettor);
        }

        /// <summary>
        /// Create a new instance of client default options.
        /// </summary>
        /// <param name="restClientOptions">
        /// The <see cref="RestClientOptions"/> providing configurations to create client instance.
        /// </param>
        /// <param name="oauthOptions">The client default OAuth2 credentials options.</param>
        /// <param name="retries">The number of retries.</param>
        /// <param name="breakerConfig">Configuration for the circuit breaker.</param>
        /// <param name="addRetryAfterSupport">Whether to enable retryAfter handler.</param>
        /// <returns>A new instance of <see cref="ClientDefaultsOptions"/> initialized with the specified parameters.</returns>
        [ExcludeFromCodeCoverage]
        private static ClientDefaultsOptions GetDefaultAdministrationOptions(
            RestClientOptions restClientOptions,
            PipelineOptions? oauthOptions,
            int retries,
            CircuitBreakerConfig? breakerConfig,
            bool addRetryAfterSupport)
        {
            // Retries are enabled only for a positive count; zero or a negative value turns retry
            // handling off.
            var opt = ClientDefaultsOptions.GetDefaultOptions(
                    $"{nameof(IAdministrationClient)}",
                    breakerConfig,
                    retries > 0,
                    addRetryAfterSupport);

            if (retries > 0)
            {
                opt.Retry.Retries = retries;
            }

            opt.RestClientOptions = restClientOptions;
            opt.OAuth2Options = oauthOptions;
            return opt;
        }
    }
}
