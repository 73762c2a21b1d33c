using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.WebUI.Oui;

namespace Autodesk.Revit.Addin.FormaOpenIn
{
    /// <summary>
    /// The address of the connected-design (manage scenarios) panel: the cloud-configured
    /// "manageScenarios" endpoint, else the default host, with the panel's micro-app path.
    /// </summary>
    internal class ManageScenariosUriBuilder : OuiUriBuilder
    {
        private const string ServiceName = "manageScenarios";

        public ManageScenariosUriBuilder() : base(Application.MicroappUrl, ServiceName)
        {
        }

        protected override string GetBaseUri(OuiHostEnv hostEnv, string region) =>
            (AdWebServicesBase.GetInstance().IsUsingStagingServer() ? "https://forma.stg.usa.autodesk.com" : "https://app.autodeskforma.com") + "/" + Application.MicroappUrl;

        public async Task<string> GetManageScenariosUriAsync(Autodesk.Revit.ApplicationServices.Application application)
        {
            var (fullUri, _) = await GetCloudConfiguredUriAsync(application);
            return !string.IsNullOrEmpty(fullUri) ? fullUri : GetUri(application);
        }
    }
}
