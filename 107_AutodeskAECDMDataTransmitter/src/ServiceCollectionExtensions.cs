using System;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.AECDM.Http;
using Autodesk.Extensions.Http.ForgeRetry;

namespace Autodesk.AECDM.DataTransmitter
{
    /// <summary>
    /// Registers the data transmitter together with the generated service clients and a named
    /// "BinaryUploadClient" used for binary uploads.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Shared by both public entry points. Every generated client is registered as a singleton,
        /// so one instance and its HttpClient configuration serve the whole container lifetime.
        /// </summary>
        private static IServiceCollection AddAECDataTransmitter(
            this IServiceCollection services,
            Action<HttpClient>? configureClient,
            Action<IHttpClientBuilder>? configureBuilder,
            HttpHeaderContext httpHeaderContext,
            bool isTwoLegged)
        {
            // This is the only null check on services. The public overloads call into it after
            // they have already used services.
            if (services == null) throw new ArgumentNullException(nameof(services));

            services.AddAECDSHttpClient<Autodesk.AecDataService.Generated.Entities.IV2GroupsClient, Autodesk.AecDataService.Generated.Client.Internal.V2GroupsClient>(
                configureClient,
                configureBuilder,
                httpHeaderContext,
                isTwoLegged,
                ServiceLifetime.Singleton);

            services.AddAECDSHttpClient<Autodesk.AecDataService.Generated.Entities.IGroupsClient, Autodesk.AecDataService.Generated.Client.Internal.GroupsClient>(
                configureClient,
                configureBuilder,
                httpHeaderContext,
                isTwoLegged,
                ServiceLifetime.Singleton);

            services.AddAECDSHttpClient<Autodesk.AecDataService.Generated.Entities.IElementsClient, Autodesk.AecDataService.Generated.Client.Internal.ElementsClient>(
                configureClient,
                configureBuilder,
                httpHeaderContext,
                isTwoLegged,
                ServiceLifetime.Singleton);

            services.AddAECDSHttpClient<Autodesk.AecDataService.Generated.Entities.IBinaryElementsClient, Autodesk.AecDataService.Generated.Client.Internal.BinaryElementsClient>(
                configureClient,
                configureBuilder,
                httpHeaderContext,
                isTwoLegged,
                ServiceLifetime.Singleton);

            services.AddAECDSHttpClient<Autodesk.AecDataService.Generated.Entities.IBatchJobsClient, Autodesk.AecDataService.Generated.Client.Internal.BatchJobsClient>(
                configureClient,
                configureBuilder,
                httpHeaderContext,
                isTwoLegged,
                ServiceLifetime.Singleton);

            services.AddAECDSHttpClient<Autodesk.AecDataService.Generated.Entities.IRevisionsClient, Autodesk.AecDataService.Generated.Client.Internal.RevisionsClient>(
                configureClient,
                configureBuilder,
                httpHeaderContext,
                isTwoLegged,
                ServiceLifetime.Singleton);

            return services;
        }

        /// <summary>
        /// Registers the AECDataTransmitter for two-legged tokens.
        /// </summary>
        /// <param name="services">The <see cref="IServiceCollection"/> used for injecting dependencies.</param>
        /// <param name="configureClient">Optional configuration action for the <see cref="HttpClient"/>.</param>
        /// <param name="configureBuilder">Optional configuration action for the <see cref="IHttpClientBuilder"/>.</param>
        /// <param name="httpHeaderContext">Optional <see cref="HttpHeaderContext"/> used to set headers on requests. Default: null</param>
        public static IServiceCollection AddAECDataTransmitterTwoLegged(
            this IServiceCollection services,
            Action<HttpClient>? configureClient,
            Action<IHttpClientBuilder>? configureBuilder,
            HttpHeaderContext httpHeaderContext)
        {
            // Call services.AddAECDataTransmitter with isTwoLegged = true
            services.AddSingleton<IDataTransmitter, AECDataTransmitter>();
            // The two-legged path passes configureBuilder through to every generated client and
            // also to the binary upload client.
            services.AddAECDataTransmitter(configureClient, configureBuilder, httpHeaderContext, isTwoLegged: true);

            // Add the separate service to be used for the binary upload
            var builder = services.AddHttpClient("BinaryUploadClient", httpClient =>
            {
                // configureClient is declared nullable, so it is only invoked when supplied.
                configureClient?.Invoke(httpClient);
            }).AddForgeRetryHandler();

            // configureBuilder runs after the retry handler has been added, so any handler it adds
            // sits outside the retry handler.
            configureBuilder?.Invoke(builder);
            return services;
        }

        /// <summary>
        /// Registers the AECDataTransmitter for 3-legged tokens.
        /// </summary>
        /// <param name="services">The <see cref="IServiceCollection"/> used for injecting dependencies.</param>
        /// <param name="configureClient">Optional configuration action for the <see cref="HttpClient"/>.</param>
        /// <param name="tokenProvider">The <see cref="IForgeTokenProvider"/> this client should use</param>
        /// <param name="httpHeaderContext">Optional <see cref="HttpHeaderContext"/> used to set headers on requests. Default: null</param>
        public static IServiceCollection AddAECDataTransmitterWithTokenProvider(
            this IServiceCollection services,
            Action<HttpClient>? configureClient,
            IForgeTokenProvider tokenProvider,
            HttpHeaderContext httpHeaderContext)
        {
            // The token provider is stored as a singleton instance, so it is rejected up front
            // instead of being registered as null.
            if (tokenProvider == null) throw new ArgumentNullException(nameof(tokenProvider));

            // ForgeTokenHandler is transient because the HTTP client factory needs a new handler
            // instance for each handler pipeline it builds.
            services
                .AddSingleton(tokenProvider)
                .AddTransient<ForgeTokenHandler>();

            // The two-legged registration uses the same IDataTransmitter binding, and a second
            // call adds one more registration for the same interface.
            services.AddSingleton<IDataTransmitter, AECDataTransmitter>();

            // Call services.AddAECDataTransmitter with isTwoLegged = false
            services.AddAECDataTransmitter(configureClient, configureBuilder: null, httpHeaderContext, isTwoLegged: false);

            // Add the separate service to be used for the binary upload - with an added auth header.
            services.AddHttpClient("BinaryUploadClient", httpClient => configureClient?.Invoke(httpClient))
                .AddHttpMessageHandler<ForgeTokenHandler>()
                .AddForgeRetryHandler();

            // No builder hook is offered here. The binary client's pipeline is fixed to the token
            // handler followed by the retry handler.
            return services;
        }
    }
}
