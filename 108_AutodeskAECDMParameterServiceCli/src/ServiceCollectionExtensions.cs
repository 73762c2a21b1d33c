using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.AECDM.Http;
using Autodesk.ParametersV1.Generated.Client;
using Microsoft.Extensions.DependencyInjection;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Autodesk.Extensions.Http.ForgeRetry;

namespace Autodesk.AECDM.ParameterServiceClient
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the ParameterServiceClient and its dependencies with the specified <see cref="IServiceCollection"/>, using
        /// default two-legged authentication which highlights the importance of the x-ads-user-id header.
        /// </summary>
        /// <remarks>This extension method configures the ParameterServiceClient with a specific user
        /// identified by the provided userId. Use this method to enable authenticated access to service features in
        /// applications using dependency injection. The <paramref name="userId"/> is sent as the x-ads-user-id header.
        /// </remarks>
        /// <param name="services">The service collection to which the ParameterServiceClient and its related services will be added. Cannot be
        /// null.</param>
        /// <param name="http">A delegate that is invoked to configure the HTTP client used by the ParameterServiceClient. This allows
        /// customization of HTTP settings such as base address, timeouts, and headers. Cannot be null.</param>
        /// <param name="userId">The identifier of the user for whom the ParameterServiceClient will be configured. Cannot be null.</param>
        /// <param name="region">The BIM 360/ACC business unit region for which the client will be configured. This parameter is then used to append the x-ads-region header. Valid options are 
        /// US or EMEA. Cannot be null or empty.</param>
        /// <returns>An <see cref="IHttpClientBuilder"/> that can be used to further configure the HTTP client.</returns>
        public static IHttpClientBuilder AddParameterServiceClientTwoLeggedWithUserId(this IServiceCollection services, Action<HttpClient> http, string userId, string region = null)
        {
            if (services == null) { throw new ArgumentNullException(nameof(services)); }
            // This check fails at registration, because the UserIdHandler constructor would
            // otherwise throw only when the first client is resolved.
            if (userId == null) { throw new ArgumentNullException(nameof(userId)); }
            // Handlers run outermost first in the order added: two-legged sign-in wraps retry,
            // which wraps the user and region handlers. A retried attempt therefore passes through
            // the user and region handlers again, but reuses the token the outer handler attached.
            return services
                .AddSingleton<IParametersV1Client, ParametersV1Client>()
                .AddSingleton<IParameterServiceClient, ParameterServiceClient>()
                .AddHttpClient<IParametersV1Client, ParametersV1Client>(http)
                .AddForgeTwoLeggedHandler()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler(() => { return new UserIdHandler(userId); })
                .AddHttpMessageHandler(() => { return new RegionHandler(region); });
        }

        /// <summary>
        /// Registers the ParameterServiceClient and its dependencies with the service collection, configuring the
        /// default two-legged authentication without explicit userId header setting.
        /// </summary>
        /// <remarks>This method configures an HTTP client for communicating with the parameters service
        /// at the specified base URL. Use this method to enable dependency injection of ParameterServiceClient where
        /// communication with the parameters service is required. The business unit region may optionally be specified.</remarks>
        /// <param name="services">The service collection to which the ParameterServiceClient and its related services will be added.</param>
        /// <param name="forgeBaseUrl">The base URL of the parameters service to be used by the client.</param>
        /// <param name="region">The BIM 360/ACC business unit region for which the client will be configured. This parameter is then used to append the x-ads-region header. Valid options are 
        /// US or EMEA. Cannot be null or empty.</param>
        /// <returns>An IHttpClientBuilder that can be used to further configure the HTTP client handler and policies.</returns>
        /// <exception cref="ArgumentNullException">Thrown if services is null.</exception>
        public static IHttpClientBuilder AddParameterServiceClientTwoLegged(this IServiceCollection services, string forgeBaseUrl, string region = null)
        {
            if (services == null) { throw new ArgumentNullException(nameof(services)); }
            return services
                .AddSingleton<IParametersV1Client, ParametersV1Client>()
                .AddSingleton<IParameterServiceClient, ParameterServiceClient>()
                .AddHttpClient<IParametersV1Client, ParametersV1Client>(http => { http.BaseAddress = new Uri($"{forgeBaseUrl?.TrimEnd('/')}/parameters/"); })
                .AddForgeTwoLeggedHandler()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler(() => { return new RegionHandler(region); });
        }

        /// <summary>
        /// Registers the BIM 360 Administration Client and its dependencies with the specified service collection.
        /// </summary>
        /// <remarks>This method configures the necessary HTTP client, authentication, and regional
        /// handling for communicating with the BIM 360 Admin APIs. The client uses two-legged authentication handlers.
        /// The service is registered as a singleton and can be injected where IBim360AdministrationClient is
        /// required.</remarks>
        /// <param name="services">The service collection to which the BIM 360 Administration Client and its dependencies will be added.</param>
        /// <param name="forgeBaseUrl">The base URL endpoint of the services implementation.</param>
        /// <param name="region">The BIM 360/ACC business unit region for which the client will be configured. This parameter is then used to append the x-ads-region header. Valid options are 
        /// US or EMEA. Cannot be null or empty.</param>
        /// <returns>An IHttpClientBuilder that can be used to further configure the HTTP client and its handlers.</returns>
        public static IHttpClientBuilder AddBim360AdministrationClientTwoLegged(this IServiceCollection services, string forgeBaseUrl, string region = null)
        {
            if (services == null) { throw new ArgumentNullException(nameof(services)); }
            // forgeBaseUrl is dereferenced without a null guard inside the configure delegate
            // below, so it is checked here, during registration.
            if (forgeBaseUrl == null) { throw new ArgumentNullException(nameof(forgeBaseUrl)); }
            return services
                .AddSingleton<IBim360AdministrationClient, Bim360AdministrationClient>()
                .AddHttpClient<IBim360AdministrationClient, Bim360AdministrationClient>(http => { http.BaseAddress = new Uri($"{forgeBaseUrl.TrimEnd('/')}/bim360/admin/internal/v1/"); })
                .AddForgeTwoLeggedHandler()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler(() => { return new RegionHandler(region); });
        }

        /// <summary>
        /// Registers an authentication client that uses two-legged authentication for Autodesk Forge services with the
        /// service collection.
        /// </summary>
        /// <remarks>Use this method to configure and register an <see cref="IAuthernticationClient"/> for
        /// Forge authentication flows that involve both 2-legged OAuth and re-try logic. The method sets up the HTTP
        /// client with the specified base URL and user agent, enabling secure communication with the Forge identity
        /// service. The underlying authentication client instance is registered as a singleton in the service
        /// collection.</remarks>
        /// <param name="service">The service collection to which the authentication client will be added. Cannot be null.</param>
        /// <param name="forgeBaseUrl">The base URL of the Forge authentication service. This value is used to construct the endpoint for identity
        /// operations. Cannot be null.</param>
        /// <param name="userAgent">The user agent string to use for HTTP requests made by the authentication client. This value helps identify the
        /// client to Forge services.</param>
        /// <param name="region">The BIM 360/ACC business unit region for which the client will be configured. This parameter is then used to append the x-ads-region header. Valid options are 
        /// US or EMEA. Cannot be null or empty.</param>
        /// <returns>An <see cref="IHttpClientBuilder"/> that can be used to further configure the HTTP client for authentication.</returns>
        /// <exception cref="ArgumentNullException">Thrown if service or forgeBaseUrl is null.</exception>
        public static IHttpClientBuilder AddAuthenticationClientTwoLegged(this IServiceCollection service, string forgeBaseUrl, string userAgent, string region = null)
        {
            if (service == null) { throw new ArgumentNullException(nameof(service)); }
            if (forgeBaseUrl == null) { throw new ArgumentNullException(nameof(forgeBaseUrl)); }
            return service
                .AddSingleton<IAuthernticationClient, AuthernticationClient>()
                .AddHttpClient<IAuthernticationClient, AuthernticationClient>(http => { http.BaseAddress = new Uri($"{forgeBaseUrl.TrimEnd('/')}/identity/v2/"); })
                .AddForgeTwoLeggedHandler()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler(() => { return new UserAgentHandler(userAgent); })
                .AddHttpMessageHandler(() => { return new RegionHandler(region); });
        }

        /// <summary>
        /// Adds the parameter service client and related Forge token handling components to the specified service
        /// collection for dependency injection.
        /// </summary>
        /// <remarks>This method configures HTTP client registration and message handler setup for
        /// integrating with the Forge API. Use this method during application startup to enable dependency injection of
        /// IParameterServiceClient and related services.</remarks>
        /// <param name="services">The service collection to which the parameter service client and its dependencies will be added. Cannot be
        /// null.</param>
        /// <param name="http">A delegate that configures the HTTP client used by the parameter service client. Cannot be null.</param>
        /// <param name="tokenProvider">An object responsible for supplying Forge authentication tokens for API requests. Cannot be null.</param>
        /// <param name="userId">The identifier of the user for whom the 2-legged authentication token will be created.</param>
        /// <param name="region">The BIM 360/ACC business unit region for which the client will be configured. This parameter is then used to append the x-ads-region header. Valid options are 
        /// US or EMEA. Cannot be null or empty.</param>
        /// <returns>The same <see cref="IServiceCollection"/> instance with the parameter service client and related services
        /// registered.</returns>
        public static IServiceCollection AddParameterServiceClientWithTokenProvider(this IServiceCollection services, Action<HttpClient> http, IForgeTokenProvider tokenProvider, string userId, string region = null)
        {
            if (services == null) { throw new ArgumentNullException(nameof(services)); }
            if (tokenProvider == null) { throw new ArgumentNullException(nameof(tokenProvider)); }

            // The caller's tokenProvider instance is registered as a singleton, so every client
            // built by the factory shares it, along with its token state.
            services.AddSingleton(tokenProvider);
            // The handler is registered as transient because the client factory needs a new
            // handler instance for each chain it builds; a shared instance would be rejected once
            // it already has an inner handler.
            services.AddTransient<ForgeTokenHandler>();
            services
                .AddSingleton<IParameterServiceClient, ParameterServiceClient>()
                .AddSingleton<IParametersV1Client, ParametersV1Client>()
                .AddHttpClient<IParametersV1Client, ParametersV1Client>(http)
                .AddHttpMessageHandler<ForgeTokenHandler>()
                .AddForgeRetryHandler()
                .AddHttpMessageHandler(() => { return new UserIdHandler(userId); })
                .AddHttpMessageHandler(() => { return new RegionHandler(region); });

            // This method returns the service collection, not the builder, so callers cannot add
            // further handlers to this client through the return value.
            return services;
        }
    }

    /// <summary>
    /// A delegating handler that replaces an existing <c>x-ads-user-id</c> header on outgoing HTTP requests
    /// with a fixed user identifier supplied at construction time.
    /// </summary>
    internal class UserIdHandler : DelegatingHandler
    {
        private readonly string _userId;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserIdHandler"/> class with the specified user identifier.
        /// </summary>
        /// <param name="userId">The Autodesk Construction Cloud user id. This value is added as the <c>x-ads-user-id</c>
        /// header on every outgoing request. Cannot be null.</param>
        public UserIdHandler(string userId)
        {
            // The null check runs when the handler factory is invoked, which is the first time a
            // client is created, not when the handler is registered.
            _userId = userId ?? throw new ArgumentNullException(nameof(userId));
        }

        /// <inheritdoc />
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Remove before Add so a header set earlier, by the caller or by another handler, is
            // replaced rather than joined; Add on its own would append a second value and the
            // request would carry both ids.
            request.Headers.Remove("x-ads-user-id");
            request.Headers.Add("x-ads-user-id", _userId);
            return base.SendAsync(request, cancellationToken);
        }
    }

}
