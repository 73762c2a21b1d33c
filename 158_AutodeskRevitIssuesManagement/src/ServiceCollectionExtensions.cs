/*
 * Registers the add-in's services in a Microsoft dependency injection container, with
 * AddAddinDependencies as the public entry point that calls the other extension methods and then
 * adds the add-in's own singletons. Most registrations use TryAdd, so a registration made earlier
 * for the same service type wins and the later one is skipped. AddForgeClient sets up two kinds of
 * HTTP client: a Forge DM client configured through ForgeDmThreeLeggedOptions and a pipeline, and
 * four generated typed clients built with IHttpClientBuilder. Both kinds take their base address
 * from IApiOptions.ForgeApiUri and their token from IRevitSso, and both add a request-id header
 * through the shared IRequestIdHeaderFormatter. Several factories look up their dependencies from
 * the service provider only when they run, so those dependencies can be registered later in
 * AddAddinDependencies.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using Autodesk.AccIssuesV1.Generated.Client;
using Autodesk.ConstructionDocsV3.Generated.Client;
using Autodesk.DesktopConnector.API;
using Autodesk.Extensions;
using Autodesk.Extensions.Http.TokenAuth;
using Autodesk.Extensions.Mocking;
using Autodesk.Forge.Dm.Client;
using Autodesk.Http;
using Autodesk.Http.Pipeline;
using Autodesk.Nucleus.CoordinationApp.Client.V1;
using Autodesk.Oss.Generated.Client;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Browsing.WV2;
using Autodesk.Revit.Issues.Management.Commands;
using Autodesk.Revit.Issues.Management.Configuration;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Logging;
using Autodesk.Revit.Issues.Management.Sso;
using Autodesk.Serilog.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Web.WebView2.Core;

using Serilog;
using Serilog.Configuration;

namespace Autodesk.Revit.Issues.Management;

/// <summary>
/// Dependency Injection extensions.
/// </summary>
[ExcludeFromCodeCoverage]
public static class ServiceCollectionExtensions
{
    // Creating the web browser
    private static IServiceCollection AddWebBrowser(this IServiceCollection services)
    {
        // Rejects a null collection before anything is registered.
        Check.IsNotNull(services, nameof(services));

        // The browser control and callback factory are singletons, one instance per container,
        // while the host objects below are scoped, so each service scope created from the provider
        // gets its own instance.
        services.TryAddSingleton<IIssuesWebBrowserControl, IssuesWebBrowserControl>();
        services.TryAddSingleton<IWebBrowserCallbackFactory, WebBrowserCallbackFactory>();
        services.TryAddScoped<IAuthorizationHostObject, AuthorizationHostObject>();
        services.TryAddScoped<INotificationHostObject, NotificationHostObject>();
        services.TryAddScoped<IIssuesPaneHostObject, IssuesPaneHostObject>();
        services.TryAddScoped<IShowDialogsHostObject, ShowDialogsHostObject>();
        services.TryAddScoped<IAddinInformationHostObject, AddinInformationHostObject>();
        services.TryAddScoped<INewBrowserHostObject, NewBrowserHostObject>();
        services.TryAddScoped<IActiveModelHostObject, ActiveModelHostObject>();
        services.TryAddScoped<IPushPinModificationHostObject, PushPinHostObject>();
        services.TryAddScoped<ICreateIssueHostObject, CreateIssueHostObject>();
        services.TryAddScoped<ICreatingIssueHostObject, CreatingIssueHostObject>();
        services.TryAddScoped<IGlobalSettingsHostObject, GlobalSettingsHostObject>();
        services.TryAddScoped<IViewSettingsHostObject, ViewSettingsHostObject>();
        services.TryAddScoped<IAssociatedModelsHostObject, AssociatedModelsHostObject>();

        // Returning the same collection lets calls be chained.
        return services;
    }

    /// <summary>
    /// Adds option bindings (via <see cref="IOptions{TOptions}"/>) for all available configuration sources.
    /// </summary>
    /// <param name="services">Service collection to operate on.</param>
    /// <returns>The service collection.</returns>
    public static IServiceCollection AddOptions(this IServiceCollection services)
    {
        // The startup file is registered under the name "first", and StartupOptions below is bound
        // under that same name, while the data and UI files are both registered under "second".
        services.ConfigureAddinOptionsJsonFile("first", "settings.startup.json");

        // settings.data.<...>.json
        services.ConfigureAddinOptionsJsonFile(
            "second",
            sp => $"settings.data.{sp.GetRequiredService<IAddinDataEnvironmentProvider>().Current.ToString().ToLowerInvariant()}.json");

        // settings.ui.<...>.json
        services.ConfigureAddinOptionsJsonFile(
            "second",
            sp => $"settings.ui.{sp.GetRequiredService<IAddinUIEnvironmentProvider>().Current.ToString().ToLowerInvariant()}.json");

        // add the StartupOptions
        services.BindOptionsToSection<StartupOptions>("first", "Startup");

        // These three options types use the overload without a name argument, unlike
        // StartupOptions, which is tied to "first".
        services.BindOptionsToSection<BrowserOptions>("Browser");
        services.BindOptionsToSection<Forge.ApiOptions>("Api");
        services.BindOptionsToSection<HelpOptions>("Help");

        return services;
    }

    /// <summary>
    /// Registers the Forge DM client, the four generated REST clients and the uploaders and
    /// ForgeClient that build on them.
    /// </summary>
    public static IServiceCollection AddForgeClient(this IServiceCollection serviceCollection)
    {
        Check.IsNotNull(serviceCollection, nameof(serviceCollection));

        // Used as the user-agent product name by both the Forge DM pipeline and the generated
        // clients.
        const string appName = "Autodesk.Bim360.Revit.Issues.Remote";

        // One formatter, built from the GUID source, the Revit year and the add-in file version,
        // is shared by the DM pipeline handler and RequestIdHeaderMessageHandler.
        serviceCollection.TryAddSingleton<IRequestIdHeaderFormatter>(
            sp =>
            {
                var infoProvider = sp.GetRequiredService<IAddinInformationProvider>();
                var versionProvider = sp.GetRequiredService<IRevitVersionProvider>();
                return new RequestIdHeaderFormatter(sp.GetRequiredService<IGuid>(), versionProvider.RevitYear, infoProvider.FileVersion);
            });

        // Exposes the bound ApiOptions value as a singleton; IOptions<T>.Value is built once, so
        // later changes to the settings files are not seen through it.
        serviceCollection.TryAddSingleton<IApiOptions>(
            sp =>
            {
                return sp.GetRequiredService<IOptions<Forge.ApiOptions>>()
                    .Value;
            });

        // The dependencies are resolved when this configurator is created, and the inner lambda
        // runs when the default-named ForgeDmThreeLeggedOptions are first built.
        serviceCollection.TryAddSingleton<IConfigureOptions<ForgeDmThreeLeggedOptions>>(
            sp =>
            {
                var tokenProv = sp.GetRequiredService<IRevitSso>();
                var logger = sp.GetRequiredService<IHttpLogging>();
                var addinInfoProvider = sp.GetRequiredService<IAddinInformationProvider>();
                var configProvider = sp.GetRequiredService<IApiOptions>();
                var requestIdHeaderFormatter = sp.GetRequiredService<IRequestIdHeaderFormatter>();

                return new ConfigureNamedOptions<ForgeDmThreeLeggedOptions>(
                    Options.DefaultName,
                    options =>
                    {
                        // ForgeApiUri must be an absolute URI; only its scheme, host and port are
                        // used, so any path in it is dropped for this client.
                        var uri = new Uri(configProvider.ForgeApiUri);
                        // Only the scheme, host and port of ForgeApiUri reach the client, and a
                        // default port becomes null; for example, https with port 443 gives a null
                        // Port, while port 8443 is kept as 8443.
                        options.RestClientOptions = new RestClientOptions {

                            Host = new UriFragment {
                                Scheme = uri.Scheme,
                                Host = uri.Host,
                                Port = uri.IsDefaultPort ? null : uri.Port
                            },
                            ConnectionLimit = 10
                        };


                        // When the client asks for its token to be invalidated, the SSO token is
                        // refreshed.
                        options.DesktopTokenInvalidate = tokenProv.RefreshToken;
                        // The argument is ignored; a null token throws, so the request fails
                        // instead of going out without credentials.
                        options.DesktopTokenProvider = _ => {
                            string token = tokenProv.GetToken() ?? throw new InvalidOperationException("Attempted to make HTTP request with null token");
                            return Task.FromResult(token);
                        };

                        // Adds the user agent, connection lifetime, request-id handler and retry
                        // and circuit logging that the DM pipeline shares.
                        AddDefaultsToHttpPipelineForAutodeskHttpStyleClients(options.RestClientOptions, requestIdHeaderFormatter, logger, appName, addinInfoProvider.InformationVersion);

                    });
            });

        // Registers the DM client that consumes the options configured above.
        serviceCollection.AddForgeDmClientThreeLegged();
        // Registered as transient because handlers added with AddHttpMessageHandler<T> must be
        // transient, as the client factory creates a new handler for each handler chain it builds.
        serviceCollection.AddTransient<RequestIdHeaderMessageHandler>(sp =>
        {
            var requestIdHeaderFormatter = sp.GetRequiredService<IRequestIdHeaderFormatter>();
            var logger = sp.GetRequiredService<ILogger<RequestIdHeaderMessageHandler>>();
            var versionProvider = sp.GetRequiredService<IRevitVersionProvider>();
            return new RequestIdHeaderMessageHandler(versionProvider.RevitYear, requestIdHeaderFormatter, logger);
        });

        // Relative resolution against ForgeApiUri depends on its trailing slash: a base path of
        // /api/ gives /api/bim360/coordinationapp/, but /api gives /bim360/coordinationapp/
        // because its last segment is replaced; the trailing slash on each fragment keeps request
        // paths appended below it.
        AddDefaultsForGeneratedClients(
            serviceCollection.AddHttpClient<ICoordinationAppClientV1, CoordinationAppClientV1>(
                (sp, client) =>
                {
                    var config = sp.GetRequiredService<IApiOptions>();
                    client.BaseAddress = new Uri(new Uri(config.ForgeApiUri), "bim360/coordinationapp/");
                }),
            appName);

        AddDefaultsForGeneratedClients(
            serviceCollection.AddHttpClient<IAccIssuesV1Client, AccIssuesV1Client>(
                (sp, client) =>
                {
                    var config = sp.GetRequiredService<IApiOptions>();
                    // The issues path takes a configurable segment; for example, an
                    // IssuesApiUriFragment of "issues" gives construction/issues/v1/ under
                    // ForgeApiUri.
                    client.BaseAddress = new Uri(new Uri(config.ForgeApiUri), $"construction/{config.IssuesApiUriFragment}/v1/");
                }),
            appName);

        AddDefaultsForGeneratedClients(
            serviceCollection.AddHttpClient<IConstructionDocsV3Client, ConstructionDocsV3Client>(
                (sp, client) =>
                {
                    var config = sp.GetRequiredService<IApiOptions>();
                    client.BaseAddress = new Uri(new Uri(config.ForgeApiUri), "dm/v2/");
                }),
            appName);

        AddDefaultsForGeneratedClients(
            serviceCollection.AddHttpClient<IOssClient, OssClient>(
                (sp, client) =>
                {
                    var config = sp.GetRequiredService<IApiOptions>();
                    client.BaseAddress = new Uri(new Uri(config.ForgeApiUri), "oss/");
                }),
                appName);


        // These two use AddSingleton rather than TryAdd, so they are added even if the interfaces
        // are already registered, and a single resolution returns the last one added.
        serviceCollection.AddSingleton<IOssUploader, OssUploader>();
        serviceCollection.AddSingleton<IIssueSnapshotUploader, IssueSnapshotUploader>();

        serviceCollection.TryAddSingleton<IForgeClient, ForgeClient>();

        return serviceCollection;
    }

    /// <summary>
    /// Applies the token, user agent and request-id handler to each generated typed client.
    /// </summary>
    private static void AddDefaultsForGeneratedClients(this IHttpClientBuilder builder, string appName)
    {
        builder
            .AddTokenAuthentication((IServiceProvider sp) =>
            {
                var provider = sp.GetRequiredService<IRevitSso>();
                // Reads the SSO token when the header is built and throws on null rather than
                // sending an empty Bearer value.
                string token = provider.GetToken() ?? throw new InvalidOperationException("Attempted to make HTTP request with null token");
                return new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            })
            .ConfigureHttpClient((sp, client) =>
            {
                var informationProvider = sp.GetRequiredService<IAddinInformationProvider>();
                // Produces a product/version user-agent entry, for example the app name followed
                // by "/" and the add-in's information version.
                client.DefaultRequestHeaders.UserAgent.Add(new System.Net.Http.Headers.ProductInfoHeaderValue(appName, informationProvider.InformationVersion));
            })
            .AddHttpMessageHandler<RequestIdHeaderMessageHandler>();
    }

    /// <summary>
    /// Applies the shared defaults to the DM client's pipeline options; the logger passed in is the
    /// IHttpLogging singleton.
    /// </summary>
    private static void AddDefaultsToHttpPipelineForAutodeskHttpStyleClients(PipelineOptions restClientOptions, IRequestIdHeaderFormatter requestIdHeaderFormatter, IHttpLogging logger, string appName, string appInformationVersion)
    {
        // prevent DNS caching issues when the service is fronted by a global load balancer
        restClientOptions.PooledConnectionLifetime = TimeSpan.FromSeconds(55);

        restClientOptions.UserAgent = new UserAgentInfo
        {
            App = appName,
            Version = appInformationVersion
        };

        // For each pipeline built, inserts the request-id handler ahead of the OpenTracing
        // handler, taking its logger from the pipeline's own service provider.
        restClientOptions.PipelineModifiers
            .Add((pipeline, lsp) =>
                {
                    pipeline.AddHandlerBefore<Http.Tracing.OpenTracingHandler>(new AutodeskHttpClientRequestIdHandler(requestIdHeaderFormatter, lsp.GetRequiredService<ILoggerFactory>().CreateLogger<AutodeskHttpClientRequestIdHandler>()));
                });

        restClientOptions
            .PipelinePostBuildConfigurator
            .Add((pipeline, _) =>
            {
                // Subscribes the HTTP logger to retry and circuit-breaker events once the pipeline
                // has been built.
                pipeline.Retriers.Retrying += logger.LogRetry;
                pipeline.Circuits.BreakerOpened += logger.LogCircuitBreakerOpened;
                pipeline.Circuits.BreakerOpenedHalfway += logger.LogCircuitBreakerOpenedHalfway;
                pipeline.Circuits.BreakerReset += logger.LogCircuitBreakerReset;
            });

        restClientOptions
            .PipelineTeardownConfigurator
            .Add(pipeline =>
            {
                // Removes each handler added after the build, in reverse order, so a torn-down
                // pipeline stops reporting to the logger; an event added to one list must be added
                // to the other too.
                pipeline.Circuits.BreakerReset -= logger.LogCircuitBreakerReset;
                pipeline.Circuits.BreakerOpenedHalfway -= logger.LogCircuitBreakerOpenedHalfway;
                pipeline.Circuits.BreakerOpened -= logger.LogCircuitBreakerOpened;
                pipeline.Retriers.Retrying -= logger.LogRetry;
            });

    }

    /// <summary>
    /// Registers everything the add-in's application adapter needs: options, logging, the cloud
    /// clients, the browser and its host objects, and the add-in's own services.
    /// </summary>
    public static IServiceCollection AddAddinDependencies(this IServiceCollection services)
    {
        // Rejects a null collection before anything is registered.
        Check.IsNotNull(services, nameof(services));

        // Options come first; their file-name factories resolve the environment providers
        // registered further down only when they run.
        services.AddOptions();
        services.AddLogging();
        services.AddWebBrowser();
        services.AddForgeClient();
        // A named client with no configuration, so it gets none of the token, user-agent or
        // request-id defaults the generated clients have.
        services.AddHttpClient(OssUploader.S3UploadClientIdentifier);

        services.TryAddSingleton<ITime, Time>();
        services.TryAddSingleton<IGuid, GuidFactory>();
        services.TryAddSingleton<IConciseLogFormatterFactory, ConciseLogFormatterFactory>();
        // This formatter is the one the journal sink below uses; the logger passes events at Debug
        // level and above, batched with default BatchingOptions.
        services.TryAddSingleton<global::Serilog.Formatting.ITextFormatter, LogTextFormatter>();
        // The add-in's log goes to the host's journal in batches, through the journal comment event.
        services.TryAddSingleton<global::Serilog.ILogger>(sp => new LoggerConfiguration()
            .MinimumLevel.Debug()
            .WriteTo.Sink(new JournalLogger(sp.GetRequiredService<IScopedRevitEventQueue>(), sp.GetRequiredService<global::Serilog.Formatting.ITextFormatter>()), new global::Serilog.Configuration.BatchingOptions())
            .CreateLogger());

        // One UIApplicationProvider instance is shared by both interfaces, so the object
        // initialised through IUIApplicationProviderInitializer is the same one read through
        // IUIApplicationProvider; registering each interface against the concrete type would
        // create separate instances.
        services.TryAddSingleton<UIApplicationProvider>();
        services.TryAddSingleton<IUIApplicationProvider>(sp => sp.GetRequiredService<UIApplicationProvider>());
        services.TryAddSingleton<IUIApplicationProviderInitializer>(sp => sp.GetRequiredService<UIApplicationProvider>());
        // In the same way, the browser and the host-object accessor resolve to one
        // IssuesWebBrowser instance.
        services.TryAddSingleton<IssuesWebBrowser>();
        services.TryAddSingleton<IIssuesWebBrowser>(sp => sp.GetRequiredService<IssuesWebBrowser>());
        services.TryAddSingleton<IIssuesHostObjectAccessor>(sp => sp.GetRequiredService<IssuesWebBrowser>());
        // Created through a factory lambda, so the facade is built on first resolution with its
        // parameterless constructor.
        services.TryAddSingleton<DesktopConnector.IDesktopConnectorFacade>(_ => new DesktopConnector.DesktopConnectorFacade());
        // Open generic registration: each closed key and value type pair gets its own singleton
        // cache.
        services.TryAddSingleton(typeof(Caching.IExpensiveLookupCache<,>), typeof(Caching.ExpensiveLookupCache<,>));
        // The command-binding list holds one binding, built with ActivatorUtilities so its
        // constructor dependencies come from the provider without registering the binding type
        // itself.
        services.TryAddSingleton<IList<IIssuesCmdBinding>>(sp => new List<IIssuesCmdBinding>
        {
            ActivatorUtilities.CreateInstance<ToggleIssuesPaneCmdBinding>(sp)
        });

        // Each remaining line maps one interface to one singleton implementation; because these
        // use TryAdd, a substitute registered earlier, for example in tests, is kept.
        services.TryAddSingleton<IApplicationState, ApplicationState>();
        services.TryAddSingleton<Background.IBackgroundQueue, Background.BackgroundQueue>();
        services.TryAddSingleton<IAssociatedModelsHostObjectImpl, AssociatedModelsHostObjectImpl>();
        services.TryAddSingleton<IAssociatedModelsWebBrowserOptions, AssociatedModelsWebBrowserOptions>();
        services.TryAddSingleton<ICommonWebBrowserOptions, CommonWebBrowserOptions>();
        services.TryAddSingleton<IDialogWebBrowserControlFactory, DialogWebBrowserControlFactory>();
        services.TryAddSingleton<IIssueCreatingModeWebBrowserOptions, IssueCreatingModeWebBrowserOptions>();
        services.TryAddSingleton<IIssuePickingModeWebBrowserOptions, IssuePickingModeWebBrowserOptions>();
        services.TryAddSingleton<IIssuesModeChanger, IssuesModeChanger>();
        services.TryAddSingleton<IIssuesWebBrowserOptions, IssuesWebBrowserOptions>();
        services.TryAddSingleton<IPushPinModificationHostObjectImpl, PushPinModificationHostObjectImpl>();
        services.TryAddSingleton<ISharedHostObjectImpl, SharedHostObjectImpl>();
        services.TryAddSingleton<IShowDialogHostObjectImpl, ShowDialogHostObjectImpl>();
        services.TryAddSingleton<ITemplateProvider, TemplateProvider>();
        services.TryAddSingleton<IViewSettingsHostObjectImpl, ViewSettingsHostObjectImpl>();
        services.TryAddSingleton<IViewSettingsWebBrowserOptions, ViewSettingsWebBrowserOptions>();
        services.TryAddSingleton<Caching.IDocumentModelInfoMap, Caching.DocumentModelInfoMap>();
        services.TryAddSingleton<Caching.IRegionCache, Caching.RegionCache>();
        services.TryAddSingleton<Caching.IRegionLookup, Caching.RegionLookup>();
        services.TryAddSingleton<Caching.ITwoDimensionalViewableTransformsCache, Caching.TwoDimensionalViewableTransformsCache>();
        services.TryAddSingleton<Caching.ITwoDimensionalViewableTransformsLookup, Caching.TwoDimensionalViewableTransformsLookup>();
        services.TryAddSingleton<Caching.IViewableIdentifiersCache, Caching.ViewableIdentifiersCache>();
        services.TryAddSingleton<Caching.IViewableIdentifiersLookup, Caching.ViewableIdentifiersLookup>();
        // These are the providers that AddOptions resolves to build the data and UI settings file
        // names.
        services.TryAddSingleton<IAddinDataEnvironmentProvider, AddinDataEnvironmentProvider>();
        services.TryAddSingleton<IAddinUIEnvironmentProvider, AddinUIEnvironmentProvider>();
        services.TryAddSingleton<IHelpLinkProvider, HelpLinkProvider>();
        services.TryAddSingleton<Eventing.IRequestCoordinator, Eventing.RequestCoordinator>();
        services.TryAddSingleton<Eventing.IRequestHandlerFactory, Eventing.RequestHandlerFactory>();
        // The same IHttpLogging instance receives the DM pipeline's retry and circuit events.
        services.TryAddSingleton<IHttpLogging, HttpLogging>();
        services.TryAddSingleton<ITwoDimensionalViewablePushPinCalculator, TwoDimensionalViewablePushPinCalculator>();
        services.TryAddSingleton<Helpers.ICustomViewManager, Helpers.CustomViewManager>();
        services.TryAddSingleton<Helpers.IDispatcherAdapter, Helpers.DispatcherAdapter>();
        services.TryAddSingleton<Helpers.IDispatcherProvider, Helpers.DispatcherProvider>();
        services.TryAddSingleton<Helpers.IHelpLauncher, Helpers.HelpLauncher>();
        services.TryAddSingleton<Helpers.IModelUnitsProvider, Helpers.ModelUnitsProvider>();
        services.TryAddSingleton<Helpers.IPathAdapter, Helpers.PathAdapter>();
        services.TryAddSingleton<Helpers.IViewHelpers, Helpers.ViewHelpers>();
        services.TryAddSingleton<IImageHelper, ImageHelper>();
        services.TryAddSingleton<IssueCreation.ICreateIssueSnapshotter, IssueCreation.CreateIssueSnapshotter>();
        services.TryAddSingleton<IssueCreation.ICreateIssueStatusChecker, IssueCreation.CreateIssueStatusChecker>();
        services.TryAddSingleton<IssueCreation.IIssueCreatableSelectionFilter, IssueCreation.IssueCreatableSelectionFilter>();
        services.TryAddSingleton<IssueCreation.IIssueCreationSequencer, IssueCreation.IssueCreationSequencer>();
        services.TryAddSingleton<IssueCreation.IIssueCreator, IssueCreation.IssueCreator>();
        services.TryAddSingleton<IssueCreation.INewIssueAttributesConverter, IssueCreation.NewIssueAttributesConverter>();
        services.TryAddSingleton<IssueCreation.IPublishedViewChecker, IssueCreation.PublishedViewChecker>();
        services.TryAddSingleton<IssueCreation.IPushPinViewClearer, IssueCreation.PushPinViewClearer>();
        services.TryAddSingleton<IssueCreation.IReferencePicker, IssueCreation.ReferencePicker>();
        services.TryAddSingleton<IssueCreation.IRevitCloudCameraConverter, IssueCreation.RevitCloudCameraConverter>();
        services.TryAddSingleton<IModelCollectionJsonProvider, ModelCollectionJsonProvider>();
        services.TryAddSingleton<ModelProvision.ICloudPropsLoader, ModelProvision.CloudPropsLoader>();
        services.TryAddSingleton<ModelProvision.IDesktopConnectorPropsLoader, ModelProvision.DesktopConnectorPropsLoader>();
        services.TryAddSingleton<ModelProvision.IDocumentViewContextValidator, ModelProvision.DocumentViewContextValidator>();
        services.TryAddSingleton<IModelCollectionProvider, ModelProvision.ModelCollectionProvider>();
        services.TryAddSingleton<ModelProvision.IModelErrorsFactory, ModelProvision.ModelErrorsFactory>();
        services.TryAddSingleton<ModelProvision.IModelInfoLoadingSequencer, ModelProvision.ModelInfoLoadingSequencer>();
        services.TryAddSingleton<ModelProvision.IModelPropsSanitiser, ModelProvision.ModelPropsSanitiser>();
        services.TryAddSingleton<ModelProvision.IPropsProvider, ModelProvision.PropsProvider>();
        services.TryAddSingleton<ModelProvision.IRelatedDataCache, ModelProvision.RelatedDataCache>();
        services.TryAddSingleton<ModelProvision.IViewActivatedSequencer, ModelProvision.ViewActivatedSequencer>();
        services.TryAddSingleton<Persistence.IUserDataPersister, Persistence.UserDataPersister>();
        services.TryAddSingleton<PushPins.IPushPinDrawingCoordinator, PushPins.PushPinDrawingCoordinator>();
        services.TryAddSingleton<PushPins.IDrawPushPinsSequencer, PushPins.DrawPushPinsSequencer>();
        services.TryAddSingleton<PushPins.IPushPin2DAccPositionProvider, PushPins.PushPin2DAccPositionProvider>();
        services.TryAddSingleton<PushPins.IPushPinChangeCalculator, PushPins.PushPinChangeCalculator>();
        services.TryAddSingleton<PushPins.IPushPinConverter, PushPins.PushPinConverter>();
        services.TryAddSingleton<PushPins.IPushPinCoordinator, PushPins.PushPinCoordinator>();
        services.TryAddSingleton<PushPins.IPushPinToDrawOnView2DCalculator, PushPins.PushPinToDrawOnView2DCalculator>();
        services.TryAddSingleton<PushPins.ISetAllPushPinsCoordinator, PushPins.SetAllPushPinsCoordinator>();
        services.TryAddSingleton<PushPins.IVisibleToDrawablePushPinConverter, PushPins.VisibleToDrawablePushPinConverter>();
        // The SSO singleton supplies the tokens for both the DM client and the generated clients.
        services.TryAddSingleton<IRevitSso, RevitSso>();
        services.TryAddSingleton<ITaskFactory, TaskFactory>();
        // Push pins are drawn through the temporary graphics drawer.
        services.TryAddSingleton<PushPins.IPushPinDrawer, TemporaryGraphics.PushPinTemporaryGraphicsDrawer>();
        services.TryAddSingleton<APIUI.Wrappers.ITemporaryGraphicsHandler, TemporaryGraphics.TemporaryGraphicsHandler>();
        services.TryAddSingleton<UI.IAssociatedModelsDialogSettingsFactory, UI.AssociatedModelsDialogSettingsFactory>();
        services.TryAddSingleton<UI.IBrowserDialogFactory, UI.BrowserDialogFactory>();
        services.TryAddSingleton<UI.IBrowserDialogLookup, UI.BrowserDialogLookup>();
        services.TryAddSingleton<UI.IIssuesPane, UI.IssuesPane>();
        services.TryAddSingleton<UI.IIssuesPanePage, UI.IssuesPanePage>();
        services.TryAddSingleton<UI.IRevitUiConfigurator, UI.RevitUiConfigurator>();
        services.TryAddSingleton<UI.IRiaDockabledPaneDataConfigurator, UI.RiaDockablePaneDataConfigurator>();
        services.TryAddSingleton<UI.IViewSettingsDialogSettingsFactory, UI.ViewSettingsDialogSettingsFactory>();
        services.TryAddSingleton<Views.IPushPinViewActivator, Views.PushPinViewActivator>();

        // Returning the same collection lets calls be chained.
        return services;
    }
}
