using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AecDataService.Generated.Entities
{
    /// <summary>
    /// Request and response bodies of the service: camelCase names, nulls left out, and every member
    /// the classes below do not name kept in AdditionalProperties, so a body read from JSON is sent
    /// back unchanged.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy), ItemNullValueHandling = NullValueHandling.Ignore)]
    public abstract class AecDataServiceModel
    {
        [JsonExtensionData]
        public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
    }

    public class ErrorResponseSchema : AecDataServiceModel { }

    public class Pagination : AecDataServiceModel
    {
        public string Cursor { get; set; }
        public int Limit { get; set; }
    }

    /// <summary>An APS JSON component: "$typeid" names the type, "$value" holds it.</summary>
    public class ApsJson : AecDataServiceModel
    {
        [JsonProperty("$typeid")]
        public string Typeid { get; set; }

        [JsonProperty("$value")]
        public object Value { get; set; }
    }

    public class Components : AecDataServiceModel
    {
        public ApsJson ApsJson { get; set; }
    }

    public class CreatedBy : AecDataServiceModel
    {
        public string UserId { get; set; }
        public string ServiceId { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
    }

    public class RevisionReference : AecDataServiceModel
    {
        public string Id { get; set; }
    }

    // ----- batch jobs -----

    public enum JobMode
    {
        [System.Runtime.Serialization.EnumMember(Value = @"ASYNC")]
        Async = 0,
    }

    public class RevisionCreateJson : AecDataServiceModel { }

    public class CreateRestAsyncJobRequestBody : AecDataServiceModel
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public JobMode JobMode { get; set; }
        public RevisionCreateJson Revision { get; set; }
    }

    public class BatchJob : AecDataServiceModel
    {
        public Guid JobId { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public JobState State { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public JobMode Mode { get; set; }
        public int? MaxChunkSize { get; set; }
        public string RevisionId { get; set; }
        public int? ChunksCountAfterClose { get; set; }
        public ICollection<object> Errors { get; set; }
    }

    public class BatchJobResponse : AecDataServiceModel
    {
        public BatchJob Result { get; set; }
    }

    public class CreateJobResponse : AecDataServiceModel { }
    public class BatchJobStatusV2Response : AecDataServiceModel { }
    public class BatchJobCancellationResponse : AecDataServiceModel { }
    public class BatchJobCloseResponse : AecDataServiceModel { }
    public class AddChunkMessageResponse : AecDataServiceModel { }
    public class BatchJobAddChunkRequestBody : AecDataServiceModel { }
    public class AddChunkRequestBodyV3 : AecDataServiceModel { }
    public class CloseJobRequestBody : AecDataServiceModel { }

    // ----- groups -----

    public class ElementGroupData : AecDataServiceModel
    {
        public Guid ElementGroupId { get; set; }
        public string TypeId { get; set; }
    }

    public class LocalParametersLocation : AecDataServiceModel
    {
        public string CollectionId { get; set; }
        public string GroupId { get; set; }
    }

    public class ElementGroup : AecDataServiceModel
    {
        public ElementGroupData Data { get; set; }
        public LocalParametersLocation LocalParametersLoc { get; set; }
    }

    public class GroupCreationResult : AecDataServiceModel
    {
        public ICollection<ElementGroup> Groups { get; set; }
        public RevisionReference Revision { get; set; }
    }

    public class GroupCreationResponse : AecDataServiceModel
    {
        public GroupCreationResult Result { get; set; }
    }

    public class CreateGroupResponseV2 : AecDataServiceModel
    {
        public GroupCreationResult Result { get; set; }
    }

    public class ElementGroupResponse : AecDataServiceModel
    {
        public ElementGroup Result { get; set; }
    }

    public class GetElementGroupV2Response : AecDataServiceModel
    {
        public ElementGroup Result { get; set; }
    }

    public class PagedGroupsResponse : AecDataServiceModel
    {
        public ICollection<ElementGroup> Result { get; set; }
        public Pagination Pagination { get; set; }
    }

    public class GroupPatchResponse : AecDataServiceModel { }
    public class CreateGroupRequestBodyV3 : AecDataServiceModel { }
    public class CreateGroupRequestBodyV2 : AecDataServiceModel { }
    public class PatchGroupRequestBodyV3 : AecDataServiceModel { }
    public class BaseSearchRequestBody : AecDataServiceModel { }

    // ----- elements and revisions -----

    public class ElementJson : AecDataServiceModel
    {
        public Guid ElementId { get; set; }
        public string TypeId { get; set; }
        public Components Components { get; set; }
    }

    public class PagedElementsResponse : AecDataServiceModel
    {
        public ICollection<ElementJson> Result { get; set; }
        public Pagination Pagination { get; set; }
    }

    public class SearchElementsRequestBody : AecDataServiceModel
    {
        public int? Limit { get; set; }
        public ICollection<string> ElementIds { get; set; }
    }

    public class ElementWriteResult : AecDataServiceModel
    {
        public RevisionReference Revision { get; set; }
    }

    public class ElementWriteResponse : AecDataServiceModel
    {
        public ElementWriteResult Result { get; set; }
    }

    public class RevisionJson : AecDataServiceModel
    {
        public string Id { get; set; }
        public string TypeId { get; set; }
        public Components Components { get; set; }
        public CreatedBy Created { get; set; }
    }

    public class GetRevisionsResponse : AecDataServiceModel
    {
        public ICollection<RevisionJson> Result { get; set; }
        public Pagination Pagination { get; set; }
    }

    public class GetRevisionByIdResponse : AecDataServiceModel
    {
        public RevisionJson Result { get; set; }
    }

    public class ComponentUpsertResponse : AecDataServiceModel { }
    public class UpsertComponentsRequestBodyV3 : AecDataServiceModel { }
    public class WriteDataRequestBodyV3 : AecDataServiceModel { }
    public class PagedElementsSearchResponse : AecDataServiceModel { }
    public class RestoreRequest : AecDataServiceModel { }
    public class RestoreResponse : AecDataServiceModel { }
    public class SearchElementsInRevisionRequestBody : AecDataServiceModel { }
    public class SearchElementsInRevisionResponse : AecDataServiceModel { }

    // ----- binary elements -----

    public class BinaryPartListItem : AecDataServiceModel
    {
        public int PartNumber { get; set; }
        public string Sha1 { get; set; }
    }

    public class BinaryPartList : Collection<BinaryPartListItem> { }

    public class BinaryUrl : AecDataServiceModel
    {
        public int PartNumber { get; set; }
        public string Url { get; set; }
    }

    public class BinaryUrls : Collection<BinaryUrl> { }

    public class BinaryComponents : AecDataServiceModel
    {
        public ApsJson ApsJson { get; set; }
    }

    public class BinaryElementApsJson : AecDataServiceModel
    {
        public Guid Id { get; set; }
        public BinaryComponents Components { get; set; }
    }

    public class BinaryElementsInitiate : AecDataServiceModel
    {
        public BinaryPartList PartList { get; set; }
    }

    public class BinaryElementsAddParts : AecDataServiceModel
    {
        public string Location { get; set; }
        public BinaryPartList PartList { get; set; }
    }

    public class BinaryElementsComplete : AecDataServiceModel
    {
        public string Location { get; set; }
        public BinaryElementApsJson BinaryElement { get; set; }
    }

    public class BinaryUpload : AecDataServiceModel
    {
        public string Location { get; set; }
        public BinaryUrls Urls { get; set; }
    }

    public class BinaryUploadInitiationResponse : AecDataServiceModel
    {
        public BinaryUpload Result { get; set; }
    }

    public class BinaryUploadPartsResponse : AecDataServiceModel
    {
        public BinaryUpload Result { get; set; }
    }

    public class BinaryElementResult : AecDataServiceModel
    {
        public BinaryElementApsJson BinaryElement { get; set; }
    }

    public class BinaryUploadCompletionResponse : AecDataServiceModel
    {
        public BinaryElementResult Result { get; set; }
    }

    public class GetBinaryElementResponse : AecDataServiceModel
    {
        public BinaryElementResult Result { get; set; }
    }

    public class GetBinaryElementDownloadResponse : AecDataServiceModel { }
}
