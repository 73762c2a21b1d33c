using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.C4R.Versioning.Client.Entities;
using Autodesk.C4R.Versioning.Client.Logging;
using Autodesk.C4R.Versioning.Client.Requests;
using Autodesk.Http.Fluent;
using Microsoft.Extensions.Logging;
using static Autodesk.Extensions.Check;
using static Autodesk.C4R.Versioning.Client.InvokeExtensions;
using static Autodesk.Http.Fluent.InvokeExtensions;

namespace Autodesk.C4R.Versioning.Client
{
    /// <summary>
    /// Each public method checks its arguments, builds a REST path under `projects/{projectId}`,
    /// and hands the result to GetVersioningClientResponse. That helper also receives the request,
    /// a log id and a structured log message template whose placeholders are filled in argument
    /// order.
    /// </summary>
    public class VersioningClient : IVersioningClient
    {
        private readonly IFluentRestClient _client;
        private readonly ILogger<VersioningClient> _logger;

        // Our existing code style rules requires this object to be private and
        // no static member to be below the field of the class
        // However, Visual Studio marks this as a redundant modifier and it complains
        // about non-private static field below fields of the class.
        private static readonly List<(string, string)> EmptyFilters = new List<(string, string)>();

        /// <summary>
        /// Both dependencies are required. A null client or logger fails here, at construction,
        /// rather than on the first request.
        /// </summary>
        public VersioningClient(IFluentRestClient client, ILogger<VersioningClient> logger)
        {
            IsNotNull(client, nameof(client));
            IsNotNull(logger, nameof(logger));

            _client = client;
            _logger = logger;
        }

        /// <summary>
        /// Returns a list of model versions
        /// </summary>
        /// <param name="request">The <see cref="GetModelVersionsRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The list of model versions <see cref="ModelHistoryQueryResult"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<ModelHistoryQueryResult>> GetModelVersions(GetModelVersionsRequest request, CancellationToken ct)
        {
            // These checks run before any request is built, so a missing id or criteria fails
            // locally without a network call.
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));
            IsNotNull(request.Criteria, nameof(request.Criteria));

            var logId = LogId.GetModelVersions;

            // The builder is kept in a variable here, not chained, because offset and limit are
            // added only when set. orderBy is always present and uses the enum name from
            // Order.ToString().
            var buildQuery = _client.BuildRequest(logId)
                .GET
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("history")
                .QueryItem("orderBy", request.Criteria.Order.ToString());

            // A value of -1 means "not set": the offset query item is left out and the server
            // default applies. Any other value, including 0 or other negatives, is sent exactly as
            // given.
            if (request.Criteria.Offset != -1)
            {
                buildQuery = buildQuery.QueryItem("offset", request.Criteria.Offset.ToString());
            }

            // The same -1 rule applies to limit. For example, Offset 20 and Limit -1 gives
            // `?orderBy=...&offset=20` with no limit item.
            if (request.Criteria.Limit != -1)
            {
                buildQuery = buildQuery.QueryItem("limit", request.Criteria.Limit.ToString());
            }

            // This call passes 0d where the publish-related calls pass
            // Constants.VersionAsyncPublish. The value goes straight through to
            // GetVersioningClientResponse along with the request, logger and log id.
            return await buildQuery.SendingNoBody
                .GetVersioningClientResponse<ModelHistoryQueryResult>(request, 0d, ct, _logger, logId, "Get model versions for model {ModelGuid} of project {ProjectGuid}",
                    request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Restores a specified version to latest
        /// </summary>
        /// <param name="request">The <see cref="RestoreModelVersionRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>An <see cref="EmptyResponse"/></returns>
        public async Task<EmptyResponse> RestoreModelVersion(RestoreModelVersionRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));

            var logId = LogId.RestoreModelVersion;

