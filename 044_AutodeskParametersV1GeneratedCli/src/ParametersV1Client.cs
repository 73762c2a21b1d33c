/*
 * Implements IParametersV1Client over a single HttpClient. Each working operation comes as a pair:
 * the token-free overload passes CancellationToken.None to its sibling. The sibling builds a route
 * string from E, which gives escaped non-null path segments, and Query, which gives optional query
 * pairs, then hands method, route and body to Send<T>. Send<T> serializes the body with the shared
 * static Settings, sends it, reads the reply text and turns the status into a parsed T, a default
 * value or a ParametersV1ClientException. The remaining operations build nothing and throw the
 * NotSupportedException made by NotInSource. Instances share only the static Settings, and each
 * holds the HttpClient it was given.
 */
namespace Autodesk.ParametersV1.Generated.Client
{
    using System = global::System;
    using HttpMethod = global::System.Net.Http.HttpMethod;

    /// <summary>
    /// The parameters service client. Routes are relative, so the HttpClient's BaseAddress names
    /// the service. Bodies go out as camelCase JSON without null fields; 200 and 201 replies are
    /// parsed as the operation's result, 204 gives null, and every other status, 207 multi-status
    /// included, throws ParametersV1ClientException with the raw body.
    /// </summary>
    public partial class ParametersV1Client : IParametersV1Client
    {
        /// <summary>
        /// Shared by every instance and used in both directions. Requests get camelCase names and
        /// no null members: a Body2 with only CollectionId "c1" and Title "T" set goes out as
        /// {"collectionId":"c1","title":"T"}. Replies are parsed with the same settings, so a null
        /// JSON value leaves its property at the default.
        /// </summary>
        private static readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
        };

        /// <summary>
        /// Every request goes through this one client, so its BaseAddress, default headers and
        /// timeout apply to all operations alike.
        /// </summary>
        private readonly System.Net.Http.HttpClient _httpClient;

