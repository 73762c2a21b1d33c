using Autodesk.Extensions.Http.ForgeRetry;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Extension methods for IServiceCollection.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds an AECDS HTTP client with full middleware support including baggage, token, and retry handling.
        /// </summary>
        /// <typeparam name="TService">The service interface type.</typeparam>
        /// <typeparam name="TImplementation">The service implementation type.</typeparam>
        /// <param name="services">The service collection.</param>
        /// <param name="configureClient">Optional action to configure the HttpClient.</param>
        /// <param name="configureBuilder">Optional action to configure the HttpClientBuilder.</param>
        /// <param name="httpHeaderContext">The HTTP header context containing workflow name, ID, and client ID.</param>
        /// <param name="isTwoLegged">Specifies whether the authentication is two-legged.</param>
        /// <param name="lifetime">The service lifetime (default is Singleton).</param>
        /// <returns>An IHttpClientBuilder for further configuration.</returns>
        public static IHttpClientBuilder AddAECDSHttpClient<TService, TImplementation>(
            this IServiceCollection services,
            Action<HttpClient> configureClient,
            Action<IHttpClientBuilder> configureBuilder,
            HttpHeaderContext httpHeaderContext,
            bool isTwoLegged,
            ServiceLifetime lifetime = ServiceLifetime.Singleton)
            where TService : class
            where TImplementation : class, TService
        {
            // Both checks run before anything is registered, so a bad call leaves the collection
            // untouched.
            if (services == null)
            {
                throw new ArgumentNullException(nameof(services));
            }
            // The context is captured by the handler lambda below, so later changes to its
            // properties affect handlers created afterwards.
            if (httpHeaderContext == null)
            {
                throw new ArgumentNullException(nameof(httpHeaderContext));
            }

            // Register the service with the specified lifetime
            RegisterService<TService, TImplementation>(services, lifetime);

            // A typed client registration also registers TService transiently, after the explicit
            // RegisterService call, so resolution through the container uses the typed-client
            // factory; the lifetime argument mainly decides validation of the value.
            IHttpClientBuilder builder = configureClient == null
                ? services.AddHttpClient<TService, TImplementation>()
                : services.AddHttpClient<TService, TImplementation>(configureClient);

            // Add middleware pipeline
            builder
                .AddHttpMessageHandler(() => new TraceparentHandler())
                .AddHttpMessageHandler(() => new BaggageHandler(
                    httpHeaderContext.WorkflowName,
                    httpHeaderContext.WorkflowId,
                    httpHeaderContext.ClientId,
                    httpHeaderContext.Monitor));

            // Add different handler based on isTwoLegged parameter
            builder = isTwoLegged
                ? builder.AddForgeTwoLeggedHandler().AddForgeRetryHandler()
                : builder.AddHttpMessageHandler<ForgeTokenHandler>().AddForgeRetryHandler();

            // Apply custom configuration if provided
            configureBuilder?.Invoke(builder);

            // Handlers run in the order added: traceparent, then baggage, then the token handler,
            // then retry. Retry sits innermost, so retried attempts reuse headers and the token
            // set once outside it.
            return builder;
        }

        /// <summary>
        /// Registers the service with the specified lifetime.
        /// </summary>
        /// <typeparam name="TService">The service interface type.</typeparam>
        /// <typeparam name="TImplementation">The service implementation type.</typeparam>
        /// <param name="services">The service collection.</param>
        /// <param name="lifetime">The service lifetime.</param>
        private static void RegisterService<TService, TImplementation>(IServiceCollection services, ServiceLifetime lifetime)
            where TService : class
            where TImplementation : class, TService
        {
            // Only the three defined lifetimes are accepted; a cast integer outside them throws
            // ArgumentException.
            switch (lifetime)
            {
                case ServiceLifetime.Singleton:
                    services.AddSingleton<TService, TImplementation>();
                    break;
                case ServiceLifetime.Scoped:
                    services.AddScoped<TService, TImplementation>();
                    break;
                case ServiceLifetime.Transient:
                    services.AddTransient<TService, TImplementation>();
                    break;
                default:
                    throw new ArgumentException($"Unsupported service lifetime: {lifetime}", nameof(lifetime));
            }
        }
    }
}
