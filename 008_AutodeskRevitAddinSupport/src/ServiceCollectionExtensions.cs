/*
 * Registers the window owner, window and content control helpers as transient services through
 * TryAdd, so an interface already registered keeps its earlier mapping, and returns the collection
 * for chaining.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.Addin.Support.View;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Autodesk.Revit.Addin.Support;

[ExcludeFromCodeCoverage]
public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddRevitWpfSupport(this IServiceCollection services)
    {
        services.TryAddTransient<IWindowOwnerProvider, WindowOwnerProvider>();
        services.TryAddTransient<IWindowFactory, WindowFactory>();
        services.TryAddTransient<IContentControlFactory, ContentControlFactory>();

        return services;
    }
}