            // The version segment is the requested version with "-latest" appended. For example,
            // RestoreToVersion 7 gives `.../versions/7-latest`. The operation is sent as a DELETE
            // with no body.
            return await _client.BuildRequest(logId)
                .DELETE
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment($"{request.RestoreToVersion}{"-latest"}")
                .SendingNoBody
                .GetVersioningClientResponse(request, 0d, ct, _logger, LogId.RestoreModelVersion, "Restore model {ModelGuid} of project {ProjectGuid} to version {ModelVersion}",
                    request.ModelId, request.ProjectId, request.RestoreToVersion);
        }

        /// <summary>
        /// Asynchronously publish the latest version of model
        /// </summary>
        /// <param name="request">The <see cref="PublishModelLatestVersionRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The publishing <see cref="ModelVersionPublishResult"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersion(PublishModelLatestVersionRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));

            var logId = LogId.PublishModelLatestVersion;

            return await _client.BuildRequest(logId)
                .PUT
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment("latest")
                .AddPathFragment("public")
                .SendingJsonBody(string.Empty)
                .MaybeWithHeader(request.DryRunOnly, Constants.XAdsDryRun, "true")
                .GetVersioningClientResponse<ModelVersionPublishResult>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Publish latest version of model {ModelGuid} of project {ProjectGuid}",
                    request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Asynchronously publish the latest version of model without published links
        /// </summary>
        /// <param name="request">The <see cref="PublishModelLatestVersionWithoutLinksRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The publishing <see cref="ModelVersionPublishResult"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersionWithoutLinks(PublishModelLatestVersionWithoutLinksRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));
            // PublishType is required here because its ToString value becomes a path segment.
            IsNotNull(request.PublishType, nameof(request.PublishType));

            var logId = LogId.PublishModelLatestVersionWithoutLinks;

            return await _client.BuildRequest(logId)
                .PUT
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment("latest")
                .AddPathFragment(request.PublishType.ToString())
                .AddPathFragment("public")
                .SendingJsonBody(string.Empty)
                .MaybeWithHeader(request.DryRunOnly, Constants.XAdsDryRun, "true")
                .GetVersioningClientResponse<ModelVersionPublishResult>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Publish latest version {PublishType} of model {ModelGuid} of project {ProjectGuid}",
                    request.PublishType, request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Asynchronously publish the latest version of model with specified publish type
        /// </summary>
        /// <param name="request">The <see cref="PublishModelLatestVersionWithSpecifiedPublishTypeRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The publishing <see cref="ModelVersionPublishResult"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<ModelVersionPublishResult>> PublishModelLatestVersionWithSpecifiedPublishType(PublishModelLatestVersionWithSpecifiedPublishTypeRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));
            IsNotNull(request.PublishType, nameof(request.PublishType));

            var logId = LogId.PublishModelLatestVersionWithoutLinks;

            return await _client.BuildRequest(logId)
                .PUT
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment("latest")
                .AddPathFragment(request.PublishType.ToString())
                .AddPathFragment("public")
                .SendingJsonBody(string.Empty)
                .MaybeWithHeader(request.DryRunOnly, Constants.XAdsDryRun, "true")
                .GetVersioningClientResponse<ModelVersionPublishResult>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Publish latest version {PublishType} of model {ModelGuid} of project {ProjectGuid}",
                    request.PublishType, request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Queries publish status for all published models in a project
        /// </summary>
        /// <param name="request">The <see cref="GetAllPublishedModelsStatusRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The status of all publish jobs <see cref="IDictionary{TKey,TValue}"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<IDictionary<Guid, ModelVersionPublishResult>>> GetAllPublishedModelsStatus(GetAllPublishedModelsStatusRequest request, CancellationToken ct)
        {
            // This is a project-wide query, so only ProjectId is required. The result maps each
            // model Guid to that model's publish result.
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));

            var logId = LogId.GetAllPublishedModelsStatus;

            return await _client.BuildRequest(logId)
                .GET
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment("all")
                .AddPathFragment("public")
                .SendingNoBody
                .GetVersioningClientResponse<IDictionary<Guid, ModelVersionPublishResult>>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Get the published status for all models of project {ProjectGuid}",
                    request.ProjectId);
        }

        /// <summary>
        /// Queries publish status for a published model version in a project
        /// </summary>
        /// <param name="request">The <see cref="GetSpecificPublishedModelVersionInfoRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The status of the specified publish job <see cref="ModelVersionPublishResult"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<ModelVersionPublishResult>> GetSpecificPublishedModelVersionInfo(GetSpecificPublishedModelVersionInfoRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));

            var logId = LogId.GetSpecificPublishedModelVersionInfo;

            return await _client.BuildRequest(logId)
                .GET
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment(request.Version.ToString())
                .AddPathFragment("public")
                .SendingNoBody
                .GetVersioningClientResponse<ModelVersionPublishResult>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Get the published status for version {ModelVersion} of model {ModelGuid} of project {ProjectGuid}",
                    request.Version, request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Queries publish status for published job in a project
        /// </summary>
        /// <param name="request">The <see cref="GetJobStatusRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The response of the job status query <see cref="GetJobStatusResponse"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<GetJobStatusResponse>> GetJobStatus(GetJobStatusRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));

            var logId = LogId.GetJobStatus;

            return await _client.BuildRequest(logId)
                .GET
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("publish")
                .AddPathFragment("jobs")
                .AddPathFragment(request.JobId.ToString())
                .SendingNoBody
                .GetVersioningClientResponse<GetJobStatusResponse>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Get the job status for job {JobId} of model {ModelGuid} of project {ProjectGuid}",
                    request.JobId, request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Get signed download urls for model
        /// </summary>
        /// <param name="request">The <see cref="GetSignedUrlsRequest"/> request to use</param>
        /// <param name="ct"><see cref="CancellationToken"/></param>
        /// <returns>The response of the signed urls query <see cref="GetSignedUrlsResponse"/> wrapped in a <see cref="JsonResponse{T}"/></returns>
        public async Task<JsonResponse<GetSignedUrlsResponse>> GetSignedUrls(GetSignedUrlsRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ModelId, nameof(request.ModelId));
            IsNotNull(request.ModelVersion, nameof(request.ModelVersion));

            var logId = LogId.GetSignedUrls;

            // ProjectId is converted into the path but not checked like ModelId and ModelVersion.
            // Limit and offset from PaginationInfo are always sent, with no -1 "not set" rule as
            // in GetModelVersions.
            var query = _client.BuildRequest(logId)
                .GET
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment(request.ModelVersion.ToString())
                .AddPathFragment("linked-files")
                .QueryItem("limit", request.PaginationInfo.Limit.ToString())
                .QueryItem("offset", request.PaginationInfo.Offset.ToString());

            // Support multiple filters by looping over the filter list
            request.Filter = request.Filter ?? new List<(string, string)>();
            // Each filter becomes its own query item in list order, so a repeated key is sent once
            // per occurrence rather than merged. A null Filter has already been replaced with a
            // new empty list, so the loop simply runs zero times.
            foreach (var (filterKey, filterValue) in request.Filter)
            {
                // A null, empty or whitespace filter value throws before the request is sent. Any
                // items added by earlier loop passes stay on the builder, but nothing goes over
                // the wire. The filter key itself is not checked.
                IsNotNullOrWhitespace(filterValue, "Filter value");
                // The builder returned here is not reassigned. This relies on QueryItem adding to
                // the same builder that `query` refers to, unlike the reassignment pattern used in
                // GetModelVersions.
                query.QueryItem(filterKey, filterValue);
            }

            // includeHost is always sent, even when false. bool.ToString gives "True" or "False"
            // with a capital first letter, so the server must accept that casing.
            query.QueryItem("includeHost", request.IncludeHost.ToString());

            return await query
                .SendingNoBody
                .WithHeaders(request.Headers)
                .GetVersioningClientResponse<GetSignedUrlsResponse>(request, Constants.VersionAsyncPublish, ct, _logger, logId, "Get the signed urls for model {ModelGuid} version {ModelVersion}",
                  request.ModelId, request.ModelVersion);
        }

        /// <summary>
        /// Asynchronously publish the latest version of a design model to
        /// Autodesk Model Data Hub (AECDM). The dschema entity types that will
        /// be published are set forth in the PostCreateEntityTypes value on the
        /// Model resource.
        /// </summary>
        public async Task<JsonResponse<ModelVersionPublishResult>> PublishLatestModelVersionToAecdm(PublishLatestModelVersionToAecdmRequest request, CancellationToken ct)
        {
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));
            IsNotNull(request.ModelId, nameof(request.ModelId));

            var logId = LogId.PublishLatestModelVersionToAecdm;

            // Note the HTTP PUT does not require any entity in the body.
            return await _client.BuildRequest(logId)
                .PUT
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment(request.ModelId.ToString())
                .AddPathFragment("versions")
                .AddPathFragment("latest")
                .AddPathFragment("publishToAecdm")
                .SendingNoBody
                .GetVersioningClientResponse<ModelVersionPublishResult>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Publish latest version of model {ModelGuid} to AECDM in project {ProjectGuid}",
                    request.ModelId, request.ProjectId);
        }

        /// <summary>
        /// Asynchronously publish the latest versions of all design models in a
        /// project to Autodesk Model Data Hub (AECDM). The dschema entity types
        /// that will be published are set forth in the Model resource's
        /// PostCreateEntityTypes.
        /// </summary>
        public async Task<JsonResponse<IDictionary<Guid, ModelVersionPublishResult>>> PublishAllModelsToAecdmInProject(PublishAllModelsToAecdmInProjectRequest request, CancellationToken ct)
        {
            // Only the project id is validated, because the call targets all models rather than a
            // single one.
            IsNotNull(request, nameof(request));
            IsNotNull(request.ProjectId, nameof(request.ProjectId));

            var logId = LogId.PublishAllModelsToAecdmInProject;

            // Note the HTTP PUT does not require any entity in the body.
            return await _client.BuildRequest(logId)
                .PUT
                .AddPathFragment("projects")
                .AddPathFragment(request.ProjectId.ToString())
                .AddPathFragment("models")
                .AddPathFragment("publishToAecdm")
                .SendingNoBody
                .GetVersioningClientResponse<IDictionary<Guid, ModelVersionPublishResult>>(
                    request,
                    Constants.VersionAsyncPublish,
                    ct,
                    _logger,
                    logId,
                    "Publish all models to AECDM in project {ProjectGuid}",
                    request.ProjectId);
        }
    }
}
