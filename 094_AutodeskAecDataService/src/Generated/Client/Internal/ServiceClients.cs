using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Generated.Entities;
using static Autodesk.AecDataService.Generated.Client.Internal.AecDataServiceRequest;

namespace Autodesk.AecDataService.Generated.Client.Internal
{
    // The group, element, revision and binary-element clients. Routes follow the batch-job client's:
    // "beta/v3/hubs/{hubId}/groups/{groupId}/..." for V3 and "alpha/v2/hubs/{hubId}/..." for V2,
    // relative to the HttpClient's base address (SdkConfiguration.GetBaseUrl).

    public class GroupsClient : IGroupsClient
    {
        private HttpClient _httpClient;

        public GroupsClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public bool ReadResponseAsString { get; set; }

        public virtual Task<SwaggerResponse<PagedGroupsResponse>> GetGroupsV3Async(string hubId, string x_ads_user_id = null, string region = null, Guid? x_request_id = null, double? limit = null, string cursor = null, CancellationToken cancellationToken = default)
            => SendAsync<PagedGroupsResponse>(_httpClient, ReadResponseAsString, "GET", $"beta/v3/hubs/{Segment("hubId", hubId)}/groups" + Query(("limit", limit), ("cursor", cursor)), null, x_ads_user_id, null, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<GroupCreationResponse>> CreateGroupV3Async(string hubId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CreateGroupRequestBodyV3 body = null, CancellationToken cancellationToken = default)
            => SendAsync<GroupCreationResponse>(_httpClient, ReadResponseAsString, "POST", $"beta/v3/hubs/{Segment("hubId", hubId)}/groups", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<GroupPatchResponse>> PatchGroupV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, PatchGroupRequestBodyV3 body = null, CancellationToken cancellationToken = default)
            => SendAsync<GroupPatchResponse>(_httpClient, ReadResponseAsString, "PATCH", $"beta/v3/hubs/{Segment("hubId", hubId)}/groups/{Segment("groupId", groupId)}", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<ElementGroupResponse>> GetGroupByIdV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, bool? x_ads_extractor_workflow = null, CancellationToken cancellationToken = default)
            => SendAsync<ElementGroupResponse>(_httpClient, ReadResponseAsString, "GET", $"beta/v3/hubs/{Segment("hubId", hubId)}/groups/{Segment("groupId", groupId)}", null, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken, ("x-ads-extractor-workflow", x_ads_extractor_workflow));

        public virtual Task<SwaggerResponse<PagedGroupsResponse>> SearchElementGroupsInHubV3Async(string hubId, BaseSearchRequestBody body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<PagedGroupsResponse>(_httpClient, ReadResponseAsString, "POST", $"beta/v3/hubs/{Segment("hubId", hubId)}/groups:search", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);
    }

    public class V2GroupsClient : IV2GroupsClient
    {
        private HttpClient _httpClient;

        public V2GroupsClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public bool ReadResponseAsString { get; set; }

        public virtual Task<SwaggerResponse<CreateGroupResponseV2>> CreateGroupV2Async(string hubId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, CreateGroupRequestBodyV2 body = null, CancellationToken cancellationToken = default)
            => SendAsync<CreateGroupResponseV2>(_httpClient, ReadResponseAsString, "POST", $"alpha/v2/hubs/{Segment("hubId", hubId)}/groups", body, x_ads_user_id, x_ads_service_id, region, null, cancellationToken);

        public virtual Task<SwaggerResponse<GetElementGroupV2Response>> GetGroupByIdV2Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, CancellationToken cancellationToken = default)
            => SendAsync<GetElementGroupV2Response>(_httpClient, ReadResponseAsString, "GET", $"alpha/v2/hubs/{Segment("hubId", hubId)}/groups/{Segment("groupId", groupId)}", null, x_ads_user_id, x_ads_service_id, region, null, cancellationToken);
    }

    public class ElementsClient : IElementsClient
    {
        private HttpClient _httpClient;

        public ElementsClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public bool ReadResponseAsString { get; set; }

        private static string Elements(string hubId, string groupId) => $"beta/v3/hubs/{Segment("hubId", hubId)}/groups/{Segment("groupId", groupId)}/elements";

