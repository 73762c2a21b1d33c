/*
 * Convenience layer over IVersioningClient in two styles. Request-object overloads forward to the
 * client with a default cancellation token and return the full JsonResponse. Parameter overloads
 * build the matching request from ids, await the client with ConfigureAwait(false) and return only
 * the response body, so status and headers do not reach the caller. Built requests leave
 * impersonation ids, RequestId and DryRunOnly at their defaults, so a caller who needs any of them
 * must use the request-object form.
 */
namespace Autodesk.C4R.Versioning.Client
{
    using Autodesk.C4R.Versioning.Client.Entities;
    using Autodesk.Http.Fluent;
    using Requests;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public static class VersioningClientExtensions
    {
        /// <summary>
        /// Passing default means CancellationToken.None, so this call cannot be cancelled; call the
        /// interface member directly to supply a token.
        /// </summary>
        public static Task<JsonResponse<IDictionary<Guid, ModelVersionPublishResult>>>
            GetAllPublishedModelsStatus(this IVersioningClient client,
                GetAllPublishedModelsStatusRequest request)
            => client.GetAllPublishedModelsStatus(request, default);

        public static Task<JsonResponse<ModelHistoryQueryResult>> GetModelVersions(
            this IVersioningClient client,
            GetModelVersionsRequest request)
            => client.GetModelVersions(request, default);

        public static Task<JsonResponse<ModelVersionPublishResult>> GetSpecificPublishedModelVersionInfo(
            this IVersioningClient client,
            GetSpecificPublishedModelVersionInfoRequest request)
            => client.GetSpecificPublishedModelVersionInfo(request, default);

        /// <summary>
        /// The caller builds this request, so DryRunOnly and the impersonation ids can be set here,
        /// which the id-based overload below does not allow.
        /// </summary>
        public static Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersion(
            this IVersioningClient client,
            PublishModelLatestVersionRequest request)
            => client.PublishModelLatestVersion(request, default);

        /// <summary>
        /// Forwards with the default token; the request type itself fixes PublishType to
        /// WithoutLinks.
        /// </summary>
        public static Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersionWithoutLinks(
            this IVersioningClient client,
            PublishModelLatestVersionWithoutLinksRequest request)
            => client.PublishModelLatestVersionWithoutLinks(request, default);

        /// <summary>
        /// The caller chooses PublishType on the request, and DryRunOnly is sent as the caller set
        /// it.
        /// </summary>
        public static Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersionWithSpecifiedPublishType(
            this IVersioningClient client,
            PublishModelLatestVersionWithSpecifiedPublishTypeRequest request)
            => client.PublishModelLatestVersionWithSpecifiedPublishType(request, default);

        /// <summary>
        /// EmptyResponse carries no body, so there is nothing to unwrap and the client's task is
        /// returned as it is.
        /// </summary>
        public static Task<EmptyResponse> RestoreModelVersion(
            this IVersioningClient client,
            RestoreModelVersionRequest request)
            => client.RestoreModelVersion(request, default);

        /// <summary>
        /// GetJobStatus has only this request-object form here; the job status is in the body's
        /// Status property.
        /// </summary>
        public static Task<JsonResponse<GetJobStatusResponse>> GetJobStatus(
            this IVersioningClient client,
            GetJobStatusRequest request)
            => client.GetJobStatus(request, default);

        /// <summary>
        /// Returns only the version history body; the criteria object, null included, is placed in
        /// the request unchanged.
        /// </summary>
        public static async Task<ModelHistoryQueryResult> GetModelVersionsAsync(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            ModelHistoryQueryCriteria criteria,
            CancellationToken ct = default)
        {
            var request = new GetModelVersionsRequest
            {
                ProjectId = projectId,
                ModelId = modelId,
                Criteria = criteria
            };
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context, which
            // keeps callers that block on the result from deadlocking on this await.
            var response = await client.GetModelVersions(request, ct)
                .ConfigureAwait(false);
            // Any failure from the client call is rethrown by the await above, before Body is
            // read.
            return response.Body;
        }

        /// <summary>
        /// No await is needed here; the caller receives the client's task directly.
        /// </summary>
        public static Task<EmptyResponse> RestoreModelVersion(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            int restoreToVer,
            CancellationToken ct = default)
        {
            var request = new RestoreModelVersionRequest
            {
                ProjectId = projectId,
                ModelId = modelId,
                RestoreToVersion = restoreToVer
            };
            // The caller's ct is forwarded, unlike the request-object overload, which always
            // passes default.
            return client.RestoreModelVersion(request, ct);
        }

        /// <summary>
        /// Publishes the latest model version with links. This is the default publish type.
        /// </summary>
        /// <param name="client">VersioningClient.</param>
        /// <param name="projectId">Project id.</param>
        /// <param name="modelId">Model id.</param>
        /// <param name="ct">Cancellation token.</param>
        public static async Task<ModelVersionPublishResult> PublishModelLatestVersion(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            CancellationToken ct = default)
        {
            // DryRunOnly is not set, so the request is sent with it false.
            var request = new PublishModelLatestVersionRequest
            {
                ProjectId = projectId,
                ModelId = modelId
            };
            var response = await client.PublishModelLatestVersion(request, ct)
                .ConfigureAwait(false);

            // Body is the deserialized ModelVersionPublishResult; the JsonResponse wrapper is
            // dropped here.
            return response.Body;
        }

        /// <summary>
        /// Publishes the latest model version without links.
        /// </summary>
        /// <param name="client">VersioningClient.</param>
        /// <param name="projectId">Project id.</param>
        /// <param name="modelId">Model id.</param>
        /// <param name="publishType">Publish type (not used).</param>
        /// <param name="ct">Cancellation token.</param>
        public static async Task<ModelVersionPublishResult> PublishModelLatestVersionWithoutLinks(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            PublishType publishType,
            CancellationToken ct = default)
        {
            // DryRunOnly stays false, as in the other publish helpers.
            var request = new PublishModelLatestVersionWithoutLinksRequest
            {
                ProjectId = projectId,
                ModelId = modelId,
            };
            var response = await client.PublishModelLatestVersionWithoutLinks(request, ct)
                .ConfigureAwait(false);

            return response.Body;
        }

        /// <summary>
        /// Publishes the latest model version using the specified publish type.
        /// </summary>
        /// <param name="client">VersioningClient.</param>
        /// <param name="projectId">Project id.</param>
        /// <param name="modelId">Model id.</param>
        /// <param name="publishType">Publish type.</param>
        /// <param name="ct">Cancellation token.</param>
        public static async Task<ModelVersionPublishResult> PublishModelLatestVersionWithSpecifiedPublishType(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            PublishType publishType,
            CancellationToken ct = default)
        {
            // The chosen publishType goes into the request, while DryRunOnly is left false.
            var request = new PublishModelLatestVersionWithSpecifiedPublishTypeRequest
            {
                ProjectId = projectId,
                ModelId = modelId,
                PublishType = publishType
            };
            var response = await client.PublishModelLatestVersionWithSpecifiedPublishType(request, ct)
                .ConfigureAwait(false);

            return response.Body;
        }

        /// <summary>
        /// Returns the body as a Guid-keyed dictionary of publish results.
        /// </summary>
        public static async Task<IDictionary<Guid, ModelVersionPublishResult>> GetAllPublishedModelsStatus(
            this IVersioningClient client,
            Guid projectId,
            CancellationToken ct = default)
        {
            var request = new GetAllPublishedModelsStatusRequest
            {
                ProjectId = projectId
            };
            var response = await client.GetAllPublishedModelsStatus(request, ct)
                .ConfigureAwait(false);
            return response.Body;
        }

        /// <summary>
        /// version is copied into the request's Version property with no range check, so any int,
        /// including 0 or a negative number, reaches the client.
        /// </summary>
        public static async Task<ModelVersionPublishResult> GetSpecificPublishedModelVersionInfo(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            int version,
            CancellationToken ct = default)
        {
            var request = new GetSpecificPublishedModelVersionInfoRequest
            {
                ProjectId = projectId,
                ModelId = modelId,
                Version = version
            };
            var response = await client.GetSpecificPublishedModelVersionInfo(request, ct)
                .ConfigureAwait(false);
            return response.Body;
        }

        public static Task<JsonResponse<ModelVersionPublishResult>> PublishLatestModelVersionToAecdm(
            this IVersioningClient client,
            PublishLatestModelVersionToAecdmRequest request)
            => client.PublishLatestModelVersionToAecdm(request, default);

        /// <summary>
        /// Builds the AECDM publish request from the two ids and unwraps the body, in the same way
        /// as PublishModelLatestVersion.
        /// </summary>
        public static async Task<ModelVersionPublishResult> PublishLatestModelVersionToAecdm(
            this IVersioningClient client,
            Guid projectId,
            Guid modelId,
            CancellationToken ct = default)
        {
            var request = new PublishLatestModelVersionToAecdmRequest
            {
                ProjectId = projectId,
                ModelId = modelId
            };
            var response = await client.PublishLatestModelVersionToAecdm(request, ct)
                .ConfigureAwait(false);

            return response.Body;
        }

        /// <summary>
        /// Project-wide counterpart of PublishLatestModelVersionToAecdm; with no token passed, the
        /// call cannot be cancelled.
        /// </summary>
        public static Task<JsonResponse<IDictionary<Guid, ModelVersionPublishResult>>>
            PublishAllModelsToAecdmInProject(
                this IVersioningClient client,
                PublishAllModelsToAecdmInProjectRequest request)
            => client.PublishAllModelsToAecdmInProject(request, default);

        /// <summary>
        /// The body has the same Guid-to-ModelVersionPublishResult shape that
        /// GetAllPublishedModelsStatus returns.
        /// </summary>
        public static async Task<IDictionary<Guid, ModelVersionPublishResult>>
            PublishAllModelsToAecdmInProject(
                this IVersioningClient client,
                Guid projectId,
                CancellationToken ct = default)
        {
            var request = new PublishAllModelsToAecdmInProjectRequest
            {
                ProjectId = projectId
            };
            var response = await client.PublishAllModelsToAecdmInProject(request, ct)
                .ConfigureAwait(false);

            return response.Body;
        }
    }
}
