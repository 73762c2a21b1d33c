using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Extensions.Http.ForgeTwoLegged
{
    /// <summary>
    /// Autodesk Forge two-legged OAuth support: exposes extensions to configure the Autodesk Forge services.
    /// </summary>
    public static class HandlerExtensions
    {
        /// <summary>
        /// Adds support for consuming Autodesk Forge APIs; registers dependency injection values to be used by other components (can be called only once).
        /// </summary>
        /// <param name="services">The services collection instance.</param>
        /// <param name="forgeTwoLeggedConfig">Configuration for the Autodesk Forge API usage.</param>
        /// <returns>The services collection instance for fluent configuration.</returns>
        public static IServiceCollection AddForgeTwoLeggedHandlerServices(this IServiceCollection services, IForgeTwoLeggedConfig forgeTwoLeggedConfig) =>
            services.AddSingleton(forgeTwoLeggedConfig)
                .AddSingleton<IForgeTokenManager, ForgeTokenManager>()
                .AddTransient<ForgeHandler>();

        /// <summary>
        /// Adds support for sending bearers tokens for consuming Autodesk Forge APIs.
        /// </summary>
        /// <param name="builder">HttpClient builder instance.</param>
        /// <returns>The HttpClient builder instance for fluent configuration.</returns>
        public static IHttpClientBuilder AddForgeTwoLeggedHandler(this IHttpClientBuilder builder) =>
            builder.AddHttpMessageHandler<ForgeHandler>();
    }
}