        public virtual Task<SwaggerResponse<PagedElementsResponse>> GetElementsV3Async(string hubId, string groupId, double? limit = null, string cursor = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<PagedElementsResponse>(_httpClient, ReadResponseAsString, "GET", Elements(hubId, groupId) + Query(("limit", limit), ("cursor", cursor)), null, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<ComponentUpsertResponse>> UpsertComponentsV3Async(string hubId, string groupId, UpsertComponentsRequestBodyV3 body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<ComponentUpsertResponse>(_httpClient, ReadResponseAsString, "POST", Elements(hubId, groupId) + ":upsertComponents", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<ElementWriteResponse>> WriteDataSyncV3Async(string hubId, string groupId, WriteDataRequestBodyV3 body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<ElementWriteResponse>(_httpClient, ReadResponseAsString, "POST", Elements(hubId, groupId) + ":write", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<PagedElementsResponse>> SearchElementsV3Async(SearchElementsRequestBody body, string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<PagedElementsResponse>(_httpClient, ReadResponseAsString, "POST", Elements(hubId, groupId) + ":search", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<PagedElementsSearchResponse>> SearchElementsInHubV3Async(string hubId, BaseSearchRequestBody body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<PagedElementsSearchResponse>(_httpClient, ReadResponseAsString, "POST", $"beta/v3/hubs/{Segment("hubId", hubId)}/elements:search", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);
    }

    public class RevisionsClient : IRevisionsClient
    {
        private HttpClient _httpClient;

        public RevisionsClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public bool ReadResponseAsString { get; set; }

        private static string Revisions(string hubId, string groupId) => $"beta/v3/hubs/{Segment("hubId", hubId)}/groups/{Segment("groupId", groupId)}/revisions";

        public virtual Task<SwaggerResponse<GetRevisionsResponse>> GetRevisionsV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, string cursor = null, double? limit = null, CancellationToken cancellationToken = default)
            => SendAsync<GetRevisionsResponse>(_httpClient, ReadResponseAsString, "GET", Revisions(hubId, groupId) + Query(("cursor", cursor), ("limit", limit)), null, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<GetRevisionByIdResponse>> GetRevisionByIdV3Async(string hubId, string groupId, Guid revisionId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<GetRevisionByIdResponse>(_httpClient, ReadResponseAsString, "GET", Revisions(hubId, groupId) + "/" + revisionId, null, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<RestoreResponse>> RestoreRevisionByIdAsync(string hubId, string groupId, Guid revisionId, RestoreRequest body = null, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<RestoreResponse>(_httpClient, ReadResponseAsString, "POST", Revisions(hubId, groupId) + "/" + revisionId + ":restore", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<SearchElementsInRevisionResponse>> SearchElementsInRevisionV3Async(SearchElementsInRevisionRequestBody body, string hubId, string groupId, Guid revisionId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = null, CancellationToken cancellationToken = default)
            => SendAsync<SearchElementsInRevisionResponse>(_httpClient, ReadResponseAsString, "POST", Revisions(hubId, groupId) + "/" + revisionId + "/elements:search", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);
    }

    public class BinaryElementsClient : IBinaryElementsClient
    {
        private HttpClient _httpClient;

        public BinaryElementsClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public bool ReadResponseAsString { get; set; }

        private static string Binaries(string hubId, string groupId) => $"beta/v3/hubs/{Segment("hubId", hubId)}/groups/{Segment("groupId", groupId)}/binaryElements";

        public virtual Task<SwaggerResponse<BinaryUploadInitiationResponse>> BinaryElementInitiateV3Async(string hubId, string groupId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, BinaryElementsInitiate body = null, CancellationToken cancellationToken = default)
            => SendAsync<BinaryUploadInitiationResponse>(_httpClient, ReadResponseAsString, "POST", Binaries(hubId, groupId) + ":initiate", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<BinaryUploadPartsResponse>> BinaryElementAddPartsV3Async(string hubId, string groupId, BinaryElementsAddParts body, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default)
            => SendAsync<BinaryUploadPartsResponse>(_httpClient, ReadResponseAsString, "POST", Binaries(hubId, groupId) + ":addParts", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<BinaryUploadCompletionResponse>> BinaryElementCompleteV3Async(string hubId, string groupId, BinaryElementsComplete body, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default)
            => SendAsync<BinaryUploadCompletionResponse>(_httpClient, ReadResponseAsString, "POST", Binaries(hubId, groupId) + ":complete", body, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<GetBinaryElementResponse>> GetBinaryElementV3Async(string hubId, string groupId, Guid binaryElementId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default)
            => SendAsync<GetBinaryElementResponse>(_httpClient, ReadResponseAsString, "GET", Binaries(hubId, groupId) + "/" + binaryElementId, null, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);

        public virtual Task<SwaggerResponse<GetBinaryElementDownloadResponse>> GetBinaryElementDownloadV3Async(string hubId, string groupId, Guid binaryElementId, string x_ads_user_id = null, string x_ads_service_id = null, string region = null, Guid? x_request_id = default, CancellationToken cancellationToken = default)
            => SendAsync<GetBinaryElementDownloadResponse>(_httpClient, ReadResponseAsString, "GET", Binaries(hubId, groupId) + "/" + binaryElementId + "/download", null, x_ads_user_id, x_ads_service_id, region, x_request_id, cancellationToken);
    }
}
