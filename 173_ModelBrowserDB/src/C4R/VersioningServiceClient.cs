/*
 * Wraps the versioning service to publish a model's latest version and to read publish info,
 * returning each result as a JSON string. Both methods pass ManageSSO.getSignedUrl as the signing
 * delegate and serialize the result as ModelVersionPublishResult through Utility.convertJSON. On
 * failure they throw a generic exception rather than returning null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Collaborate;
using Autodesk.RevitServer.Versioning.Client;
using Autodesk.RevitServer.Versioning.Client.ObjectModel;
using ModelBrowserDB;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ModelBrowserDB.C4R
{
    public class VersioningServiceClient
    {
        private readonly IVersioningClient m_VersioningClient;

        private static VersioningClientFactory s_factory = new VersioningClientFactory();

        public VersioningServiceClient()
        {
            m_VersioningClient = s_factory.CreateVersioningClient();
        }

        public async Task<string> publishModelLatestVersion(System.Guid projectId, System.Guid modelId)
        {
            var task = m_VersioningClient.PublishModelLatestVersionAsync(projectId, modelId, ManageSSO.getSignedUrl);
            // WhenAny keeps a fault from rethrowing here, so CheckRequestSuccess can journal the
            // real cause before the generic exception replaces it.
            await Task.WhenAny(task).ConfigureAwait(false);
            if (!ModelBrowserDB.Utility.CheckRequestSuccess("VersioningServiceClient.publishModelLatestVersion", string.Format("publish model '{0}' in project '{1}' to latest version", modelId, projectId), task))
            {
                throw new System.Exception("Failed to publish model latest version.");
            }
            return Utility.convertJSON(typeof(Autodesk.RevitServer.Versioning.Client.ObjectModel.ModelVersionPublishResult),task.Result);
        }

        /// <summary>
        /// The default version of -1 is forwarded to the service unchanged.
        /// </summary>
        public async Task<string> getModelVersionPublishInfo(System.Guid projectId, System.Guid modelId, int version = -1)
        {
            var task  =m_VersioningClient.GetSpecificPublishedModelVersionInfo(projectId, modelId, version, ManageSSO.getSignedUrl);
            // Awaiting the task directly propagates a fault or cancellation as an exception out of
            // this method.
            await task.ConfigureAwait(false);
            if (task.IsFaulted)
            {
                throw new System.Exception("Failed to get model version publish info.");
            }
            // The result is serialized with the same contract type as publishModelLatestVersion,
            // so both return the same JSON shape.
            return Utility.convertJSON(typeof(Autodesk.RevitServer.Versioning.Client.ObjectModel.ModelVersionPublishResult), task.Result);
        }
    }
}
