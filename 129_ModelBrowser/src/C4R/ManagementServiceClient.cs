/*
 * Fetches one cloud model from its region's management client and returns the model's last
 * modification time and last editor as a JSON object. The client provider is looked up again on
 * every call. A failed status throws before any model data is read.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Management.Client;
using Autodesk.Management.Client.Entities.Models;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudWorksharing.Shared;
using Newtonsoft.Json;

namespace ModelBrowser.C4R
{
    /// <summary>
    /// Reads a cloud model's last change (who and when) through the management client of its region.
    /// </summary>
    public class ManagementServiceClient
    {
        private readonly ControlledApplication m_application;

        public ManagementServiceClient(ControlledApplication application)
        {
            m_application = application;
        }

        public async Task<string> getModelSWCStatusAsync(string region, Guid projectGuid, Guid modelGuid)
        {
            // GetService gives null when the application is null or the host throws
            // InvalidOperationException. The coalesce turns that null into an exception, so the
            // caller's failure path runs instead of a null dereference.
            var provider = ServiceClients.GetService<ICloudWorksharingClientProvider<IManagementClient>>(m_application)
                ?? throw new InvalidOperationException("No management client provider is registered.");
            var response = await provider.GetClient(region).GetModelAsync(new GetModelRequest { ProjectId = projectGuid, ModelId = modelGuid }).ConfigureAwait(false);
            // For any status outside 200–299 this journals the request under this method's label
            // and throws, so response.Model is only read from a successful answer.
            ServiceClients.CheckRequestSuccess("ManagementServiceClient.getModelSWCStatusAsync", string.Format("get model '{0}' in project '{1}'", modelGuid, projectGuid), response.StatusCode);
            var model = response.Model;
            // An unspecified kind is treated as UTC.
            DateTime time = model.LastTimeModified.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(model.LastTimeModified, DateTimeKind.Utc) : model.LastTimeModified;
            // With Newtonsoft's default settings a DateTime of UTC kind is written with a trailing
            // Z. The kind fix-up above therefore lets the page read the time as UTC.
            return JsonConvert.SerializeObject(new { ModifiedDate = time, ModifiedBy = model.LastUserEdited });
        }
    }
}
