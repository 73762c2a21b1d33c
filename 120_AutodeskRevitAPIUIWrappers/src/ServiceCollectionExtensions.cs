using Autodesk.Revit.APIUI.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers.Factories.Impl;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Autodesk.Revit.APIUI.Wrappers
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the UI statics and factories as singletons, together with the data-model
        /// adapters they need (the view factory); TryAdd keeps any registration already made.
        /// </summary>
        public static IServiceCollection AddRevitAPIUIAdapters(this IServiceCollection services)
        {
            services.AddRevitAPIAdapters();

            services.TryAddSingleton<IExternalEventStatic, ExternalEventStaticAdapter>();
            services.TryAddSingleton<IDockablePaneStatic, DockablePaneStaticAdapter>();

            services.TryAddSingleton<IContextualHelpFactory, ContextualHelpFactory>();
            services.TryAddSingleton<IDockablePaneIdFactory, DockablePaneIdFactory>();
            services.TryAddSingleton<IDockablePaneStateFactory, DockablePaneStateFactory>();
            services.TryAddSingleton<IPushButtonDataFactory, PushButtonDataFactory>();

            return services;
        }
    }
}
