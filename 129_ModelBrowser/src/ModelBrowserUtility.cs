/*
 * Answers the pages' questions about sign-in, staging versus production, cloud endpoints,
 * model-history page size and the insight feature. Sign-in and stack are read from
 * AdWebServicesBase. Everything else goes through Configuration, which looks up the cloud
 * configuration service on each access. It also goes through Wait, which blocks on the service's
 * async calls and turns a missing service or any exception into the type's default. The per-region
 * maps run the fixed Regions list through GetUrl and keep only regions with a non-empty endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Http;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudConfiguration;
using ModelBrowser.ExternalEvents;
using UserInterfaceUtility.Framework.Auth;

namespace ModelBrowser
{
    public enum C4RStackType
    {
        Production,
        Staging
    }

    /// <summary>
    /// The sign-in state and the cloud endpoints the pages ask for, read from the session's cloud
    /// configuration service. Without that service every address is null and every map empty.
    /// </summary>
    public class ModelBrowserUtility
    {
        /// <summary>The regions the pages list models of.</summary>
        internal static readonly string[] Regions = { "US", "EMU", "AUS" };

        /// <summary>
        /// Used when the service's page size is zero or negative. Wait also gives 0 when the
        /// service is missing or the lookup fails.
        /// </summary>
        private const int DefaultModelHistoryPageSize = 25;

        private readonly ControlledApplication m_application;

        public ModelBrowserUtility(ControlledApplication application)
        {
            m_application = application;
        }

        /// <summary>Null when the session has no cloud configuration service.</summary>
        private ICloudConfigurationProvider Configuration => ServiceClients.GetService<ICloudConfigurationProvider>(m_application);

        public bool IsLoginValid()
        {
            var ad = Autodesk.Revit.AdWebServicesBase.GetInstance();
            // A missing web-services instance counts as signed out. Being logged in with an
            // expired login also gives false.
            return ad != null && ad.IsLoggedIn() && !ad.IsLoginExpired();
        }

        public C4RStackType GetC4RStackType()
        {
            var ad = Autodesk.Revit.AdWebServicesBase.GetInstance();
            // Staging only when the instance reports the staging server; no instance counts as
            // Production.
            return ad != null && ad.IsUsingStagingServer() ? C4RStackType.Staging : C4RStackType.Production;
        }

        /// <summary>
        /// Uses the configuration's default region, so this is null when there is no configuration
        /// or no default region.
        /// </summary>
        public string getC4RGatewayUrl() => GetUrl(Configuration?.DefaultRegion, c => c.GatewayServiceName);

        public string getC4RVersioningUrl() => GetUrl(Configuration?.DefaultRegion, c => c.VersioningServiceName);

        public IDictionary<string, string> getC4RGatewayUrlPerRegionMap() => GetUrlPerRegion(c => c.GatewayServiceName);

        public IDictionary<string, string> getC4RVersioningUrlPerRegionMap() => GetUrlPerRegion(c => c.VersioningServiceName);

        public IDictionary<string, string> getC4RModelUrlPerRegionMap() => GetUrlPerRegion(c => c.ModelServiceName);

        public IDictionary<string, string> getDocsUrlPerRegionMap() => GetUrlPerRegion(c => c.DocsServiceName);

        /// <summary>Asks the user to sign in when no valid session exists.</summary>
        public void CheckUserAuthorization()
        {
            // Only journals when sign-in doesn't succeed; callers are not told and nothing is
            // thrown.
            if (!AuthWorkflows.HandleSSOForCloudWorkflow())
                JournalUtils.JournalInitializationStatus("CheckUserAuthorization", "the user is not signed in");
        }

        public int ModelHistoryPageSize
        {
            get
            {
                // A property getter that blocks until the service answers. For example, 0 gives 25
                // and 50 gives 50.
                int size = Wait(c => c.GetModelHistoryPageSizeAsync());
                return size > 0 ? size : DefaultModelHistoryPageSize;
            }
        }

        /// <summary>True when the configuration's default region is the federal one.</summary>
        public bool IsFederalEnvironment()
        {
            var configuration = Configuration;
            // Compared case-insensitively, so region names that differ only in case still count as
            // federal.
            return configuration != null && string.Equals(configuration.DefaultRegion, configuration.FederalRegion, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// False when the service is missing or the lookup fails, as well as when insight is off.
        /// </summary>
        public bool IsInsightEnabled() => Wait(c => c.GetIsInsightEnabledAsync());

        /// <summary>
        /// Null when there is no service, the lookup fails or the endpoint is null.
        /// </summary>
        public string GetInsightUrl() => Wait(c => c.GetInsightEndpointAsync())?.ToString();

        public string GetInsighthealthUrl() => Wait(c => c.GetInsightHealthEndpointAsync())?.ToString();

        public IEnumerable<string> GetInsightSupportURLs() =>
            (Wait(c => c.GetInsightSupportURLsAsync()) ?? Enumerable.Empty<UriFragment>()).Where(u => u != null).Select(u => u.ToString()).ToList();

        private string GetUrl(string region, Func<ICloudConfigurationProvider, string> serviceName)
        {
            var configuration = Configuration;
            // A null region is rejected here so the service is never asked for an endpoint without
            // one.
            if (configuration == null || region == null)
                return null;
            // serviceName is applied to the same configuration Wait receives, so the name and the
            // endpoint come from one service instance.
            return Wait(c => c.GetServiceEndpointAsync(region, serviceName(c)))?.ToString();
        }

        private IDictionary<string, string> GetUrlPerRegion(Func<ICloudConfigurationProvider, string> serviceName)
        {
            var map = new Dictionary<string, string>();
            // Checked once up front so a missing service gives an empty map without a failed
            // lookup per region.
            if (Configuration == null)
                return map;
            foreach (string region in Regions)
            {
                string url = GetUrl(region, serviceName);
                // If only US and EMU have an endpoint, the map gets those two keys and AUS is left
                // out rather than mapped to null.
                if (!string.IsNullOrEmpty(url))
                    map[region] = url;
            }
            return map;
        }

        /// <summary>A failed lookup is journaled and gives the type's default.</summary>
        private T Wait<T>(Func<ICloudConfigurationProvider, System.Threading.Tasks.Task<T>> read)
        {
            var configuration = Configuration;
            if (configuration == null)
                return default;
            try
            {
                // GetAwaiter().GetResult() blocks the calling thread and rethrows the task's own
                // exception rather than an AggregateException.
                return read(configuration).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                JournalUtils.JournalInitializationException("ModelBrowserUtility", "cloud configuration lookup failed: ", e);
                return default;
            }
        }
    }
}
