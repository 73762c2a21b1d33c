/*
 * AddVersioning registers the rest client and the factory. AddVersioningDefault calls it and then
 * registers IVersioningClient through a callback that reads VersioningOptions from the service
 * provider. TryAddSingleton leaves any factory already registered in place, so a custom
 * registration survives and repeated calls add nothing.
 */
namespace Autodesk.C4R.Versioning.Client
{
    using Autodesk.Extensions;
    using Autodesk.Http.DevPortal;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.DependencyInjection.Extensions;
    using Microsoft.Extensions.Options;

    /// <summary>
    /// Registers the versioning client and its factory with dependency injection.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddVersioning(this IServiceCollection services)
        {
            services.AddRestClient();
            services.TryAddSingleton<IVersioningClientFactory, VersioningClientFactory>();
            return services;
        }

        /// <summary>
        /// Registers IVersioningClient built from the bound VersioningOptions with retry (a 401 from
        /// a stale signature is retried too), circuit breaker and OAuth2 defaults.
        /// </summary>
        public static IServiceCollection AddVersioningDefault(this IServiceCollection services)
        {
            return services.AddVersioning()
                .AddOAuth2ClientWithDefaults<IVersioningClient, IVersioningClientFactory>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<VersioningOptions>>().Value;
                    // The check sits inside the callback, so it runs when the provider invokes it,
                    // not when AddVersioningDefault is called.
                    Check.IsNotNull(options.RestClientOptions, nameof(options.RestClientOptions));

                    var defaults = ClientDefaultsOptions.GetDefaultOptions(nameof(IVersioningClient),
                        options.CircuitBreaker, options.Retries > 0, options.RetryAfter);
                    // The same Retries > 0 test is passed to GetDefaultOptions. Only then are the
                    // retry count set and the invalid-signature strategy added; for example,
                    // Retries = 3 sets three retries.
                    if (options.Retries > 0)
                    {
                        defaults.Retry.Retries = options.Retries;
                        defaults.Retry.DetectionStrategies.Add(new VersioningInvalidSignatureRetryDetectionStrategy());
                    }
                    defaults.RestClientOptions = options.RestClientOptions;
                    defaults.OAuth2Options = options.OAuth2Options;
                    return defaults;
                });
        }
    }
}
