/*
 * Registers the scenario client with dependency injection. AddScenarioClientThreeLegged hands on a
 * callback that reads ScenarioThreeLeggedOptions from the service provider, installs a desktop
 * request signer built from the two token delegates, and turns the retry count, circuit breaker
 * and Retry-After setting into ClientDefaultsOptions for AddOAuth2ClientWithDefaults.
 * AddScenarioClient alone registers only the REST client and the factory, with no OAuth defaults.
 */
using System;
using System.Net;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Fluent;
using Autodesk.Http.OAuth;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Autodesk.Extensions;
using Autodesk.Http.CircuitBreaker;

namespace Autodesk.ScenarioClient
{
    public static class IServiceCollectionExtension
    {
        /// <summary>
        /// Add a <see cref="ScenarioClient"/> without a default OAuth implementation.
        /// </summary>
        public static IServiceCollection AddScenarioClient(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            services.AddRestClient();
            // TryAddSingleton keeps any IScenarioClientFactory already registered, so calling
            // AddScenarioClient more than once, as AddScenarioClientDefault also does, leaves a
            // single registration.
            services.TryAddSingleton<IScenarioClientFactory, ScenarioClientFactory>();

            return services;
        }

        public static IServiceCollection AddScenarioClientThreeLegged(this IServiceCollection services)
        {
            Check.IsNotNull(services, nameof(services));

            return services.AddScenarioClientDefault((sp) =>
            {
                // The Configure actions registered before the provider was built run when Value is
                // first read, so their settings are the ones checked here. The three checks reject
                // options whose REST settings or either token delegate is null.
                var opt = sp.GetRequiredService<IOptions<ScenarioThreeLeggedOptions>>().Value;
                Check.IsNotNull(opt.RestClientOptions, nameof(opt.RestClientOptions));
                Check.IsNotNull(opt.DesktopTokenProvider, nameof(opt.DesktopTokenProvider));
                Check.IsNotNull(opt.DesktopTokenInvalidate, nameof(opt.DesktopTokenInvalidate));

                // override the signer type to use the custom desktop signer.
                opt.RestClientOptions.Authorization.SignerType = RequestSignerType.Custom;
                // This changes the resolved options instance itself. Together with the line above,
                // it replaces whatever authorization was configured with a signer that is given
                // both the token supplier and the invalidate action.
                opt.RestClientOptions.Authorization.CustomSigner = new Http.OAuth.Implementation.DesktopRequestSigner(opt.DesktopTokenProvider, opt.DesktopTokenInvalidate);
                // No OAuth2 pipeline options are passed (null), so the custom signer set above is
                // what carries authorization.
                return GetDefaultScenarioOptions(opt.RestClientOptions, null, opt.Retries, opt.CircuitBreaker, opt.RetryAfter);
            });
        }


        /// <summary>
        /// Chains the base registration with the OAuth2 defaults for IScenarioClient. The gettor
        /// callback is handed on unchanged, with the service provider as its argument.
        /// </summary>
        private static IServiceCollection AddScenarioClientDefault(this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> gettor)
        {
            Check.IsNotNull(services, nameof(services));

            return services
                .AddScenarioClient()
                .AddOAuth2ClientWithDefaults<IScenarioClient, IScenarioClientFactory>(gettor);
        }

        private static ClientDefaultsOptions GetDefaultScenarioOptions(RestClientOptions restClientOptions, PipelineOptions oauthOptions, int retries, CircuitBreakerConfig breakerConfig, bool addRetryAfterSupport)
        {
            // Retry support is requested only when retries is positive. For example, the default
            // Retries of 3 enables retry and sets Retry.Retries to 3, while 0 or a negative count
            // leaves retry off and the count untouched.
            var scenarioClientOptions = ClientDefaultsOptions.GetDefaultOptions(nameof(IScenarioClient),
                breakerConfig,
                retries > 0, //set retry
                addRetryAfterSupport);

            if (retries > 0)
            {
                scenarioClientOptions.Retry.Retries = retries;
            }

            scenarioClientOptions.RestClientOptions = restClientOptions;
            scenarioClientOptions.OAuth2Options = oauthOptions;
            return scenarioClientOptions;
        }
    }
}