        /// <summary>
        /// The client is stored as given, with no check. Send uses it on every call, so a null
        /// value surfaces only when the first operation runs, as an exception in that operation's
        /// task.
        /// </summary>
        public ParametersV1Client(System.Net.Http.HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        // The operations the parameter-service client (part 108) calls. Their routes follow the
        // account / group / collection / parameter nesting that the operations' arguments give.
        public System.Threading.Tasks.Task<AccountCreatedResponseV2> CreateAccountsAsync(AccountCreationDataV2 body)
            => CreateAccountsAsync(body, System.Threading.CancellationToken.None);

        /// <summary>
        /// Account creation posts to the top-level "v1/accounts" route, which has no segments to
        /// escape.
        /// </summary>
        public System.Threading.Tasks.Task<AccountCreatedResponseV2> CreateAccountsAsync(AccountCreationDataV2 body, System.Threading.CancellationToken cancellationToken)
            => Send<AccountCreatedResponseV2>(HttpMethod.Post, "v1/accounts", body, cancellationToken);

        public System.Threading.Tasks.Task<GroupCreationData> CreateGroupAsync(GroupCreationData body, System.Guid accountId)
            => CreateGroupAsync(body, accountId, System.Threading.CancellationToken.None);

        /// <summary>
        /// accountId is a Guid, so E never refuses it and writes it in the hyphenated "D" form.
        /// </summary>
        public System.Threading.Tasks.Task<GroupCreationData> CreateGroupAsync(GroupCreationData body, System.Guid accountId, System.Threading.CancellationToken cancellationToken)
            => Send<GroupCreationData>(HttpMethod.Post, $"v1/accounts/{E(accountId)}/groups", body, cancellationToken);

        public System.Threading.Tasks.Task<Response> GetGroupAsync(string product, System.Guid accountId, string groupId)
            => GetGroupAsync(product, accountId, groupId, System.Threading.CancellationToken.None);

        /// <summary>
        /// A GET carries no body. product goes into the query only when non-null:
        /// GetGroupAsync("p", a, "g") ends in "/groups/g?product=p", and a null product ends the
        /// route at "/groups/g".
        /// </summary>
        public System.Threading.Tasks.Task<Response> GetGroupAsync(string product, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => Send<Response>(HttpMethod.Get, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}" + Query(("product", product)), null, cancellationToken);

        public System.Threading.Tasks.Task DeleteGroupAsync(System.Guid accountId, string groupId)
            => DeleteGroupAsync(accountId, groupId, System.Threading.CancellationToken.None);

        /// <summary>
        /// Send&lt;object&gt; is used for its status handling alone. The Task&lt;object&gt; is
        /// handed back as a plain Task, so whatever a 200 body parses to is discarded. A 200 and a
        /// 204 both complete normally, and any other status faults the task.
        /// </summary>
        public System.Threading.Tasks.Task DeleteGroupAsync(System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => Send<object>(HttpMethod.Delete, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}", null, cancellationToken);

        public System.Threading.Tasks.Task<Response3> PatchGroupAsync(Permissions body, string replace, System.Guid accountId, string groupId)
            => PatchGroupAsync(body, replace, accountId, groupId, System.Threading.CancellationToken.None);

        /// <summary>
        /// The Permissions body is serialized without null kinds, and replace is added as
        /// "?replace=..." only when non-null. The reply is parsed as Response3.
        /// </summary>
        public System.Threading.Tasks.Task<Response3> PatchGroupAsync(Permissions body, string replace, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => Send<Response3>(HttpMethod.Patch, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}" + Query(("replace", replace)), body, cancellationToken);

        public System.Threading.Tasks.Task<CreateCollectionResponse> CreateCollectionInternalAsync(Body2 body, System.Guid accountId, string groupId)
            => CreateCollectionInternalAsync(body, accountId, groupId, System.Threading.CancellationToken.None);

        /// <summary>
        /// Posts a Body2 under the group. The reply is parsed as CreateCollectionResponse, whose
        /// only field is CollectionId.
        /// </summary>
        public System.Threading.Tasks.Task<CreateCollectionResponse> CreateCollectionInternalAsync(Body2 body, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => Send<CreateCollectionResponse>(HttpMethod.Post, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}/collections", body, cancellationToken);

        public System.Threading.Tasks.Task<GetCollectionResponseV2> GetCollectionAsync(System.Guid accountId, string groupId, string collectionId, string product)
            => GetCollectionAsync(accountId, groupId, collectionId, product, System.Threading.CancellationToken.None);

        /// <summary>
        /// Same escaping and optional product query as GetGroupAsync, one level deeper.
        /// </summary>
        public System.Threading.Tasks.Task<GetCollectionResponseV2> GetCollectionAsync(System.Guid accountId, string groupId, string collectionId, string product, System.Threading.CancellationToken cancellationToken)
            => Send<GetCollectionResponseV2>(HttpMethod.Get, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}/collections/{E(collectionId)}" + Query(("product", product)), null, cancellationToken);

        public System.Threading.Tasks.Task<Response3> PatchCollectionAsync(Permissions body, string replace, System.Guid accountId, string groupId, string collectionId)
            => PatchCollectionAsync(body, replace, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        /// <summary>
        /// Same shape as PatchGroupAsync, addressed to one collection. The replace query and the
        /// null-free body behave the same way.
        /// </summary>
        public System.Threading.Tasks.Task<Response3> PatchCollectionAsync(Permissions body, string replace, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => Send<Response3>(HttpMethod.Patch, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}/collections/{E(collectionId)}" + Query(("replace", replace)), body, cancellationToken);

        public System.Threading.Tasks.Task DeleteCollectionAsync(System.Guid accountId, string groupId, string collectionId)
            => DeleteCollectionAsync(accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        /// <summary>
        /// Like DeleteGroupAsync, this completes normally on 200 or 204 and faults on any other
        /// status.
        /// </summary>
        public System.Threading.Tasks.Task DeleteCollectionAsync(System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => Send<object>(HttpMethod.Delete, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}/collections/{E(collectionId)}", null, cancellationToken);

        public System.Threading.Tasks.Task<ListParametersResponseV1> ListParametersAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Guid accountId, string groupId, string collectionId, string product)
            => ListParametersAsync(offset, limit, ids, accountId, groupId, collectionId, product, System.Threading.CancellationToken.None);

        /// <summary>
        /// All four query values are optional. With offset 0, limit unset, ids "a,b" and product
        /// unset, the query is "?offset=0&amp;ids=a%2Cb". The 0 is a value, but an empty
        /// Nullable&lt;int&gt; boxes to null and is skipped.
        /// </summary>
        public System.Threading.Tasks.Task<ListParametersResponseV1> ListParametersAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Guid accountId, string groupId, string collectionId, string product, System.Threading.CancellationToken cancellationToken)
            => Send<ListParametersResponseV1>(HttpMethod.Get, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}/collections/{E(collectionId)}/parameters" + Query(("offset", offset), ("limit", limit), ("ids", ids), ("product", product)), null, cancellationToken);

        public System.Threading.Tasks.Task<ParametersCreatedResponseV1> CreateParameters2Async(System.Collections.Generic.IEnumerable<ParameterDefinitionCreationDataV2Internal> body, System.Guid accountId, string groupId, string collectionId)
            => CreateParameters2Async(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        /// <summary>
        /// The IEnumerable body is serialized as a JSON array when Send runs, so a lazy sequence is
        /// enumerated at that point. An empty one sends [].
        /// </summary>
        public System.Threading.Tasks.Task<ParametersCreatedResponseV1> CreateParameters2Async(System.Collections.Generic.IEnumerable<ParameterDefinitionCreationDataV2Internal> body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => Send<ParametersCreatedResponseV1>(HttpMethod.Post, $"v1/accounts/{E(accountId)}/groups/{E(groupId)}/collections/{E(collectionId)}/parameters", body, cancellationToken);

        // The interface's other operations: their generated bodies and routes are not in the
        // source and nothing calls them, so they refuse instead of sending to a guessed route.
        public System.Threading.Tasks.Task<ListGroupsResponseV2> ListGroupsAsync(System.Guid accountId)
            => ListGroupsAsync(accountId, System.Threading.CancellationToken.None);

        /// <summary>
        /// These members are not async and their bodies throw, so from here on every operation
        /// raises NotSupportedException at the call, before a Task is returned. The token-free
        /// overloads reach the same throw through their siblings.
        /// </summary>
        public System.Threading.Tasks.Task<ListGroupsResponseV2> ListGroupsAsync(System.Guid accountId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListGroupsAsync");

        public System.Threading.Tasks.Task<Response2> UpdateGroupAsync(Body body, System.Guid accountId, string groupId)
            => UpdateGroupAsync(body, accountId, groupId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Response2> UpdateGroupAsync(Body body, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("UpdateGroupAsync");

        public System.Threading.Tasks.Task<ListParameterCollectionsResponseV2> ListCollectionsAsync(System.Nullable<int> offset, System.Nullable<int> limit, string product, System.Guid accountId, string groupId)
            => ListCollectionsAsync(offset, limit, product, accountId, groupId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListParameterCollectionsResponseV2> ListCollectionsAsync(System.Nullable<int> offset, System.Nullable<int> limit, string product, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListCollectionsAsync");

        public System.Threading.Tasks.Task<Anonymous> CreateCollectionAsync(Body3 body, System.Guid accountId, string groupId)
            => CreateCollectionAsync(body, accountId, groupId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Anonymous> CreateCollectionAsync(Body3 body, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("CreateCollectionAsync");

        public System.Threading.Tasks.Task<Response4> UpdateCollectionAsync(Body4 body, System.Guid accountId, string groupId, string collectionId, string product)
            => UpdateCollectionAsync(body, accountId, groupId, collectionId, product, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Response4> UpdateCollectionAsync(Body4 body, System.Guid accountId, string groupId, string collectionId, string product, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("UpdateCollectionAsync");

        public System.Threading.Tasks.Task<Response5> UpdateCollectionInternalAsync(Body5 body, System.Guid accountId, string groupId, string collectionId)
            => UpdateCollectionInternalAsync(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Response5> UpdateCollectionInternalAsync(Body5 body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("UpdateCollectionInternalAsync");

        public System.Threading.Tasks.Task<CollectionsBatchResultV2> BatchShareCollectionsAsync(CollectionsBatchDataV2 body, System.Guid accountId, string groupId)
            => BatchShareCollectionsAsync(body, accountId, groupId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<CollectionsBatchResultV2> BatchShareCollectionsAsync(CollectionsBatchDataV2 body, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("BatchShareCollectionsAsync");

        public System.Threading.Tasks.Task<CollectionsBatchResultV2> BatchUnshareCollectionsAsync(CollectionsBatchDataV2 body, System.Guid accountId, string groupId)
            => BatchUnshareCollectionsAsync(body, accountId, groupId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<CollectionsBatchResultV2> BatchUnshareCollectionsAsync(CollectionsBatchDataV2 body, System.Guid accountId, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("BatchUnshareCollectionsAsync");

        public System.Threading.Tasks.Task<Response6> CreateParametersAsync(System.Collections.Generic.IEnumerable<ParameterDefinitionCreationDataV2> body, System.Guid accountId, string groupId, string collectionId, string product)
            => CreateParametersAsync(body, accountId, groupId, collectionId, product, System.Threading.CancellationToken.None);

        /// <summary>
        /// Unlike CreateParameters2Async, this takes the member-less
        /// ParameterDefinitionCreationDataV2 and a product argument.
        /// </summary>
        public System.Threading.Tasks.Task<Response6> CreateParametersAsync(System.Collections.Generic.IEnumerable<ParameterDefinitionCreationDataV2> body, System.Guid accountId, string groupId, string collectionId, string product, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("CreateParametersAsync");

        public System.Threading.Tasks.Task<Response8> UpdateParametersAsync(System.Collections.Generic.IEnumerable<ParameterMetadatasRequest> body, System.Guid accountId, string groupId, string collectionId, string product)
            => UpdateParametersAsync(body, accountId, groupId, collectionId, product, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Response8> UpdateParametersAsync(System.Collections.Generic.IEnumerable<ParameterMetadatasRequest> body, System.Guid accountId, string groupId, string collectionId, string product, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("UpdateParametersAsync");

        public System.Threading.Tasks.Task<ParametersBatchResultV2> BatchShareParametersAsync(ParametersBatchDataV2 body, System.Guid accountId, string groupId, string collectionId)
            => BatchShareParametersAsync(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ParametersBatchResultV2> BatchShareParametersAsync(ParametersBatchDataV2 body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("BatchShareParametersAsync");

        public System.Threading.Tasks.Task<ParametersBatchResultV2> BatchUnshareParametersAsync(ParametersBatchDataV2 body, System.Guid accountId, string groupId, string collectionId)
            => BatchUnshareParametersAsync(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ParametersBatchResultV2> BatchUnshareParametersAsync(ParametersBatchDataV2 body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("BatchUnshareParametersAsync");

        public System.Threading.Tasks.Task<ParametersSearchResponseV1> SearchParametersAsync(SearchOptions body, System.Nullable<int> offset, System.Nullable<int> limit, string product, System.Guid accountId, string groupId, string collectionId)
            => SearchParametersAsync(body, offset, limit, product, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ParametersSearchResponseV1> SearchParametersAsync(SearchOptions body, System.Nullable<int> offset, System.Nullable<int> limit, string product, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("SearchParametersAsync");

        public System.Threading.Tasks.Task<ParametersIndicesResponseV1> SearchParametersIndicesAsync(SearchOptions body, System.Guid accountId, string groupId, string collectionId)
            => SearchParametersIndicesAsync(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ParametersIndicesResponseV1> SearchParametersIndicesAsync(SearchOptions body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("SearchParametersIndicesAsync");

        public System.Threading.Tasks.Task<ParametersSearchResponseV1> SearchAccountParametersAsync(SearchOptions body, System.Nullable<int> offset, System.Nullable<int> limit, string product, System.Guid accountId)
            => SearchAccountParametersAsync(body, offset, limit, product, accountId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ParametersSearchResponseV1> SearchAccountParametersAsync(SearchOptions body, System.Nullable<int> offset, System.Nullable<int> limit, string product, System.Guid accountId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("SearchAccountParametersAsync");

        public System.Threading.Tasks.Task<ParametersIndicesResponseV1> SearchAccountParametersIndicesAsync(SearchOptions body, System.Guid accountId)
            => SearchAccountParametersIndicesAsync(body, accountId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ParametersIndicesResponseV1> SearchAccountParametersIndicesAsync(SearchOptions body, System.Guid accountId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("SearchAccountParametersIndicesAsync");

        public System.Threading.Tasks.Task<ParameterDefinition> GetParameterAsync(string parameterId)
            => GetParameterAsync(parameterId, System.Threading.CancellationToken.None);

        /// <summary>
        /// GetParameterAsync is keyed by the parameter id alone and takes no account, group or
        /// collection.
        /// </summary>
        public System.Threading.Tasks.Task<ParameterDefinition> GetParameterAsync(string parameterId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetParameterAsync");

        public System.Threading.Tasks.Task<Response10> ListParameterDefinitionsAsync(ParameterIds body)
            => ListParameterDefinitionsAsync(body, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Response10> ListParameterDefinitionsAsync(ParameterIds body, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListParameterDefinitionsAsync");

        public System.Threading.Tasks.Task<Response11> RenderParametersAsync(System.Collections.Generic.IEnumerable<ParametersRenderData> body)
            => RenderParametersAsync(body, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Response11> RenderParametersAsync(System.Collections.Generic.IEnumerable<ParametersRenderData> body, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("RenderParametersAsync");

        public System.Threading.Tasks.Task<GetSchemaResponseV1> GetSchemaAsync(string schemaId, string compatibility)
            => GetSchemaAsync(schemaId, compatibility, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<GetSchemaResponseV1> GetSchemaAsync(string schemaId, string compatibility, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetSchemaAsync");

        public System.Threading.Tasks.Task<ListLabelsResponseV1> ListLabelsAsync(System.Nullable<int> offset, System.Nullable<int> limit, System.Guid accountId)
            => ListLabelsAsync(offset, limit, accountId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListLabelsResponseV1> ListLabelsAsync(System.Nullable<int> offset, System.Nullable<int> limit, System.Guid accountId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListLabelsAsync");

        public System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Tag>> CreateLabelsAsync(System.Collections.Generic.IEnumerable<NameDescription> body, System.Guid accountId)
            => CreateLabelsAsync(body, accountId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Tag>> CreateLabelsAsync(System.Collections.Generic.IEnumerable<NameDescription> body, System.Guid accountId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("CreateLabelsAsync");

        public System.Threading.Tasks.Task<Tag> GetLabelAsync(System.Guid accountId, string labelId)
            => GetLabelAsync(accountId, labelId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Tag> GetLabelAsync(System.Guid accountId, string labelId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetLabelAsync");

        public System.Threading.Tasks.Task DeleteLabelAsync(System.Guid accountId, string labelId)
            => DeleteLabelAsync(accountId, labelId, System.Threading.CancellationToken.None);

        /// <summary>
        /// DeleteLabelAsync returns a plain Task, but its throw still happens at the call, not when
        /// the task is awaited.
        /// </summary>
        public System.Threading.Tasks.Task DeleteLabelAsync(System.Guid accountId, string labelId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("DeleteLabelAsync");

        public System.Threading.Tasks.Task<Tag> UpdateLabelAsync(NameDescription body, System.Guid accountId, string labelId)
            => UpdateLabelAsync(body, accountId, labelId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<Tag> UpdateLabelAsync(NameDescription body, System.Guid accountId, string labelId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("UpdateLabelAsync");

        public System.Threading.Tasks.Task<AttachLabelsResponseV1> AttachLabelsAsync(Body6 body, System.Guid accountId, string groupId, string collectionId)
            => AttachLabelsAsync(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<AttachLabelsResponseV1> AttachLabelsAsync(Body6 body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("AttachLabelsAsync");

        public System.Threading.Tasks.Task<DetachLabelsResponseV1> DetachLabelsAsync(Body7 body, System.Guid accountId, string groupId, string collectionId)
            => DetachLabelsAsync(body, accountId, groupId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<DetachLabelsResponseV1> DetachLabelsAsync(Body7 body, System.Guid accountId, string groupId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("DetachLabelsAsync");

        public System.Threading.Tasks.Task<ListUnitsResponseV1> ListUnitsAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids)
            => ListUnitsAsync(offset, limit, ids, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListUnitsResponseV1> ListUnitsAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListUnitsAsync");

        public System.Threading.Tasks.Task<ListDisciplinesResponseV1> ListDisciplinesAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids)
            => ListDisciplinesAsync(offset, limit, ids, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListDisciplinesResponseV1> ListDisciplinesAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListDisciplinesAsync");

        public System.Threading.Tasks.Task<ListSpecsResponseV1> ListSpecsAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids)
            => ListSpecsAsync(offset, limit, ids, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListSpecsResponseV1> ListSpecsAsync(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListSpecsAsync");

        public System.Threading.Tasks.Task<ListGroupsResponseV1> ListClassificationGroupsAsync(System.Nullable<int> offset, System.Nullable<int> limit, System.Nullable<bool> filterbindable, string ids)
            => ListClassificationGroupsAsync(offset, limit, filterbindable, ids, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListGroupsResponseV1> ListClassificationGroupsAsync(System.Nullable<int> offset, System.Nullable<int> limit, System.Nullable<bool> filterbindable, string ids, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListClassificationGroupsAsync");

        public System.Threading.Tasks.Task<ListCategoriesResponseV1> ListCategoriesAsync(System.Nullable<int> offset, System.Nullable<int> limit, System.Nullable<bool> filterbindable, string ids)
            => ListCategoriesAsync(offset, limit, filterbindable, ids, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListCategoriesResponseV1> ListCategoriesAsync(System.Nullable<int> offset, System.Nullable<int> limit, System.Nullable<bool> filterbindable, string ids, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListCategoriesAsync");

        public System.Threading.Tasks.Task<ListParametersResponseV1> ListParametersV1Async(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Guid accountId, string collectionId)
            => ListParametersV1Async(offset, limit, ids, accountId, collectionId, System.Threading.CancellationToken.None);

        public System.Threading.Tasks.Task<ListParametersResponseV1> ListParametersV1Async(System.Nullable<int> offset, System.Nullable<int> limit, string ids, System.Guid accountId, string collectionId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("ListParametersV1Async");

        public System.Threading.Tasks.Task<Response13> GetEnumerationsInternalAsync(string accountId, System.Nullable<int> offset, System.Nullable<int> limit, System.Collections.Generic.IEnumerable<object> ids, string groupId)
            => GetEnumerationsInternalAsync(accountId, offset, limit, ids, groupId, System.Threading.CancellationToken.None);

        /// <summary>
        /// Here accountId is a string rather than a Guid as elsewhere, and ids is a sequence of
        /// objects.
        /// </summary>
        public System.Threading.Tasks.Task<Response13> GetEnumerationsInternalAsync(string accountId, System.Nullable<int> offset, System.Nullable<int> limit, System.Collections.Generic.IEnumerable<object> ids, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetEnumerationsInternalAsync");

        public System.Threading.Tasks.Task<Response15> GetSpecsInternalAsync(string accountId, System.Nullable<int> offset, System.Nullable<int> limit, System.Collections.Generic.IEnumerable<object> ids, string groupId)
            => GetSpecsInternalAsync(accountId, offset, limit, ids, groupId, System.Threading.CancellationToken.None);

        /// <summary>
        /// Same argument list as GetEnumerationsInternalAsync, with Response15 as the result type.
        /// </summary>
        public System.Threading.Tasks.Task<Response15> GetSpecsInternalAsync(string accountId, System.Nullable<int> offset, System.Nullable<int> limit, System.Collections.Generic.IEnumerable<object> ids, string groupId, System.Threading.CancellationToken cancellationToken)
            => throw NotInSource("GetSpecsInternalAsync");

        /// <summary>
        /// The single send path for every working operation. It builds the request, attaches a JSON
        /// body if there is one, sends it, reads the whole reply as text, and only then decides by
        /// status. Because the body is buffered as a string first, large replies are held in memory
        /// in full, and every exception can carry the raw text.
        /// </summary>
        private async System.Threading.Tasks.Task<T> Send<T>(HttpMethod method, string route, object body, System.Threading.CancellationToken cancellationToken)
        {
            // A relative route is resolved against the HttpClient's BaseAddress. With no
            // BaseAddress set, HttpClient rejects the relative URI with InvalidOperationException.
            using (var request = new System.Net.Http.HttpRequestMessage(method, new System.Uri(route, System.UriKind.RelativeOrAbsolute)))
            {
                // A null body sends no content at all, which is how the GET and DELETE operations
                // call it. A non-null body is sent as UTF-8 JSON text with a Content-Type of
                // "application/json; charset=utf-8".
                if (body != null)
                    request.Content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body, Settings), System.Text.Encoding.UTF8, "application/json");
                // Asks for JSON, the only form the parsing below handles.
                request.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                // With ResponseHeadersRead, SendAsync returns once the headers arrive. The body is
                // then read inside this block, before the response is disposed.
                using (var response = await _httpClient.SendAsync(request, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    // The int cast lets any code, named or not, reach the checks below.
                    var status = (int)response.StatusCode;
                    // Reading the body before any status check is what lets both exceptions below
                    // carry the raw text. The token also cancels this read, not only the send.
                    var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                    // A 204 yields default(T), which is null for every result type used here, so
                    // callers of the typed operations must allow a null result.
                    if (status == 204)
                        return default(T);
                    // Only 200 and 201 count as success: a 202, 207 or 404 each throws with the
                    // status and body text and no inner exception.
                    if (status != 200 && status != 201)
                        throw new ParametersV1ClientException("The HTTP status code of the response was not expected (" + status + ").", status, text, null);
                    // Only Newtonsoft's JsonException is wrapped. Any other exception from parsing
                    // passes through unchanged.
                    try
                    {
                        // Parsing uses the same Settings as serializing. An extra JSON property
                        // the result type lacks is ignored rather than failing.
                        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(text, Settings);
                    }
                    catch (Newtonsoft.Json.JsonException exception)
                    {
                        // A body that is not valid JSON for T is reported with the status, the
                        // text and the JsonException as inner exception. The message names T's
                        // full name, e.g. "Autodesk.ParametersV1.Generated.Client.Response3".
                        throw new ParametersV1ClientException("Could not deserialize the response body string as " + typeof(T).FullName + ".", status, text, exception);
                    }
                }
            }
        }

        /// <summary>
        /// A route segment: escaped whole, so '/' or '?' in a value stays inside it; a null value
        /// is refused before any request.
        /// </summary>
        private static string E(object value, [System.Runtime.CompilerServices.CallerArgumentExpression("value")] string name = null)
        {
            // The check matters only for the string ids, because a boxed Guid is never null.
            // CallerArgumentExpression gives the exception the caller's argument text as its
            // parameter name, e.g. "groupId" for E(groupId). The callers are not async, so the
            // ArgumentNullException is thrown at the call while the route is being built, before
            // Send runs.
            if (value == null)
                throw new System.ArgumentNullException(name);
            // The invariant culture keeps the text of numbers and Guids independent of the
            // thread's culture. An id "a/b?c" becomes "a%2Fb%3Fc". An empty string passes the null
            // check and gives an empty segment, as in "groups//collections".
            return System.Uri.EscapeDataString(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// "?name=value&..." of the pairs whose value is set, escaped; empty when none is.
        /// </summary>
        private static string Query(params (string Name, object Value)[] pairs)
        {
            // Collects the pairs into one query string, with '?' before the first written pair and
            // '&' before each later one.
            var query = new System.Text.StringBuilder();
            // Pairs are written in the order given, so the query follows the call site's argument
            // order.
            foreach (var pair in pairs)
            {
                // Only null is skipped, so an empty string still writes "name=". Values are
                // escaped, but names are appended as they are, so they must already be URL-safe,
                // as the fixed names at the call sites are.
                if (pair.Value != null)
                    query.Append(query.Length == 0 ? '?' : '&').Append(pair.Name).Append('=')
                        .Append(System.Uri.EscapeDataString(System.Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture)));
            }
            // Returns "" when every value is null, so the callers can always append the result to
            // the route.
            return query.ToString();
        }

        /// <summary>
        /// Returns rather than throws, so that the refusing members can be written as "=&gt; throw
        /// NotInSource(...)". The message starts with the operation name passed in.
        /// </summary>
        private static System.NotSupportedException NotInSource(string operation)
            => new System.NotSupportedException(operation + ": this operation's generated body and route are not in the source.");
    }
}
