using System;
using System.Net.Http;

using Autodesk.AECDM.Http;
using Autodesk.Extensions.Http.ForgeRetry;
using Autodesk.Extensions.Http.ForgeTwoLegged;

using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.AECDM.SchemaServiceClient
{
    /// <summary>
    /// DI registration helper.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Add a SchemaServiceClient to the IServiceCollection.
        /// </summary>
        /// <param name="services">The IServiceCollection.</param>
        /// <param name="http">The a System.Action() to configure the HttpClient.</param>
        /// <param name="region">The region of the Schema Service.</param>
        public static IHttpClientBuilder AddSchemaServiceClientTwoLegged(this IServiceCollection services,
            Action<HttpClient> http,
            string region = null)
        {
            if (services == null) { throw new ArgumentNullException(nameof(services)); }

            // A new handler instance per pipeline. Calling this again with another region adds a
            // second registration, and resolution takes the last one registered.
            services.AddTransient(_ => new SchemaServiceHandler(region));

            // The transient registration is followed by AddHttpClient, which also registers the
            // typed client. Handler order is auth, then retry, then region, so the region handler
            // runs innermost on each attempt.
            return services
                .AddTransient<ISchemaServiceClient, SchemaServiceClient>()
                .AddHttpClient<ISchemaServiceClient, SchemaServiceClient>(http)
                .AddForgeTwoLeggedHandler()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler<SchemaServiceHandler>();
        }

        /// <summary>
        /// Add a SchemaServiceClient with three-legged token to the IServiceCollection.
        /// </summary>
        /// <param name="services">The IServiceCollection.</param>
        /// <param name="http">The a System.Action() to configure the HttpClient.</param>
        /// <param name="tokenProvider">The token provider to provide token.</param>
        /// <param name="region">The region of the Schema Service.</param>
        public static IHttpClientBuilder AddSchemaServiceClientWithTokenProvider(this IServiceCollection services,
            Action<HttpClient> http,
            IForgeTokenProvider tokenProvider,
            string region = null)
        {
            if (services == null) { throw new ArgumentNullException(nameof(services)); }
            // Only the token provider is checked for null; a null http action or null region is
            // passed through.
            if (tokenProvider == null) { throw new ArgumentNullException(nameof(tokenProvider)); }

            services.AddTransient(_ => new SchemaServiceHandler(region));

            // The provider is shared as a singleton and read by ForgeTokenHandler, which is
            // transient so each client pipeline gets its own instance.
            services.AddSingleton(tokenProvider);
            services.AddTransient<ForgeTokenHandler>();

            return services
                .AddTransient<ISchemaServiceClient, SchemaServiceClient>()
                .AddHttpClient<ISchemaServiceClient, SchemaServiceClient>(http)
                .AddHttpMessageHandler<ForgeTokenHandler>()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler<SchemaServiceHandler>();
        }
    }
}
