/*
 * Defines the JSON bodies that the repository client sends and receives, all derived from one base
 * whose serializer settings every class shares. Most classes name only the members used for paging
 * and ids, and the rest of each body travels untyped. Two paging shapes appear: element pages
 * carry Pagination.NextCursorState, and referencing items carry
 * Pagination.NextPost.Body.CursorState, which matches the CursorState of
 * GetReferencingItemsRequest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Autodesk.AecRepository.Elements.Generated.Entities
{
    /// <summary>
    /// Request and response bodies of the repository: camelCase names, nulls left out, and every
    /// member the classes below do not name kept in AdditionalProperties.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy), ItemNullValueHandling = NullValueHandling.Ignore)]
    public abstract class AecRepositoryModel
    {
        /// <summary>
        /// JsonExtensionData makes Json.NET put every unmatched member here on reading and write it
        /// back on writing. For example, {"id":"a","name":"x"} read as an ElementV4 gives Id "a"
        /// and AdditionalProperties["name"] "x".
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
    }

    public class ErrorResponseSchema : AecRepositoryModel { }

    public class ElementV4 : AecRepositoryModel
    {
        public string Id { get; set; }
    }

    public class ElementsPage : AecRepositoryModel
    {
        public ICollection<ElementV4> Elements { get; set; }
    }

    public class CursorPagination : AecRepositoryModel
    {
        public string NextCursorState { get; set; }
    }

    public class PagedElementsResponseV4 : AecRepositoryModel
    {
        public ElementsPage Results { get; set; }
        public CursorPagination Pagination { get; set; }
    }

    public class BatchGetItemRequest : AecRepositoryModel { }

    public class BatchGetRequest : AecRepositoryModel
    {
        /// <summary>
        /// Starts empty rather than null, so a new request writes "elements": {} instead of leaving
        /// the member out.
        /// </summary>
        public IDictionary<string, BatchGetItemRequest> Elements { get; set; } = new Dictionary<string, BatchGetItemRequest>();
    }

    /// <summary>One element's result in a batch: its status and body stay in AdditionalProperties.</summary>
    public class BatchGetResult : AecRepositoryModel { }

    public class BatchGetResponse : AecRepositoryModel
    {
        public IDictionary<string, BatchGetResult> Results { get; set; } = new Dictionary<string, BatchGetResult>();
    }

    public class BatchMutateRequest : AecRepositoryModel { }
    public class BatchMutateResponse : AecRepositoryModel { }
    public class DocumentElementsQueryRequest : AecRepositoryModel { }
    public class DocumentElementsQueryResponse : AecRepositoryModel { }

    public enum GetReferencingItemsRequestScope
    {
        [EnumMember(Value = @"includeLinkedAndExternal")]
        IncludeLinkedAndExternal = 0,
    }

    public class GetReferencingItemsRequest : AecRepositoryModel
    {
        /// <summary>
        /// StringEnumConverter writes the EnumMember text "includeLinkedAndExternal" instead of 0.
        /// Because that member is 0, an unset Scope still sends this value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GetReferencingItemsRequestScope Scope { get; set; }
        public ICollection<string> MediaType { get; set; }
        public string CursorState { get; set; }
    }

    public class ReferencingItem : AecRepositoryModel
    {
        public Uri ItemId { get; set; }
    }

    public class NextPostBody : AecRepositoryModel
    {
        public string CursorState { get; set; }
    }

    public class NextPost : AecRepositoryModel
    {
        public NextPostBody Body { get; set; }
    }

    public class ReferencingItemsPagination : AecRepositoryModel
    {
        public NextPost NextPost { get; set; }
    }

    public class GetReferencingItemsResponse : AecRepositoryModel
    {
        /// <summary>
        /// Starts as an empty list, so a response with no results member still gives an empty
        /// collection.
        /// </summary>
        public ICollection<ReferencingItem> Results { get; set; } = new List<ReferencingItem>();
        public ReferencingItemsPagination Pagination { get; set; }
    }
}
