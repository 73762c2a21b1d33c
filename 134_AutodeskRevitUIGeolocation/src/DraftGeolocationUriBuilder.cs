/*
 * Builds the address of the draft geolocation web page. GetAddressAsync first reads an endpoint
 * URL from the Revit ini file and keeps it in a field. When that value is present, the base class
 * GetUri builds the address and calls back into GetBaseUri and GetQueryParams, which both read the
 * same field. When it is absent, a version token is registered and the cloud-configured address is
 * used instead. The two overrides therefore depend on GetAddressAsync having run first on the same
 * instance.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.UI.Geolocation
{
    internal class DraftGeolocationUriBuilder : GeolocationUriBuilder
    {
        private const string DraftGeolocation = "draft-geolocation";
        private const string IniSection = "Geolocation";
        private const string IniEndpointDraftGeolocationUrlKey = "DraftGeolocationUrl";
        private const string Version = "r1";

        /// <summary>
        /// Written on every GetAddressAsync call, so an ini value that was removed later leaves
        /// null or empty here and both overrides fall back.
        /// </summary>
        private string _endpointUrlFromIni;

        /// <summary>
        /// The app id and the service configuration are the same string, and Feature is set so the
        /// base query string carries feature=draft-geolocation.
        /// </summary>
        public DraftGeolocationUriBuilder() : base(DraftGeolocation, DraftGeolocation)
        {
            Feature = DraftGeolocation;
        }

        public async Task<string> GetAddressAsync(Application application)
        {
            _endpointUrlFromIni = Application.ReadRevitIniString(IniSection, IniEndpointDraftGeolocationUrlKey);
            if (!string.IsNullOrEmpty(_endpointUrlFromIni))
            {
                return GetUri(application);
            }

            // service & region used to identify token and cloud configuration. We don't
            // need the region however.
            RegisterToken("Version".ToLower(), Version); 
            // Only the URL is used; the second element of the returned tuple is discarded.
            var (url, _) = await GetCloudConfiguredUriAsync(application);
            return url;
        }

        protected override string GetBaseUri(OuiHostEnv hostEnv, string region)
        {
            if (!string.IsNullOrEmpty(_endpointUrlFromIni))
            {
                return _endpointUrlFromIni;
            }
            // Without an ini URL, null is returned rather than a built-in address.
            return null;
        }

        protected override string GetQueryParams(Application application, OuiHostEnv hostEnv)
        {
            if (!string.IsNullOrEmpty(_endpointUrlFromIni))
            {
                // The host environment is replaced only when the ini URL's host is one of the
                // three hosts listed below; otherwise the value passed in stays.
                var inferredHostEnv = InferHostEnvFromEndpoint(_endpointUrlFromIni);
                if (inferredHostEnv.HasValue)
                {
                    hostEnv = inferredHostEnv.Value;
                }
            }
            return base.GetQueryParams(application, hostEnv);
        }

        private static OuiHostEnv? InferHostEnvFromEndpoint(string endpointUrl)
        {
            if (!Uri.TryCreate(endpointUrl, UriKind.Absolute, out var uri))
            {
                return null;
            }

            return uri.Host switch
            {
                "dev.mapservice.example" => OuiHostEnv.Dev,
                "stg.mapservice.example" => OuiHostEnv.Stg,
                "prd.mapservice.example" => OuiHostEnv.Prd,
                _ => null,
            };
        }
    }
}
