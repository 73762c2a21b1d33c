// Stand-in for the fabrication configuration cloud client: FabricationCloudConfigurationServiceCollectionExtensions, registers the client with its service settings.
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Fabrication.Events.Client;
using Autodesk.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.Revit.Fabrication.Cloud.Configuration.Client
{
    /// <summary>
    /// Only configOptions reaches the client; the OSS, file-tracking and events settings and the
    /// token callback are ignored.
    /// </summary>
    public static class FabricationCloudConfigurationServiceCollectionExtensions
    {
        public static IServiceCollection AddFabricationCloudConfigurationClient(this IServiceCollection services, RestClientOptions configOptions,
            RestClientOptions ossOptions, RestClientOptions fileTrackingOptions, PipelineOptions eventsPipeline, EventsClientOptions eventsOptions,
            Func<CancellationToken, Task<string>> getToken)
        {
            return services.AddSingleton<IFabricationCloudConfigurationClient>(new FabricationCloudConfigurationClient(configOptions));
        }
    }
}
