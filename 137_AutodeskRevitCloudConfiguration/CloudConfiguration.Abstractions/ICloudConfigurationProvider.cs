/*
 * Declares what callers read from the cloud configuration. Region names, service names and client
 * settings are read synchronously; service endpoints, origins, the model history page size and
 * feature flags come through tasks to await. GetMicroAppEndpointAsync takes the service name first
 * and the region second, the opposite order from GetServiceEndpointAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Revit.Config.Client;
using Autodesk.Revit.Config.Client.Configuration;

namespace Autodesk.Revit.CloudConfiguration
{
    /// <summary>
    /// The cloud services' endpoints by region and the product's cloud settings, read from the cloud configuration.
    /// </summary>
    public interface ICloudConfigurationProvider
    {
        String DefaultRegion { get; }
        String FederalRegion { get; }
        String ManagementServiceName { get; }
        String ModelServiceName { get; }
        String ModelPermissionsServiceName { get; }
        String VersioningServiceName { get; }
        String GatewayServiceName { get; }
        String DocsServiceName { get; }
        String S3BucketRegionKey { get; }

        /// <summary>
        /// The only settings getter that is synchronous; it returns the settings wrapper type
        /// rather than RevitConfiguration.
        /// </summary>
        RevitCloudClientSettingsWrapper GetCloudSettings();

        /// <summary>The service's endpoint in the region; null when it can't be had.</summary>
        Task<UriFragment> GetServiceEndpointAsync(String geoRegionName, String servicename);

        Boolean HasRevitConfiguration();

        Task<RevitConfiguration> GetRevitConfigurationAsync();
        Task<string> GetPubNubOriginAsync();
        Task<string> GetLafOriginAsync();
        Task<Int32> GetModelHistoryPageSizeAsync();
        Task<string> GetUpsOriginAsync();
        Task<Boolean> GetIsInsightEnabledAsync();
        Task<UriFragment> GetInsightEndpointAsync();
        Task<UriFragment> GetInsightHealthEndpointAsync();
        Task<string> GetProfileOriginAsync();
        /// <summary>
        /// Returns a sequence of URLs, while each Insight endpoint lookup above returns a single
        /// fragment.
        /// </summary>
        Task<IEnumerable<UriFragment>> GetInsightSupportURLsAsync();
        Task<string> GetMicroAppEndpointAsync(string serviceName, string geoRegionName);
        Task<bool> GetFCCTechPreviewKillSwitchAsync();
    }
}
