/*
 * Builds the address of the contextual-data panel. A non-empty cloud-configured address is used as
 * is; otherwise the base builder's GetUri is used, with GetBaseUri overridden here to choose
 * between the staging and the production host.
 */
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaOpenIn
{
    /// <summary>
    /// The address of the contextual-data panel: the cloud-configured "contextualData" endpoint,
    /// else the default host, with the panel's micro-app path.
    /// </summary>
    internal class ContextualDataPanelUriBuilder : OuiUriBuilder
    {
        private const string MicroAppName = "contextual-data-panel";
        private const string ServiceName = "contextualData";

        public ContextualDataPanelUriBuilder() : base(MicroAppName, ServiceName)
        {
        }

        protected override string GetBaseUri(OuiHostEnv hostEnv, string region) =>
            (AdWebServicesBase.GetInstance().IsUsingStagingServer() ? "https://forma.stg.usa.autodesk.com" : "https://app.autodeskforma.com") + "/" + MicroAppName;

        public async Task<string> GetContextDataPanelUriAsync(Autodesk.Revit.ApplicationServices.Application application)
        {
            var (fullUri, _) = await GetCloudConfiguredUriAsync(application);
            // A null or empty cloud address counts as none, so GetUri is the fallback.
            return !string.IsNullOrEmpty(fullUri) ? fullUri : GetUri(application);
        }
    }
}
