/*
 * Registers both adapters in a dependency injection container as singletons.
 */
using Autodesk.Revit.SSONETUI.Wrappers.Impl;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Autodesk.Revit.SSONETUI.Wrappers;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddSSONETUIAdapters(this IServiceCollection services)
    {
        // TryAddSingleton skips an interface that is already registered, so an earlier
        // registration is kept and a repeat call adds no duplicates.
        services.TryAddSingleton<IAdWebServicesBase, AdWebServicesBaseAdapter>();
        services.TryAddSingleton<IAdWebServicesBaseUI, AdWebServicesBaseUIAdapter>();

        return services;
    }
}
