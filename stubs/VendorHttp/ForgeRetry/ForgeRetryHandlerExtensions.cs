// Stand-in for the vendor's Forge retry-handler library: its registrations (AddForgeRetryHandlerServices, AddForgeRetryHandler).
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;

namespace Autodesk.Extensions.Http.ForgeRetry
{
    public static class ForgeRetryHandlerExtensions
    {
        /// <summary>Registers the retry settings (defaults unless given) the handler reads.</summary>
        public static IServiceCollection AddForgeRetryHandlerServices(this IServiceCollection services, ForgeRetryConfig config = null)
        {
            services.TryAddSingleton(config ?? new ForgeRetryConfig());
            return services;
        }

        /// <summary>Adds a retry handler to the client's handlers, with the registered settings (defaults when none are).</summary>
        public static IHttpClientBuilder AddForgeRetryHandler(this IHttpClientBuilder builder) =>
            builder.AddHttpMessageHandler(sp => new ForgeRetryHandler(sp.GetService<ForgeRetryConfig>(), sp.GetService<ILogger<ForgeRetryHandler>>()));
    }
}
