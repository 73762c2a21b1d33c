// Stand-in for the vendor's helper library: ServiceProviderExtensions, creating a type that is not registered with constructor injection.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Extensions
{
    public static class ServiceProviderExtensions
    {
        /// <summary>Creates T, taking its constructor arguments from the given values first, then from the provider.</summary>
        public static T Create<T>(this IServiceProvider serviceProvider, params object[] arguments) =>
            ActivatorUtilities.CreateInstance<T>(serviceProvider, arguments);
    }
}
