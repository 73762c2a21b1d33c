// Stand-in for the vendor's data-management client: AddForgeDmClientThreeLegged, the client built from the configured options.
using Autodesk.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Autodesk.Forge.Dm.Client
{
    public static class ForgeDmServiceCollectionExtensions
    {
        public static IServiceCollection AddForgeDmClientThreeLegged(this IServiceCollection services)
        {
            services.AddOptions();
            services.TryAddSingleton<IForgeDmClient>(sp => new ForgeDmClient(sp.GetRequiredService<IOptions<ForgeDmThreeLeggedOptions>>().Value, sp));
            return services;
        }
    }
}
