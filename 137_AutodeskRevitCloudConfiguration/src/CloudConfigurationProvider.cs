/*
 * Resolves cloud service endpoints and Revit cloud configuration values through one lazily built
 * settings wrapper, which reads either a local file (debug mode) or a downloaded configuration
 * document. Every public getter goes through GetCloudSettings or the cached wrapper field and
 * turns failures into a journal comment plus a null, false or zero result. GetServiceEndpointAsync
 * switches to the federal region when the sign-in environment is FedRAMP. After each endpoint
 * lookup, RecordAdpInfo reports the download status and source address, but only when that status
 * has changed since the last report.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Config.Client;
using Autodesk.Revit.Config.Client.Configuration;
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;

namespace Autodesk.Revit.CloudConfiguration
{
    public class CloudConfigurationProvider : ICloudConfigurationProvider
    {
        /// <summary>
        /// Region and service names passed to the settings wrapper; FederalRegion replaces whatever
        /// region a caller gives when the federal environment is detected.
        /// </summary>
        public String DefaultRegion => "GLOBAL";

        public String FederalRegion => "FEDRAMP";

        public String ManagementServiceName => "mgmt";

        public String ModelServiceName => "model";

        public String ModelPermissionsServiceName => "modelPermissions";

        public String VersioningServiceName => "versioning";

        public String GatewayServiceName => "gateway";

        public String DocsServiceName => "docs";


        public String S3BucketRegionKey => "Region";

        private readonly ControlledApplication _revitApp;
        /// <summary>
        /// Built on demand by GetCloudSettings under sLockObj; stays null until the first call.
        /// </summary>
        private RevitCloudClientSettingsWrapper rvtCloudSettingsWrapper;
        /// <summary>
        /// Source of the configuration document; GetCloudSettings may replace it with the
        /// ServiceConfigEndpoint app setting, and RecordAdpInfo reports it.
        /// </summary>
        private Uri sUri = AwsEnvironment.CloudFrontUri;

        private readonly ILogger _logger;

        /// <summary>
        /// Null means the environment has not been determined yet; once set, the cached value is
        /// returned without asking again.
        /// </summary>
        private System.Boolean? isFedRampEnabled;
        /// <summary>
        /// Last status passed to RecordAdpInfo's output, used to skip repeating an identical
        /// report.
        /// </summary>
        private string AdpInfo = string.Empty;
        private readonly string AdpInfoDownloadSucceed = "Download cloud configuration settings successfully.";

        /// <summary>
        /// Separate locks so reporting status never waits on building the settings wrapper.
        /// </summary>
        private readonly object sLockObjForAdp = new object();
        private readonly object sLockObj = new object();

        public CloudConfigurationProvider(ControlledApplication revitApp, ILogger logger)
        {
            _revitApp = revitApp;
            _logger = logger;
        }

        internal bool IsFederalEnvironment()
        {
            // A null auth manager returns false without caching, so the check is retried on the
            // next call; an exception caches false permanently.
            if (isFedRampEnabled.HasValue)
            {
                return isFedRampEnabled.Value;
            }

            try
            {
                var revitAuthManager = AdWebServicesBase.GetInstance();
                if (revitAuthManager == null)
                {
                    _revitApp.WriteJournalComment($"IsFederalEnvironment failed due to null AdWebServicesBase", false);
                    return false;
                }

                isFedRampEnabled = revitAuthManager.Environment == AdWebServicesEnvironment.Fedramp;
            }
            catch (Exception ex)
            {
                isFedRampEnabled = false;
                _revitApp.WriteJournalComment($"IsFederalEnvironment failed due to {ex.ToString()}", false);
                return false;
            }

            return isFedRampEnabled.Value;
        }
        /// <summary>
        /// Double-checked locking: the unlocked check keeps the common path cheap, and the second
        /// check inside the lock stops two threads from both building a wrapper. A wrapper that has
        /// not yet acquired configuration fails both checks, so a later call builds a new one.
        /// </summary>
        public RevitCloudClientSettingsWrapper GetCloudSettings()
        {
            if (this.HasRevitConfiguration())
            {
                return this.rvtCloudSettingsWrapper;
            }

            lock (sLockObj)
            {
                if (this.HasRevitConfiguration())
                {
                    return this.rvtCloudSettingsWrapper;
                }

                // In debug mode the settings come from a local file and sUri is left unused.
                if (Autodesk.Revit.DB.Collaborate.DebugModeInterface.readEndpointConfigFromFile())
                {
                    this.rvtCloudSettingsWrapper = new RevitCloudClientSettingsWrapper(RevitCloudClientSettingsWrapper.CreateRevitConfigSettingsFileAccessor(_logger));
                }
                else
                {
                    string testUrl = string.Empty;
                    try
                    {
                        this.sUri = AwsEnvironment.CloudFrontUri;
                        testUrl = ConfigurationManager.AppSettings["ServiceConfigEndpoint"];
                        if (!string.IsNullOrEmpty(testUrl))
                        {
                            this.sUri = new Uri(testUrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        _revitApp.WriteJournalComment($"Fail to settings item 'ServiceConfigEndpoint': '{testUrl}' from Revit configuration.", false);
                        _revitApp.WriteJournalComment(ex.Message, false);
                    }
                    this.rvtCloudSettingsWrapper = new RevitCloudClientSettingsWrapper(RevitCloudClientSettingsWrapper.CreateRevitConfigSettingsServiceAccessor(_logger, sUri));
                }

                return this.rvtCloudSettingsWrapper;
            }

        }

        /// <summary>
        /// Returns null when the settings are null or any step throws; in every case the finally
        /// block reports the download status.
        /// </summary>
        public async Task<Autodesk.Http.UriFragment> GetServiceEndpointAsync(String geoRegionName, String servicename)
        {
            try
            {
                // FedRAMP overrides the requested region, e.g. a call for "GLOBAL" is sent as
                // "FEDRAMP".
                if (IsFederalEnvironment())
                {
                    geoRegionName = FederalRegion;
                    _revitApp.WriteJournalComment("Federal environment detected", false);
                }
                var cs = GetCloudSettings();
                if (cs != null)
                {
                    var endpointElem = await cs.GetServiceEndpointAsync(geoRegionName, servicename).ConfigureAwait(false);
                    return ConvertToUriFragment(endpointElem);
                }
            }
            catch (Exception ex)
            {
                _revitApp.WriteJournalComment($"GetServiceEndpointAsync failed due to {ex.ToString()}", false);
            }
            finally
            {
                RecordAdpInfo();
            }
            return null;
        }

        /// <summary>
        /// Copies the four address parts one to one; no parts are combined or defaulted here.
        /// </summary>
        private Autodesk.Http.UriFragment ConvertToUriFragment(EndpointElement endpointElement)
        {
            return new Autodesk.Http.UriFragment()
            {
                Host = endpointElement.Host,
                Port = endpointElement.Port,
                Path = endpointElement.Path,
                Scheme = endpointElement.Scheme
            };
        }

        /// <summary>
        /// True only when a wrapper exists and reports that it acquired the Revit configuration.
        /// </summary>
        public Boolean HasRevitConfiguration()
        {
            return rvtCloudSettingsWrapper != null && rvtCloudSettingsWrapper.AcquiredRevitConfiguration();
        }

        #region Revit Configuration
        /// <summary>
        /// Shared by the getters below; a failure or missing settings gives null, which each getter
        /// turns into its own default.
        /// </summary>
        public async Task<RevitConfiguration> GetRevitConfigurationAsync()
        {
            try
            {
                var cs = this.GetCloudSettings();
                if (cs != null)
                {
                    return await cs.GetRevitConfigurationAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                _revitApp.WriteJournalComment($"GetRevitConfigurationAsync failed due to {ex.ToString()}", false);
            }
            return null;
        }

        public async Task<string> GetPubNubOriginAsync()
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            if (rc != null)
            {
                return rc.GetPubNubOrigin();
            }
            return null;
        }

        public async Task<string> GetLafOriginAsync()
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            if (rc != null)
            {
                return rc.GetLafOrigin();
            }
            return null;
        }

        /// <summary>
        /// Like the other getters, a null configuration yields the type's default value.
        /// </summary>
        public async Task<Int32> GetModelHistoryPageSizeAsync()
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            return rc != null ? rc.GetModelHistoryPageSize() : default(Int32);
        }

        public async Task<string> GetUpsOriginAsync()
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            if (rc != null)
            {
                return rc.GetUpsOrigin();
            }
            return null;
        }

        public async Task<Boolean> GetIsInsightEnabledAsync()
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            return rc != null && rc.GetInsightEnabled();
        }

        public async Task<Autodesk.Http.UriFragment> GetInsightEndpointAsync()
        {
            try
            {
                // Uses the cached field directly rather than GetCloudSettings, so it relies on an
                // earlier call having built the wrapper; a null field throws here, which is
                // journaled and yields null.
                var endpoint = await rvtCloudSettingsWrapper.GetInsightServerEndpointAsync().ConfigureAwait(false);
                return ConvertToUriFragment(endpoint);
            }
            catch (Exception ex)
            {
                _revitApp.WriteJournalComment($"GetInsightEndpointAsync failed due to {ex}", false);
            }
            return null;
        }

        public async Task<Autodesk.Http.UriFragment> GetInsightHealthEndpointAsync()
        {
            try
            {
                var endpoint = await rvtCloudSettingsWrapper.GetInsightHealthEndpointAsync().ConfigureAwait(false);
                return ConvertToUriFragment(endpoint);
            }
            catch (Exception ex)
            {
                _revitApp.WriteJournalComment($"GetInsightHealthEndpointAsync failed due to {ex}", false);
            }
            return null;
        }

        public async Task<string> GetProfileOriginAsync()
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            if (rc != null)
            {
                return rc.GetProfileOrigin();
            }
            return null;
        }
        public async Task<System.Collections.Generic.IEnumerable<Autodesk.Http.UriFragment>> GetInsightSupportURLsAsync()
        {
            try
            {
                var endPointElements = await rvtCloudSettingsWrapper.GetInsightSupportURLsAsync().ConfigureAwait(false);
                // Select is lazy, so each element is converted when the caller enumerates the
                // result, after this try block has returned.
                return endPointElements.Select(x => ConvertToUriFragment(x));
            }
            catch (Exception ex)
            {
                _revitApp.WriteJournalComment($"GetInsightSupportURLsAsync failed due to {ex}", false);
            }
            return null;
        }

        public async Task<string> GetMicroAppEndpointAsync(string serviceName, string geoRegionName)
        {
            var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
            // Null configuration gives a null endpoint through the null-conditional call.
            return rc?.GetMicroAppEndpoint(serviceName, geoRegionName);
        }

        public async Task<bool> GetFCCTechPreviewKillSwitchAsync()
        {
            try
            {
                 var rc = await GetRevitConfigurationAsync().ConfigureAwait(false);
                // Both a missing configuration and a missing kill switch section fall through to
                // the journaled default of false.
                if (rc?.FCCTechPreviewKillSwitch is not null)
                {
                    return rc.FCCTechPreviewKillSwitch.Enabled;
                }
            }
            catch (Exception ex)
            {
                _revitApp.WriteJournalComment($"GetFCCTechPreviewKillSwitchAsync failed due to {ex}", false);
            }

            _revitApp.WriteJournalComment($"Could not read FCCTechPreviewKillSwitch from revit cloud configuration. Returned default = false.", false);
            return false;
        }
        #endregion

        /// <summary>
        /// Skipped entirely in debug file mode. The unlocked checks return early when the status to
        /// report equals the last one reported, so repeated successful lookups produce a single
        /// report. Otherwise the lock sets the new status: the success message once configuration
        /// is acquired, else the logger's last exception message, else "Unknown". The report is
        /// then sent with the source address outside the lock.
        /// </summary>
        private void RecordAdpInfo()
        {
            if (!Autodesk.Revit.DB.Collaborate.DebugModeInterface.readEndpointConfigFromFile())
            {
                try
                {
                    if (HasRevitConfiguration())
                    {
                        if (this.AdpInfo == AdpInfoDownloadSucceed)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // The cast only yields a message when the injected logger is a
                        // JournalLogger; any other logger gives null here.
                        if (this.AdpInfo == (_logger as JournalLogger)?.DownloadRevitCloudConfigStatusAndDetailInfo)
                        {
                            return;
                        }
                    }

                    lock (sLockObjForAdp)
                    {
                        if (HasRevitConfiguration())
                        {
                            this.AdpInfo = AdpInfoDownloadSucceed;
                        }
                        else
                        {
                            this.AdpInfo = (_logger as JournalLogger)?.DownloadRevitCloudConfigStatusAndDetailInfo ?? "Unknown";
                        }
                    }

                    // Sends the status together with the document address that was used, which may
                    // be the app setting override.
                    Autodesk.Revit.RevitCloudConfigADPInfo.OutputAdp(this.AdpInfo, sUri.AbsoluteUri);
                }
                catch (Exception ex)
                {
                    _revitApp.WriteJournalComment($"RecordDownloadRevitCloudConfigStatus failed due to {ex.ToString()}", false);
                }

            }
        }
    }
}
