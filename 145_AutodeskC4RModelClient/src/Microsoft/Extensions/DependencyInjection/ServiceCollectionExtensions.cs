using System;
using Autodesk.C4R.Model.Client;
using Autodesk.Extensions;
using Autodesk.Http;
using Autodesk.Http.DevPortal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;


// ReSharper disable once CheckNamespace
namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    /// The class contains a number of static methods used to register services into a 
    /// Microsoft.Extensions.DependencyInjection.IServiceCollection (used by the default dependency injection (DI) container).
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// This method is intended to register services with an Ioc container to support the injection of all features
        /// from the client model. This is used by the library for default Oauth1 clients. Alternatively you 
        /// can use own IoC features. To do this, refrence this method to see how the individual services need to 
        /// be registered.
        /// </summary>
        /// <param name="services">The collection of services to register with the model framework.</param>
        /// <returns>A service collection with all the required services registered.</returns>
        public static IServiceCollection AddModel(this IServiceCollection services)
        {
            // The REST client services are registered first because every factory below creates
            // its clients on top of them.
            services.AddRestClient();
            // Register factory for creating default connected clients
            services.TryAddSingleton<IModelPermissionClientFactory, ModelPermissionClientFactory>();
            // TryAddSingleton keeps any registration made earlier, so a caller's own factory wins.
            // AddModel can also run again, as the *Default methods do, without adding duplicates.
            services.TryAddSingleton<IModelDataClientFactory, ModelDataClientFactory>();
            services.TryAddSingleton<IModelsDataClientFactory, ModelsDataClientFactory>();
            // Return the service builder for this framework.
            return services;
        }

        /// <summary>
        /// This method is intended to register services with an Ioc container to support the injection of OAuth2 
        /// clients for the team and project data clients. This is used by the library for default Oauth2 clients. 
        /// Alternatively you can use own IoC features. To do this, reference this method to see how the 
        /// individual services need to be registered.
        /// </summary>
        /// <param name="services">The collection of services to register with the model framework.</param>
        /// <returns>A service collection with all the required services registered.</returns>
        public static IServiceCollection AddOAuth2Model(this IServiceCollection services)
        {
            // AddRestClient is shared with AddModel, so calling both methods registers the REST
            // services only once if AddRestClient also uses TryAdd. This cannot be seen here, so
            // check it before relying on it.
            services.AddRestClient();

            // Register factory for creating default OAuth2 connected clients
            services.TryAddSingleton<IOAuth2ClientFactoryPattern<IModelPermissionClient>, ModelPermissionClientFactory>();
            services.TryAddSingleton<IOAuth2ClientFactoryPattern<IModelDataClient>, ModelDataClientFactory>();
            services.TryAddSingleton<IOAuth2ClientFactoryPattern<IModelsDataClient>, ModelsDataClientFactory>();
            // Return the service builder for this framework.
            return services;
        }

        /// <summary>
        /// Adds the model custom built default options and pipeline.
        /// </summary>
        /// <param name="services">The collection of services to register with the model framework.</param>
        /// <returns>A service collection with all the required services registered.</returns>
        public static IServiceCollection AddModelCustomBuilt(this IServiceCollection services)
        {
            // AddSingleton, unlike TryAdd, appends another registration on every call. Resolving a
            // single client returns the one added last.
            return services.AddModel()
                .AddSingleton<IModelPermissionClient>(sp =>
                {
                    // Options are read lazily when the client is first resolved. Because the
                    // client is a singleton, later changes to ModelBareOptions do not reach it.
                    var options = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    // A bare client needs both the REST options and a Builder; either one being
                    // null fails at first resolution.
                    Check.IsNotNull(options.Builder, 
                        nameof(options.Builder));
                    return sp.GetRequiredService<IModelPermissionClientFactory>()
                        .CreateBare(options.RestClientOptions, 
                            options.Builder);
                })
                .AddSingleton<IModelDataClient>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.Builder, 
                        nameof(options.Builder));
                    return sp.GetRequiredService<IModelDataClientFactory>()
                        .CreateBare(options.RestClientOptions, 
                            options.Builder);
                })
                .AddSingleton<IModelsDataClient>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.Builder, 
                        nameof(options.Builder));
                    return sp.GetRequiredService<IModelsDataClientFactory>()
                        .CreateBare(options.RestClientOptions, 
                            options.Builder);
                });

        }

        /// <summary>
        /// Adds the model default options and pipeline.
        /// </summary>
        /// <param name="services">A .NET Core service collection.</param>
        /// <returns>A service collection with added general Model default
        /// options and pipeline built.</returns>
        public static IServiceCollection AddModelDefault(this IServiceCollection services)
        {
            // Each delegate runs when its client is resolved and returns the full default options,
            // with retry, circuit breaker and REST settings, that the OAuth1 pipeline is built
            // from.
            return services.AddModel()
                .AddOAuth1ClientWithDefaults<IModelPermissionClient, 
                    IModelPermissionClientFactory>(sp =>
                {
                    // ModelOptions is read at resolution time, so it must be configured before the
                    // first client is requested.
                    var options = sp.GetRequiredService<IOptions<ModelOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    // Authorization is required here even before any signer is chosen, because the
                    // default pipeline signs every request.
                    Check.IsNotNull(options.RestClientOptions.Authorization, 
                        nameof(options.RestClientOptions.Authorization));
                    // The interface name keys these defaults, so the three clients keep separate
                    // circuit-breaker state and settings.
                    var defaultOptions = ClientDefaultsOptions.GetDefaultOptions(
                        nameof(IModelPermissionClient),
                        options.CircuitBreaker,
                        options.Retries > 0,
                        retryAfter:options.RetryAfter);
                    // Retries only overrides the default count when it is positive. For example,
                    // Retries = 3 enables retry above and sets the count to 3. Retries = 0 or less
                    // passes false above and leaves retry off.
                    if (options.Retries > 0)
                    {
                        defaultOptions.Retry.Retries = options.Retries;
                    }
                    // The caller's RestClientOptions replace any REST settings the defaults
                    // produced, so base address and authorization come only from ModelOptions.
                    defaultOptions.RestClientOptions = options.RestClientOptions;
                    return defaultOptions;
                })
                .AddOAuth1ClientWithDefaults<IModelDataClient, IModelDataClientFactory>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.RestClientOptions.Authorization, 
                        nameof(options.RestClientOptions.Authorization));
                    var defaultOptions = ClientDefaultsOptions.GetDefaultOptions(
                        nameof(IModelDataClient),
                        options.CircuitBreaker,
                        options.Retries > 0,
                        retryAfter: options.RetryAfter);
                    if (options.Retries > 0)
                    {
                        defaultOptions.Retry.Retries = options.Retries;
                    }
                    defaultOptions.RestClientOptions = options.RestClientOptions;
                    return defaultOptions;
                })
                .AddOAuth1ClientWithDefaults<IModelsDataClient, IModelsDataClientFactory>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.RestClientOptions.Authorization, 
                        nameof(options.RestClientOptions.Authorization));
                    var defaultOptions = ClientDefaultsOptions.GetDefaultOptions(
                        nameof(IModelsDataClient),
                        options.CircuitBreaker,
                        options.Retries > 0,
                        retryAfter: options.RetryAfter);
                    if (options.Retries > 0)
                    {
                        defaultOptions.Retry.Retries = options.Retries;
                    }
                    defaultOptions.RestClientOptions = options.RestClientOptions;
                    return defaultOptions;
                });
        }

        /// <summary>
        /// Adds the oAuth2 model default.
        /// </summary>
        /// <param name="services">A .NET Core service collection.</param>
        /// <returns>A service collection with added general OAuth2 Model default
        /// options and pipeline built.</returns>
        public static IServiceCollection AddOAuth2ModelDefault(this IServiceCollection services)
        {
            // This goes through AddModel rather than AddOAuth2Model, so the factories it registers
            // are the IModelPermissionClientFactory-style interfaces, not the
            // IOAuth2ClientFactoryPattern ones.
            return services.AddModel()
                .AddOAuth2ClientWithDefaults<IModelPermissionClient, IModelPermissionClientFactory>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.RestClientOptions.Authorization, 
                        nameof(options.RestClientOptions.Authorization));
                    var defaultOptions = ClientDefaultsOptions.GetDefaultOptions(
                        nameof(IModelPermissionClient),
                        options.CircuitBreaker,
                        options.Retries > 0,
                        retryAfter: options.RetryAfter);
                    if (options.Retries > 0)
                    {
                        defaultOptions.Retry.Retries = options.Retries;
                    }
                    defaultOptions.RestClientOptions = options.RestClientOptions;
                    // OAuth2Options is copied without a null check, unlike RestClientOptions.
                    defaultOptions.OAuth2Options = options.OAuth2Options;
                    return defaultOptions;
                })
                .AddOAuth2ClientWithDefaults<IModelDataClient, IModelDataClientFactory>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.RestClientOptions.Authorization, 
                        nameof(options.RestClientOptions.Authorization));
                    var defaultOptions = ClientDefaultsOptions.GetDefaultOptions(
                        nameof(IModelDataClient),
                        options.CircuitBreaker,
                        options.Retries > 0,
                        retryAfter: options.RetryAfter);
                    if (options.Retries > 0)
                    {
                        defaultOptions.Retry.Retries = options.Retries;
                    }
                    defaultOptions.RestClientOptions = options.RestClientOptions;
                    defaultOptions.OAuth2Options = options.OAuth2Options;
                    return defaultOptions;
                })
                .AddOAuth2ClientWithDefaults<IModelsDataClient, 
                    IModelsDataClientFactory>(sp =>
                {
                    var options = sp.GetRequiredService<IOptions<ModelOptions>>().Value;
                    Check.IsNotNull(options.RestClientOptions, 
                        nameof(options.RestClientOptions));
                    Check.IsNotNull(options.RestClientOptions.Authorization, 
                        nameof(options.RestClientOptions.Authorization));
                    var defaultOptions = ClientDefaultsOptions.GetDefaultOptions(
                        nameof(IModelsDataClient),
                        options.CircuitBreaker,
                        options.Retries > 0,
                        retryAfter: options.RetryAfter);
                    if (options.Retries > 0)
                    {
                        defaultOptions.Retry.Retries = options.Retries;
                    }
                    defaultOptions.RestClientOptions = options.RestClientOptions;
                    defaultOptions.OAuth2Options = options.OAuth2Options;
                    return defaultOptions;
                });
        }

        /// <summary>
        /// Configures the o auth2 three legged client.
        /// </summary>
        /// <typeparam name="TClientType">The type of the client type.</typeparam>
        /// <typeparam name="TOptionType">The type of the option type.</typeparam>
        /// <param name="services">A .NET Core service collection.</param>
        /// <param name="signer">Request signer.</param>
        /// <returns>service.</returns>
        public static IServiceCollection ConfigureOAuth2ThreeLeggedClient<TClientType, 
            TOptionType>(this IServiceCollection services, Func<TOptionType, IRestRequestSigner> signer)
            where TClientType : class where TOptionType : ModelOptions, new()
        {
            // The service collection is checked at once, unlike the signer.
            Check.IsNotNull(services, nameof(services));
            return services.AddOAuth2ClientWithDefaults
                <TClientType, IOAuth2ClientFactoryPattern<TClientType>>(sp =>
            {
                // Options are read as TOptionType, so a derived options type must have its own
                // options registration. Otherwise its defaults are bound instead of the
                // ModelOptions values.
                var options = sp.GetRequiredService<IOptions<TOptionType>>().Value;
                Check.IsNotNull(options.RestClientOptions, 
                    nameof(options.RestClientOptions));
                Check.IsNotNull(options.RestClientOptions.Authorization, 
                    nameof(options.RestClientOptions.Authorization));
                // The signer is checked inside the delegate, so a null signer passes registration
                // and only throws when the client is first resolved.
                Check.IsNotNull(signer, nameof(signer));
                // The client type's simple name keys the default policies, so each client type
                // gets its own retry and circuit-breaker settings.
                var defaultOption = ClientDefaultsOptions.GetDefaultOptions(
                    typeof(TClientType).Name,
                    options.CircuitBreaker,
                    options.Retries > 0,
                    retryAfter: options.RetryAfter);
                if (options.Retries > 0)
                {
                    defaultOption.Retry.Retries = options.Retries;
                }
                // The custom signer is built from the resolved options and stored on their
                // Authorization, so requests are signed by it instead of by whatever signer that
                // Authorization held before. The delegate receives the whole typed options object,
                // so it can read any extra settings a derived options type carries.
                options.RestClientOptions.Authorization.CustomSigner = signer(options);
                defaultOption.RestClientOptions = options.RestClientOptions;
                return defaultOption;
            });
        }
    }
}
