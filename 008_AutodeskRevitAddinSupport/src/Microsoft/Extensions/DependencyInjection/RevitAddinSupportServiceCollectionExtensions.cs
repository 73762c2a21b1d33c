/*
 * Registers a Revit add-in's services in a dependency injection container. A public entry point
 * can add the Revit API UI and SSO UI adapters, then registers two singletons tied to the add-in's
 * own application type. It then chains private helpers that register internals, options, scoped
 * accessors and system adapters. Nearly every registration uses TryAdd, so anything the caller
 * registered earlier for the same service type is kept. Factory lambdas run on first resolution,
 * not at registration, so a factory may depend on services registered later in this chain.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Addin.Support.Model;
using Autodesk.Revit.Addin.Support.Mocking;
using Autodesk.Revit.API.Wrappers.ApplicationServices;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.SSONETUI.Wrappers;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Extension methods which register add-in support services for dependency injection.
/// </summary>
public static class RevitAddinSupportServiceCollectionExtensions
{
    /// <summary>
    /// Adds Add-in Support to the Services used for dependency injection.  This method also automatically adds the Revit API UI
    /// and SSO UI wrapper adapters.
    /// </summary>
    /// <typeparam name="TAddinApplicationType">Is a type of class that implements IExternalApplicationAdapter</typeparam>
    /// <param name="services">The service collection to which services will be added</param>
    /// <returns>The <paramref name="services"/> instance for convenient call chaining</returns>
    public static IServiceCollection AddRevitAddinSupport<TAddinApplicationType>(
        this IServiceCollection services)
        where TAddinApplicationType : IExternalApplicationAdapter
    {
        // This overload always adds the abstract adapters by passing true.
        return services.AddRevitAddinSupport<TAddinApplicationType>(true);
    }

    /// <summary>
    /// Adds Add-in Support to the Services used for dependency injection.
    /// </summary>
    /// <typeparam name="TAddinApplicationType">Is a type of class that implements IExternalApplicationAdapter</typeparam>
    /// <param name="services">The service collection to which services will be added</param>
    /// <param name="addAdapters">Indicates if the abstract adapters should be added, set false if using specific Revit version adapters in the parameter.
    /// If the value of this parameter is false, then the caller MUST add the appropriate adapters</param>
    /// <returns>The <paramref name="services"/> instance for convenient call chaining</returns>
    public static IServiceCollection AddRevitAddinSupport<TAddinApplicationType>(
            this IServiceCollection services,
            bool addAdapters
        )
        where TAddinApplicationType : IExternalApplicationAdapter
    {
        // Validates the collection before any registration is attempted.
        Check.IsNotNull(services, nameof(services));

        if (addAdapters)
        {
            services.AddRevitAPIUIAdapters();
            services.AddSSONETUIAdapters();
        }

        // The path is the location of the assembly that defines TAddinApplicationType, which is
        // the add-in's own file, not this library's. IFileVersionInfoFactory is only registered
        // later in AddMocks, which works because the lambda runs lazily.
        services.TryAddSingleton<IAddinInformationProvider>(
            sp => new AddinInformationProvider(
                typeof(TAddinApplicationType).Assembly.Location,
                sp.GetRequiredService<IFileVersionInfoFactory>()));
        // AssemblyQualifiedName is nullable, so the throw guards it. It fires when the service is
        // first resolved, not while services are being registered.
        services.TryAddSingleton<IBackgroundExternalEvent>(
            sp => new BackgroundExternalEvent(
                sp.GetRequiredService<IExternalEventStatic>(),
                typeof(TAddinApplicationType).AssemblyQualifiedName
                    ?? throw new InvalidOperationException("Should never happen, type of addin application adapter lacks a type name")));

        // Registers everything that does not depend on TAddinApplicationType.
        return services.AddRevitSupportShared();
    }


    private static IServiceCollection AddRevitSupportShared(this IServiceCollection services)
    {
        // Called on its own rather than chained, because its return value is not needed for the
        // chain that follows.
        services.AddJsonExtensions();
        // Each helper returns the same collection, so the order here only matters where two steps
        // TryAdd the same service type; the first one to register it wins.
        return services.AddRevitWpfSupport()
                        .AddRevitAddinSupportInternals()
                        .AddOptions()
                        .AddScopedContextAccessors()
                        .AddScopedDirectAccessors()
                        .AddMocks();
    }

    /// <summary>
    /// Stateless helpers are transient. The context and event-queue types are singletons, so a
    /// single instance is shared by every scope and holds the add-in-wide state that the scoped
    /// accessors read.
    /// </summary>
    internal static IServiceCollection AddRevitAddinSupportInternals(this IServiceCollection services)
    {
        services.TryAddTransient<IHelpLauncher, HelpLauncher>();
        services.TryAddTransient<IRevitCurrentUIApplicationProvider, RevitCurrentUIApplicationProvider>();
        services.TryAddTransient<IRevitCurrentApplicationProvider, RevitCurrentApplicationProvider>();
        services.TryAddTransient<IRevitCurrentControlledApplicationProvider, RevitCurrentControlledApplicationProvider>();
        services.TryAddTransient<IRevitActiveUIDocumentProvider, RevitActiveUIDocumentProvider>();
        services.TryAddTransient<IRevitVersionProvider, RevitVersionProvider>();
        services.TryAddTransient<ISimplisticJsonConfigurationParser, SimplisticJsonConfigurationParser>();
        services.TryAddTransient<IRevitEnvironmentProvider, RevitEnvironmentProvider>();
        services.TryAddTransient<ICountryCodeMap, CountryCodeMap>();
        services.TryAddTransient<IRevitExceptionDispatcher, RevitExceptionDispatcher>();
        services.TryAddSingleton<IRevitCurrentCommandContext, RevitCurrentCommandContext>();
        services.TryAddSingleton<IRevitUIControlledApplicationContext, RevitUIControlledApplicationContext>();
        services.TryAddSingleton<IRevitUIApplicationContext, RevitUIApplicationContext>();
        services.TryAddSingleton<IRevitEventQueue, RevitEventQueue>();
        services.TryAddSingleton<IScopedRevitEventQueue, ScopedRevitEventQueue>();
        services.TryAddSingleton<IConfigurationMerger, ConfigurationMerger>();
        // The merged configuration is built once, on first resolution, and the same root is then
        // reused for the container's lifetime.
        services.TryAddSingleton<IConfigurationRoot>(sp =>
        {
            var merger = sp.GetRequiredService<IConfigurationMerger>();
            return merger.BuildMergedConfiguration();
        });
        // Scoped, so each scope gets its own main-window accessor instance.
        services.TryAddScoped<IRevitMainWindowAccessor, RevitMainWindowAccessor>();
        return services;
    }

    /// <summary>
    /// Bridges the singleton contexts into scopes. Each scope reads the context's Current value
    /// once, on first resolution, and keeps that instance for the rest of the scope even if the
    /// singleton's Current later changes.
    /// </summary>
    private static IServiceCollection AddScopedContextAccessors(this IServiceCollection services)
    {
        services.TryAddScoped<IRevitCurrentCommandData>(sp =>
        {
            var revitCommandContext = sp.GetRequiredService<IRevitCurrentCommandContext>();
            return revitCommandContext.Current;
        });
        services.TryAddScoped<IRevitCurrentUIControlledApplication>(sp =>
        {
            var revitUIControlledApplicationContext = sp.GetRequiredService<IRevitUIControlledApplicationContext>();
            return revitUIControlledApplicationContext.Current;
        });
        services.TryAddScoped<IRevitCurrentUIApplication>(sp =>
        {
            var revitUIApplicationContext = sp.GetRequiredService<IRevitUIApplicationContext>();
            return revitUIApplicationContext.Current;
        });
        return services;
    }


    /// <summary>
    /// Thin adapters over the file system, environment, process, clock and culture. Because they
    /// use TryAdd, a test can register substitutes before calling AddRevitAddinSupport.
    /// </summary>
    private static IServiceCollection AddMocks(this IServiceCollection services)
    {
        services.TryAddSingleton<IFileInfoFactory, FileInfoFactory>();
        services.TryAddSingleton<IDirectoryInfoFactory, DirectoryInfoFactory>();
        services.TryAddSingleton<IEnvironment, EnvironmentAdapter>();
        services.TryAddSingleton<IDirectory, DirectoryAdapter>();
        services.TryAddSingleton<IFile, FileAdapter>();
        services.TryAddSingleton<IFileVersionInfoFactory, FileVersionInfoFactory>();
        services.TryAddSingleton<IProcess, ProcessAdapter>();
        services.TryAddSingleton<IDateTimeOffset, DateTimeOffsetAdapter>();
        services.TryAddSingleton<ICulture, CultureAdapter>();
        return services;
    }

    /// <summary>
    /// Exposes the wrapped Revit objects directly to consumers. For example, resolving
    /// IExternalCommandData first resolves IRevitCurrentCommandData, which reads
    /// IRevitCurrentCommandContext.Current, and then takes that object's own Current. A null at
    /// either step ends up at the Check call.
    /// </summary>
    private static IServiceCollection AddScopedDirectAccessors(this IServiceCollection services)
    {
        services.TryAddScoped<IExternalCommandData>(sp =>
        {
            // GetService rather than GetRequiredService, so a missing registration becomes a null
            // that the Check below reports under the name existingCommandData.
            var contextData = sp.GetService<IRevitCurrentCommandData>();
            var existingCommandData = contextData?.Current;
            Check.IsNotNull(existingCommandData, nameof(existingCommandData));
            return existingCommandData;
        });
        services.TryAddScoped<IUIControlledApplication>(sp =>
        {
            // Same pattern as above: the scoped context from AddScopedContextAccessors is
            // unwrapped to its ControlledApplication.
            var contextData = sp.GetService<IRevitCurrentUIControlledApplication>();
            var currentApp = contextData?.ControlledApplication;
            Check.IsNotNull(currentApp, nameof(currentApp));
            return currentApp;
        });
        services.TryAddScoped<IUIApplication>(sp =>
        {
            // Unlike the two accessors above, this one goes through a transient provider rather
            // than the scoped context.
            var revitApp = sp.GetRequiredService<IRevitCurrentUIApplicationProvider>();
            var currentApp = revitApp.Current;
            Check.IsNotNull(currentApp, nameof(currentApp));
            return currentApp;
        });

        services.TryAddScoped<IApplication>(sp =>
        {
            var revitApp = sp.GetRequiredService<IRevitCurrentApplicationProvider>();
            var currentApp = revitApp.Current;
            Check.IsNotNull(currentApp, nameof(currentApp));
            return currentApp;
        });

        services.TryAddScoped<IUIDocument>(sp =>
        {
            // The provider's Active document is captured once per scope, so a scope outlives any
            // later change of the active document.
            var uiDocProvider = sp.GetRequiredService<IRevitActiveUIDocumentProvider>();
            var currentApp = uiDocProvider.Active;
            Check.IsNotNull(currentApp, nameof(currentApp));
            return currentApp;
        });

        return services;
    }
}
