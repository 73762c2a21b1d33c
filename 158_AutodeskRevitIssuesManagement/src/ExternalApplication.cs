/*
 * Revit's entry point for the add-in: it registers the add-in's services in the container and,
 * once the provider is built, routes Microsoft logging through Serilog, with
 * IntermediateApplication given to the base class as its generic argument.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Serilog;

namespace Autodesk.Revit.Issues.Management;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
[ExcludeFromCodeCoverage]
public class ExternalApplication : RevitApplication<IntermediateApplication>
{
    protected override IServiceCollection AddServices(IServiceCollection services, UIControlledApplication startupApp)
    {
        services.AddAddinDependencies();
        // TryAddSingleton leaves any IApplication registered earlier in place.
        services.TryAddSingleton<IApplication, ApplicationAdapter>();

        return services;
    }

    protected override void InitialiseServiceProvider(IServiceProvider serviceProvider)
    {
        var loggerFactory = serviceProvider.GetRequiredService<ILoggerFactory>();
        // The false argument tells the factory not to dispose the Serilog logger, so disposing the
        // factory leaves that logger open.
        loggerFactory.AddSerilog(serviceProvider.GetRequiredService<global::Serilog.ILogger>(), false);
    }
}
