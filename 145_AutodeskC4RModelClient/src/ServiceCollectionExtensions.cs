using Autodesk.Extensions;
using Autodesk.Http.DevPortal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;

namespace Autodesk.C4R.Model.Client
{
  /// <summary>
  /// Extension methods that register the model, model list, permission and sync queue clients and
  /// their factories with dependency injection.
  /// </summary>
  public static class ServiceCollectionExtensions
  {
    /// <summary>
    /// Register Model with the service collection, for defining custom client options
    /// </summary>
    public static IServiceCollection AddModel(this IServiceCollection services)
    {
      // The factories resolved below depend on the REST client services, so these must be
      // registered first.
      services.AddRestClient();

      // TryAdd keeps any factory the application registered earlier, so calling this more than
      // once adds no duplicates.
      services.TryAddSingleton<IModelPermissionClientFactory, ModelPermissionClientFactory>();
      services.TryAddSingleton<IModelDataClientFactory, ModelDataClientFactory>();
      services.TryAddSingleton<IModelsDataClientFactory, ModelsDataClientFactory>();
      services.TryAddSingleton<ISyncQueueClientFactory, SyncQueueClientFactory>();

      return services;
    }

    /// <summary>
    /// Register Model with the services so that OAuth2 clients may be created
    /// </summary>
    public static IServiceCollection AddOAuth2Model(this IServiceCollection services)
    {
      services.AddRestClient();

      // The same concrete factories are registered under the generic OAuth2 pattern interface, for
      // code that resolves clients by client type.
      services.TryAddSingleton<IOAuth2ClientFactoryPattern<IModelPermissionClient>, ModelPermissionClientFactory>();
      services.TryAddSingleton<IOAuth2ClientFactoryPattern<IModelDataClient>, ModelDataClientFactory>();
      services.TryAddSingleton<IOAuth2ClientFactoryPattern<IModelsDataClient>, ModelsDataClientFactory>();
      services.TryAddSingleton<IOAuth2ClientFactoryPattern<ISyncQueueClient>, SyncQueueClientFactory>();

      return services;
    }

    #region Model Custom

    /// <summary>
    /// Register Model with the service collection, supporting application defined authentication pipelines
    /// </summary>
    public static IServiceCollection AddModelCustomBuilt(this IServiceCollection services)
    {
      // Each client is built lazily from ModelBareOptions on first resolve; a missing
      // RestClientOptions or Builder fails then, not at registration.
      return services.AddModel()
        .AddSingleton<IModelPermissionClient>(sp =>
        {
          ModelBareOptions modelOptions = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
          Check.IsNotNull(modelOptions.RestClientOptions, nameof(modelOptions.RestClientOptions));
          Check.IsNotNull(modelOptions.Builder, nameof(modelOptions.Builder));
          return sp.GetRequiredService<IModelPermissionClientFactory>().CreateBare(modelOptions.RestClientOptions, modelOptions.Builder);
        })
        .AddSingleton<IModelDataClient>(sp =>
        {
          ModelBareOptions modelOptions = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
          Check.IsNotNull(modelOptions.RestClientOptions, nameof(modelOptions.RestClientOptions));
          Check.IsNotNull(modelOptions.Builder, nameof(modelOptions.Builder));
          return sp.GetRequiredService<IModelDataClientFactory>().CreateBare(modelOptions.RestClientOptions, modelOptions.Builder);
        })
        .AddSingleton<IModelsDataClient>(sp =>
        {
          ModelBareOptions modelOptions = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
          Check.IsNotNull(modelOptions.RestClientOptions, nameof(modelOptions.RestClientOptions));
          Check.IsNotNull(modelOptions.Builder, nameof(modelOptions.Builder));
          return sp.GetRequiredService<IModelsDataClientFactory>().CreateBare(modelOptions.RestClientOptions, modelOptions.Builder);
        })
        .AddSingleton<ISyncQueueClient>(sp =>
        {
          ModelBareOptions modelOptions = sp.GetRequiredService<IOptions<ModelBareOptions>>().Value;
          Check.IsNotNull(modelOptions.RestClientOptions, nameof(modelOptions.RestClientOptions));
          Check.IsNotNull(modelOptions.Builder, nameof(modelOptions.Builder));
          return sp.GetRequiredService<ISyncQueueClientFactory>().CreateBare(modelOptions.RestClientOptions, modelOptions.Builder);
        });
    }

