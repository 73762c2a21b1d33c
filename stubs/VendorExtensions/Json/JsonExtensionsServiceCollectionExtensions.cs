// Stand-in for the vendor's helper library: AddJsonExtensions, registers the JSON settings provider.
using Autodesk.Extensions.Json.Serialization;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class JsonExtensionsServiceCollectionExtensions
    {
        public static IServiceCollection AddJsonExtensions(this IServiceCollection services)
        {
            services.TryAddSingleton<IJsonSerializationSettingsProvider, JsonSerializationSettingsProvider>();
            return services;
        }
    }
}
