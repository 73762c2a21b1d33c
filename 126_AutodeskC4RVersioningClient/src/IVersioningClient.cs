/*
 * Declares the asynchronous operations of the versioning client. They read model history and
 * publish status, publish a model's latest version in several ways (including to AECDM), fetch job
 * status and signed URLs, and restore a version. Each method takes one request object plus a
 * CancellationToken. Each returns a task of a JsonResponse that wraps a typed body, except
 * restore, which yields an EmptyResponse. Every method name has a LogId member of the same name.
 */
using Autodesk.C4R.Versioning.Client.Entities;
using Autodesk.C4R.Versioning.Client.Requests;
using Autodesk.Http.Fluent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.C4R.Versioning.Client
{
    public interface IVersioningClient
    {
        /// <summary>
        /// The result is keyed by model Guid, with one publish result per model.
        /// </summary>
        Task<JsonResponse<IDictionary<System.Guid, ModelVersionPublishResult>>> GetAllPublishedModelsStatus(GetAllPublishedModelsStatusRequest request, CancellationToken ct);

        Task<JsonResponse<ModelHistoryQueryResult>> GetModelVersions(GetModelVersionsRequest request, CancellationToken ct);

        Task<JsonResponse<ModelVersionPublishResult>> GetSpecificPublishedModelVersionInfo(GetSpecificPublishedModelVersionInfoRequest request, CancellationToken ct);

        Task<JsonResponse<GetJobStatusResponse>> GetJobStatus(GetJobStatusRequest request, CancellationToken ct);

        Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersion(PublishModelLatestVersionRequest request, CancellationToken ct);

        Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersionWithoutLinks(PublishModelLatestVersionWithoutLinksRequest request, CancellationToken ct);

        Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersionWithSpecifiedPublishType(PublishModelLatestVersionWithSpecifiedPublishTypeRequest request, CancellationToken ct);

        Task<EmptyResponse> RestoreModelVersion(RestoreModelVersionRequest request, CancellationToken ct);

        Task<JsonResponse<GetSignedUrlsResponse>> GetSignedUrls(GetSignedUrlsRequest request, CancellationToken ct);  

        Task<JsonResponse<ModelVersionPublishResult>> PublishLatestModelVersionToAecdm(PublishLatestModelVersionToAecdmRequest request, CancellationToken ct);

        Task<JsonResponse<IDictionary<System.Guid, ModelVersionPublishResult>>> PublishAllModelsToAecdmInProject(PublishAllModelsToAecdmInProjectRequest request, CancellationToken ct);
    }
}
