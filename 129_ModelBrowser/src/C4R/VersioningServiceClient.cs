/*
 * Sends three kinds of versioning requests for a cloud model and hands each answer to the pages as
 * JSON text. The three are publish latest version with links, publish latest version without
 * links, and read a version's publish info. Each public method gets the region's client through
 * GetClient, sends one request that can't be cancelled, and passes the status to
 * ServiceClients.CheckRequestSuccess, which journals and throws on any non-2xx code. Only then is
 * the response body serialized. The only state is the application handle, so the methods can be
 * called in any order and concurrently.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Versioning.Client;
using Autodesk.C4R.Versioning.Client.Requests;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.CloudWorksharing.Shared;
using Newtonsoft.Json;

namespace ModelBrowser.C4R
{
    /// <summary>
    /// Publishes cloud models and reads their publish state through the versioning client of the
    /// model's region (from the cloud worksharing client providers); answers go to the pages as JSON.
    /// </summary>
    public class VersioningServiceClient
    {
        /// <summary>
        /// Only used to find the client provider; if it is null, GetService returns null and
        /// GetClient throws.
        /// </summary>
        private readonly ControlledApplication m_application;

        public VersioningServiceClient(ControlledApplication application)
        {
            m_application = application;
        }

        /// <summary>
        /// The provider is resolved on each call rather than cached. A missing provider becomes
        /// InvalidOperationException, which surfaces as a faulted task to the awaiting caller.
        /// </summary>
        private IVersioningClient GetClient(string region)
        {
            var provider = ServiceClients.GetService<ICloudWorksharingClientProvider<IVersioningClient>>(m_application)
                ?? throw new InvalidOperationException("No versioning client provider is registered.");
            return provider.GetClient(region);
        }

        public async Task<string> publishModelLatestVersionWithLinks(string region, Guid projectId, Guid modelId)
        {
            // CancellationToken.None means that once the request is sent, nothing here can stop
            // it.
            var response = await GetClient(region).PublishModelLatestVersion(new PublishModelLatestVersionRequest { ProjectId = projectId, ModelId = modelId }, CancellationToken.None).ConfigureAwait(false);
            // Each method passes its own label, so the journal entry names which request failed
            // and for which model and project.
            ServiceClients.CheckRequestSuccess("VersioningServiceClient.publishModelLatestVersionWithLinks", string.Format("publish model '{0}' in project '{1}' to latest version", modelId, projectId), response.StatusCode);
            return JsonConvert.SerializeObject(response.Body);
        }

        public async Task<string> publishModelLatestVersionWithoutLinks(string region, Guid projectId, Guid modelId)
        {
            // The same flow as the publish with links, but against the endpoint that leaves linked
            // models out.
            var response = await GetClient(region).PublishModelLatestVersionWithoutLinks(new PublishModelLatestVersionWithoutLinksRequest { ProjectId = projectId, ModelId = modelId }, CancellationToken.None).ConfigureAwait(false);
            ServiceClients.CheckRequestSuccess("VersioningServiceClient.publishModelLatestVersionWithoutLinks", string.Format("publish model '{0}' in project '{1}' to latest version without links", modelId, projectId), response.StatusCode);
            return JsonConvert.SerializeObject(response.Body);
        }

        /// <summary>The version is passed to the service unchanged; -1 asks for the latest.</summary>
        public async Task<string> getModelVersionPublishInfo(string region, Guid projectId, Guid modelId, int version = -1)
        {
            // Unlike the publish calls, this request carries the version number as well as the two
            // GUIDs.
            var response = await GetClient(region).GetSpecificPublishedModelVersionInfo(new GetSpecificPublishedModelVersionInfoRequest { ProjectId = projectId, ModelId = modelId, Version = version }, CancellationToken.None).ConfigureAwait(false);
            ServiceClients.CheckRequestSuccess("VersioningServiceClient.getModelVersionPublishInfo", string.Format("get publish info of model '{0}' in project '{1}'", modelId, projectId), response.StatusCode);
            // The body is serialized as it stands, so the page sees the body type's property
            // names.
            return JsonConvert.SerializeObject(response.Body);
        }
    }
}
