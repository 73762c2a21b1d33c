/*
 * Holds the JSON bodies that ParametersV1Client sends and parses: permission trees, account,
 * group, collection and parameter records, and a multi-status error item. Every property is a
 * public get/set auto-property, and lists of ids use the ICollection alias, a collection of
 * strings. Bodies go through the client's camelCase settings, so Permissions.Read travels as
 * "read" and null properties are left out of a request.
 */
namespace Autodesk.ParametersV1.Generated.Client
{
    using System = global::System;
    using ICollection = System.Collections.Generic.ICollection<string>;

    // The request and response bodies the client interface names. Fields are written where a
    // caller reads or sets them (the parameter-service client, part 108); the other bodies stay
    // empty JSON objects until a caller needs their fields. Names travel in camelCase.

    public class Permissions
    {
        /// <summary>
        /// Each permission kind is its own object. One left null is omitted from a patch body, so a
        /// patch with only Read set sends {"read":{...}}.
        /// </summary>
        public Read Read { get; set; }
        public Write Write { get; set; }
        public Admin Admin { get; set; }
        public Delete Delete { get; set; }
    }

    public class Read
    {
        /// <summary>
        /// Groups and Services are string collections. An empty collection is still sent as [],
        /// because only null is dropped.
        /// </summary>
        public ICollection Groups { get; set; }
        public ICollection Services { get; set; }
    }

    public class Write
    {
        public ICollection Groups { get; set; }
        public ICollection Services { get; set; }
    }

    public class Admin
    {
        /// <summary>
        /// Admin and Delete carry service ids only, with no group ids.
        /// </summary>
        public ICollection Services { get; set; }
    }

    public class Delete
    {
        public ICollection Services { get; set; }
    }

    public class AccountCreationDataV2
    {
        public string AccountId { get; set; }
        public string TenantId { get; set; }
        /// <summary>
        /// Permissions may be null, in which case the account request carries only the two ids.
        /// </summary>
        public Permissions Permissions { get; set; }
    }

    public class AccountCreatedResponseV2
    {
        public Account Account { get; set; }
    }

    public class Account
    {
        public string Id { get; set; }
        public string TenantId { get; set; }
    }

    public class GroupCreationData
    {
        public string GroupId { get; set; }
    }

    /// <summary>A parameter group as GetGroup returns it.</summary>
    public class Response
    {
        public string Id { get; set; }
    }

    /// <summary>A group or collection after a permission patch.</summary>
    public class Response3
    {
        public string Id { get; set; }
        /// <summary>
        /// Permissions is filled only when the reply has a "permissions" object; otherwise it stays
        /// null.
        /// </summary>
        public Permissions Permissions { get; set; }
    }

    /// <summary>The body that creates a collection in a group.</summary>
    public class Body2
    {
        /// <summary>
        /// With Description null, the body is {"collectionId":...,"title":...}.
        /// </summary>
        public string CollectionId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class CreateCollectionResponse
    {
        public string CollectionId { get; set; }
    }

    public class GetCollectionResponseV2
    {
        public string Id { get; set; }
    }

    public class Parameter
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string SpecId { get; set; }
        /// <summary>
        /// ReadOnly is a plain bool, so it is always sent, even when false, and it reads as false
        /// when a reply omits it.
        /// </summary>
        public bool ReadOnly { get; set; }
    }

    public class ListParametersResponseV1
    {
        public System.Collections.Generic.ICollection<Parameter> Results { get; set; }
    }

    public class ParametersCreatedResponseV1
    {
        public System.Collections.Generic.ICollection<Parameter> Results { get; set; }
    }

    public class ParameterDefinitionCreationDataV2Internal
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string DataTypeId { get; set; }
        /// <summary>
        /// Like ReadOnly here, this flag is written even when false. Version is dropped from the
        /// body when null.
        /// </summary>
        public bool ReadOnly { get; set; }
        public string Version { get; set; }
    }

    /// <summary>One failed item of a multi-status (207) reply.</summary>
    public class Error
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// These types have no members. Serialized they are "{}", and a parsed reply keeps none of its
    /// fields, because unknown JSON properties are skipped under the default Newtonsoft settings.
    /// </summary>
    public class Anonymous { }
    public class AttachLabelsResponseV1 { }
    public class Body { }
    public class Body3 { }
    public class Body4 { }
    public class Body5 { }
    public class Body6 { }
    public class Body7 { }
    public class CollectionsBatchDataV2 { }
    public class CollectionsBatchResultV2 { }
    public class DetachLabelsResponseV1 { }
    public class GetSchemaResponseV1 { }
    public class ListCategoriesResponseV1 { }
    public class ListDisciplinesResponseV1 { }
    public class ListGroupsResponseV1 { }
    public class ListGroupsResponseV2 { }
    public class ListLabelsResponseV1 { }
    public class ListParameterCollectionsResponseV2 { }
    public class ListSpecsResponseV1 { }
    public class ListUnitsResponseV1 { }
    public class NameDescription { }
    public class ParameterDefinition { }
    public class ParameterDefinitionCreationDataV2 { }
    public class ParameterIds { }
    public class ParameterMetadatasRequest { }
    public class ParametersBatchDataV2 { }
    public class ParametersBatchResultV2 { }
    public class ParametersIndicesResponseV1 { }
    public class ParametersRenderData { }
    public class ParametersSearchResponseV1 { }
    public class Response2 { }
    public class Response4 { }
    public class Response5 { }
    public class Response6 { }
    public class Response8 { }
    public class Response10 { }
    public class Response11 { }
    public class Response13 { }
    public class Response15 { }
    public class SearchOptions { }
    public class Tag { }
}
