using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Autodesk.Http.Pipeline;
using Newtonsoft.Json;

namespace Autodesk.Management.Client
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddManagement(this IServiceCollection services) {
            services.AddRestClient();
            // TryAdd keeps any factory that was registered earlier, so calling this twice is
            // harmless.
            services.TryAddSingleton<IClientFactoryPattern<IManagementClient>, ManagementClientFactory>();
            return services;
        }

        public static IServiceCollection AddManagement(this IServiceCollection services, RestClientOptions options, IRestClientPipelineBuilder builder)
        {
            services.AddManagement();

            // The client is built on first resolve, using the options and builder captured here.
            services.TryAddSingleton<IManagementClient>((sp) =>
            {
                var factory = sp.GetRequiredService<IClientFactoryPattern<IManagementClient>>();
                return factory.CreateBare(options, builder);
            });
            return services;
        }

        public static IServiceCollection AddManagement(this IServiceCollection services, RestClientOptions options, ClientDefaultsOptions clientOptions)
        {
            services.AddManagement();

            // This changes the caller's clientOptions object in place.
            clientOptions.RestClientOptions = options;
            // This overload registers through the OAuth1 defaults, even though the factory derives
            // from the OAuth2 base.
            services.AddOAuth1ClientWithDefaults<IManagementClient, IClientFactoryPattern<IManagementClient>>(clientOptions);

            return services;
        }
        /// <summary>
        /// Adds support for the Management web API integrating it with the Client and OAuth2 subsystems.
        /// </summary>
        /// <param name="services">The service collection to add to.</param>
        /// <returns>A <see cref="IServiceCollection"/> instance with the configuration options set.</returns>
        public static IServiceCollection AddOAuth2Management(this IServiceCollection services)
        {
            services.AddRestClient();
            services.TryAddSingleton<IOAuth2ClientFactoryPattern<IManagementClient>, ManagementClientFactory>();

            return services;
        }

        /// <summary>
        /// Configures an OAuth2 two-legged for Management, integrating it with the Client and OAuth2 subsystems.
        /// </summary>
        /// <param name="services">The service collection to add to.</param>
        /// <param name="options">The <see cref="RestClientOptions"/> used to configure the client.</param>
        /// <param name="clientOptions">The <see cref="ClientDefaultsOptions"/> used to configure the client.</param>
        /// <returns>A <see cref="IServiceCollection"/> instance with the configuration options set.</returns>
        public static IServiceCollection ConfigureOAuth2TwoLeggedClient<TClientType>(this IServiceCollection services,
            RestClientOptions options,
            ClientDefaultsOptions clientOptions)
        {
            // AddManagement registers the non-OAuth2 factory pattern. IOAuth2ClientFactoryPattern
            // comes only from AddOAuth2Management.
            services.AddOAuth2Management();
            clientOptions.RestClientOptions = options;
            services.AddOAuth2ClientWithDefaults<TClientType, IOAuth2ClientFactoryPattern<TClientType>>(clientOptions);

            return services;
        }

        /// <summary>
        /// Configures an OAuth2 three-legged for Management, integrating it with the Client and OAuth2 subsystems.
        /// </summary>
        /// <param name="services">The service collection to add to.</param>
        /// <param name="signer">The <see cref="IRestRequestSigner"/> used to sign all requests.</param>
        /// <returns>A <see cref="IServiceCollection"/> instance with the configuration options set.</returns>
        public static IServiceCollection ConfigureOAuth2ThreeLeggedClient<TClientType, TOptionType>(this IServiceCollection services,
            Func<TOptionType, IRestRequestSigner> signer) where TOptionType : ManagementOptions, new()  where TClientType : class
        {
            Check.IsNotNull(services, nameof(services));

            // The checks below run when the client is first resolved, not at registration time.
            return services.AddOAuth2ClientWithDefaults<TClientType, IOAuth2ClientFactoryPattern<TClientType>>((sp) => {

                var configuration = sp.GetRequiredService<IOptions<TOptionType>>().Value;
                Check.IsNotNull(configuration.RestClientOptions, "RestClientOptions");
                Check.IsNotNull(configuration.RestClientOptions.Authorization, "Authorization");
                Check.IsNotNull(signer, "signer");

                // Retries are enabled only when Retries is positive, and only then is the
                // configured count used.
                var defaults = ClientDefaultsOptions.GetDefaultOptions(typeof(TClientType).Name, configuration.CircuitBreaker, configuration.Retries > 0, configuration.RetryAfter);
                if(configuration.Retries > 0) {
                    defaults.Retry.Retries = configuration.Retries;
                }
                // The signer gets the bound options, and its result becomes the signer for every
                // request.
                configuration.RestClientOptions.Authorization.CustomSigner = signer(configuration);
                defaults.RestClientOptions = configuration.RestClientOptions;

                return defaults;
            });
        }
    }
}