    #endregion

    #region Model Defaults

    /// <summary>
    /// Register Model with the service collection, this call defaults authentication and logging.
    /// </summary>
    public static IServiceCollection AddModelDefault(this IServiceCollection services)
    {
      // Each AddOAuth2Client call reads the shared ModelOptions, so all four clients share the
      // same retry, circuit breaker and OAuth2 settings.
      return services.AddModel()
        .AddOAuth2Client<IModelPermissionClient, IModelPermissionClientFactory>()
        .AddOAuth2Client<IModelDataClient, IModelDataClientFactory>()
        .AddOAuth2Client<IModelsDataClient, IModelsDataClientFactory>()
        .AddOAuth2Client<ISyncQueueClient, ISyncQueueClientFactory>();
    }

    #endregion

    /// <summary>
    /// Configure the service collection with the OAuth2 Three Legged services and a 
    /// signer, addition for the model and model option types
    /// <para/>
    /// This method is intended for Client Libraries that use the Model API
    /// (e.g. Issue, RevisionCloud, Fabrication, Structure, ...)
    /// and replace the authentication signer with onesthat use a different credential mechanism
    /// (e.g. Inventor Cloud, Autodesk Desktop (ADSK), ...)
    /// </summary>
    public static IServiceCollection ConfigureOAuth2ThreeLeggedClient<TClientType, TOptionType>(this IServiceCollection services, Func<TOptionType, Http.IRestRequestSigner> signer)
      where TClientType : class
      where TOptionType : ModelOptions, new()
    {
      // Null services are rejected before any registration is made.
      Check.IsNotNull(services, nameof(services));

      return services
        .AddOAuth2ClientWithDefaults<TClientType, IOAuth2ClientFactoryPattern<TClientType>>(sp =>
        {
          // OAuth2 options are not copied here (false), so the custom signer supplies the
          // credentials in their place.
          var clientOptions = BuildRestOptions<TClientType, TOptionType>(sp, false, signer);
          return clientOptions;
        });
    }

    #region Private

    /// <summary>
    /// Registers one OAuth2 client with defaults taken from ModelOptions, copying its OAuth2Options
    /// as well.
    /// </summary>
    private static IServiceCollection AddOAuth2Client<TClient, TClientFactory>(this IServiceCollection serviceCollection)
       where TClient : class
       where TClientFactory : IOAuth2ClientFactoryPattern<TClient>
    {
      return serviceCollection
        .AddOAuth2ClientWithDefaults<TClient, TClientFactory>(sp =>
        {
          var clientOptions = BuildRestOptions<TClient, ModelOptions>(sp, true);
          return clientOptions;
        });
    }

    /// <summary>
    /// Builds client defaults from the bound options; Authorization must be set even when a custom
    /// signer replaces it.
    /// </summary>
    private static ClientDefaultsOptions BuildRestOptions<TClient, TOptionType>(IServiceProvider sp, bool useOAuth2Options, Func<TOptionType, Http.IRestRequestSigner> signer = null)
        where TClient : class
        where TOptionType : ModelOptions, new()

    {
      TOptionType modelOptions = sp.GetRequiredService<IOptions<TOptionType>>().Value;

      Check.IsNotNull(modelOptions.RestClientOptions, nameof(modelOptions.RestClientOptions));
      Check.IsNotNull(modelOptions.RestClientOptions.Authorization, nameof(modelOptions.RestClientOptions.Authorization));

      // The concrete client type name gives each client its own default name.
      var clientOptions = ClientDefaultsOptions.GetDefaultOptions(typeof(TClient).Name, modelOptions.CircuitBreaker, modelOptions.Retries > 0, modelOptions.RetryAfter);

      // Retries of zero or less disables retry and leaves the default retry count untouched.
      if (modelOptions.Retries > 0)
        clientOptions.Retry.Retries = modelOptions.Retries;

      clientOptions.RestClientOptions = modelOptions.RestClientOptions;

      if (useOAuth2Options)
        clientOptions.OAuth2Options = modelOptions.OAuth2Options;

      // If there is a custom signer define it after copying the options
      if (signer != null)
        modelOptions.RestClientOptions.Authorization.CustomSigner = signer(modelOptions);

      return clientOptions;
    }

    #endregion
  }
}
