using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Extensions;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using Microsoft.Extensions.DependencyInjection;
using UI = Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Abstract Revit application for implementing <see cref="UI.IExternalApplication"/>
/// in the Revit API using the wrapper API and DI
/// </summary>
/// <typeparam name="TApplication">The type of the application adapter</typeparam>
[ExcludeFromCodeCoverage]
public abstract class RevitApplication<TApplication> : UI.IExternalApplication, IRevitApplication
    where TApplication : IExternalApplicationAdapter
{
    /// <summary>
    /// Builds the services for the application
    /// </summary>
    /// <param name="services">The service collection</param>
    /// <param name="startupApp">The startup application</param>
    /// <returns>The service collection</returns>
    protected abstract IServiceCollection AddServices(IServiceCollection services, UI.UIControlledApplication startupApp);

    /// <summary>
    /// Initialises the service provider after it is built, but before the application adapter is constructed
    /// </summary>
    /// <param name="serviceProvider">The service provider</param>
    protected abstract void InitialiseServiceProvider(IServiceProvider serviceProvider);

    /// <summary>
    /// This is null until OnStartup has built the provider, and the ServiceProvider getter throws
    /// while it is null.
    /// </summary>
    private IServiceProvider _provider;

    /// <summary>
    /// Access the built service provider. Revit will provide you with a command data containing
    /// the service provider but this is linked to a given UIApplication. To access registered services
    /// and all the other plugins use this provider. To access the Revit API UI you need to use
    /// the command data. If you want to use the command data to create your own service provider instead 
    /// of using this, then use the 
    /// <seealso cref="ServiceProviderExtensions.Create{T}(IServiceProvider,object[])"/> method
    /// </summary>
    protected IServiceProvider ServiceProvider
    {
        get
        {
            if (_provider == null)
            {
                throw new InvalidOperationException("Do not access the service provider before building it");
            }

            return _provider;
        }
        private set => _provider = value;
    }

    private TApplication _application;

    /// <summary>
    /// The application adapter, constructed on startup
    /// </summary>
    protected TApplication Application
    {
        get
        {
            if (_application == null)
            {
                throw new InvalidOperationException("Do not access the application adapter before constructing it");
            }

            return _application;
        }
        private set => _application = value;
    }

    private UIControlledApplicationAdapter _uiControlledApplication;

    /// <summary>
    /// The Revit provided API haneld to OnStartup
    /// </summary>
    /// <param name="application">The API handle</param>
    /// <returns>The result of the handling</returns>
    /// <exception cref="InvalidOperationException"> is thrown if the user manufactures a handle and calls this method</exception>
    public UI.Result OnStartup(UI.UIControlledApplication application)
    {
        var services = new ServiceCollection();

        // Add-in services are registered first, then the wrapper and support registrations, so
        // with the default container the later registrations win when a service is resolved
        // singly.
        AddServices(services, application);

        services.AddRevitAPIUIAdapters();

        services.AddRevitAddinSupport<TApplication>();

        ServiceProvider = services.BuildServiceProvider();

        // This runs before the adapter is created, so any set-up it does can be seen from the
        // adapter's constructor.
        InitialiseServiceProvider(ServiceProvider);

        // Since we only have this temporary app here we still need to dispose of it

        _uiControlledApplication = new UIControlledApplicationAdapter(
            application,
            ServiceProvider.GetRequiredService<IViewFactory>());

        // Set the current application context for construction of the plugin
        IRevitUIControlledApplicationContext revitApplicationContext = ServiceProvider.GetRequiredService<IRevitUIControlledApplicationContext>();
        // The controlled application is only pushed for construction and OnStartup, and is popped
        // again when this using block ends.
        using (revitApplicationContext.PushCurrentApplication(new RevitCurrentUIControlledApplication(_uiControlledApplication)))
        {
            Application = ServiceProvider.Create<TApplication>();
            Result result = Application.OnStartup();

            return result.ToRevit();
        }
    }

    /// <summary>
    /// The Revit provided API haneld to OnShutdown
    /// </summary>
    /// <param name="application">The API handle</param>
    /// <returns>The result of the handling</returns>
    /// <exception cref="InvalidOperationException"> is thrown if the user manufactures a handle and calls this method</exception>
    public UI.Result OnShutdown(UI.UIControlledApplication application)
    {
        // The same controlled-application adapter created at startup is pushed again, so
        // OnShutdown sees the same context that OnStartup did.
        IRevitUIControlledApplicationContext revitApplicationContext = ServiceProvider.GetRequiredService<IRevitUIControlledApplicationContext>();
        Result result;
        using (revitApplicationContext.PushCurrentApplication(new RevitCurrentUIControlledApplication(_uiControlledApplication)))
        {
            result = Application.OnShutdown();
        }

        // The adapter is disposed only after OnShutdown has returned, because the pushed context
        // still refers to it while the shutdown runs.
        _uiControlledApplication.Dispose();
        (ServiceProvider as IDisposable)?.Dispose();

        return result.ToRevit();
    }

    /// <summary>
    /// Creates the requested command
    /// </summary>
    /// <param name="commandData">The Revit command data from the Revit API handle method</param>
    /// <typeparam name="T">The type of the command</typeparam>
    /// <returns>The created command in a scoped object which manages DI the lifetimes</returns>
    public IScopedObject<T> CreateCommand<T>(UI.ExternalCommandData commandData)
        where T : IRevitCommandAdapter
    {
        // The command data is pushed in the new scope by the callback, so the command can receive
        // it through constructor injection.
        var contextProvider = ServiceProvider.GetRequiredService<IRevitCurrentCommandContext>();

        return new ScopedCreatedObject<T>(ServiceProvider, (sp) =>
            contextProvider.PushCurrentCommandData(
                new RevitCurrentCommandData(new ExternalCommandDataAdapter(commandData,
                    sp.GetRequiredService<IViewFactory>()))));
    }

    /// <summary>
    /// Creates the requested command availability
    /// </summary>
    /// <param name="applicationData">The application data passed to the command availability method</param>
    /// <param name="selectedCategories">The selected categories passed to the command availability method</param>
    /// <typeparam name="T">The command availability adapter</typeparam>
    /// <returns>The command availability object in a scoped object which manages DI lifetimes</returns>
    public IScopedObject<T> CreateCommandAvailability<T>(UI.UIApplication applicationData, Autodesk.Revit.DB.CategorySet selectedCategories)
        where T : IRevitCommandAvailabilityAdapter
    {
        var contextProvider = ServiceProvider.GetRequiredService<IRevitUIApplicationContext>();

        // Availability checks push a UI application rather than command data, because Revit passes
        // no ExternalCommandData to an availability check.
        return new ScopedCreatedObject<T>(ServiceProvider, (sp) =>
            contextProvider.PushCurrentApplication(
                new RevitCurrentUIApplication(new UIApplicationAdapter(applicationData,
                    sp.GetRequiredService<IViewFactory>()))));
    }
}
