using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Autodesk.Nucleus.Index.Entities.V2.CustomProperties;

namespace Autodesk.Nucleus.Index.Entities.V2
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class PropertyModelBindingDef 
    {
        /// <summary>
        /// Lineage or File version urn. 
        /// 
        /// It cannot be File URN (tip), nor Lineage URN (tip).
        /// </summary>
        [JsonProperty("lineageUrn", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^(urn:jalranix\\S+:dm\\.lineage:\\S+|urn:jalranix\\S+:fs\\.file:vf\\.\\S+\\?version=\\d+)$")]
        public string LineageUrn { get; set; }

        /// <summary>
        /// Property ID that is being bound
        /// </summary>
        [JsonProperty("propId", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[p|c][A-Fa-f0-9]{8}$")]
        public string PropId { get; set; }

        /// <summary>
        /// Tombstone marker for the state of the record
        /// </summary>
        [JsonProperty("isDeleted", Required = Required.Always)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Defines applicability criteria for a given prop
        /// </summary>
        [JsonProperty("condition", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public BindingCondition Condition { get; set; }

        /// <summary>
        /// DisplayGroupIds are a user-defined value used to organize properties by some user-defined grouping. Providing a displayGroupId for a property in a given model stores that information in the backend. To query a model's displayGroupIds, the user gets the displayGroups of the manifest links of a model, then uses this field to query for a subset or all the properties that are defined in that displayGroup.
        ///
        /// Available as of Index 1.83
        /// </summary>
        [JsonProperty("displayGroupId", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647, MinimumLength = 1)]
        public string DisplayGroupId { get; set; }

        /// <summary>
        /// Timestamp of the created resource
        /// </summary>
        [JsonProperty("lastModifiedAt", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[0-9\\-]+T[0-9:\\.]+Z$")]
        public System.DateTimeOffset LastModifiedAt { get; set; }

        /// <summary>
        /// Id of the user who modified the record.
        ///
        /// Will be missing if anonymous user performed the operation
        /// </summary>
        [JsonProperty("lastModifiedBy", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.StringLength(32, MinimumLength = 1)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\S+$")]
        public string LastModifiedBy { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class AssignPropertyModelBindingDef 
    {
        /// <summary>
        /// Property ID that is being bound
        /// </summary>
        [JsonProperty("propId", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[p|c][A-Fa-f0-9]{8}$")]
        public string PropId { get; set; }
        
        /// <summary>
        /// Tombstone marker for the state of the property. The default option 'false' will unset the 'deleted' flag for a given propId. 'true' value will mark the property as deleted so it will not show up in the list endpoints response.
        /// </summary>
        [JsonProperty("isDeleted", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Defines applicability criteria for a given prop
        /// </summary>
        [JsonProperty("condition", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public BindingCondition Condition { get; set; }

        /// <summary>
        /// DisplayGroupIds are a user-defined value used to organize properties by some user-defined grouping. Providing a displayGroupId for a property in a given model stores that information in the backend. To query a model's displayGroupIds, the user gets the displayGroups of the manifest links of a model, then uses this field to query for a subset or all the properties that are defined in that displayGroup.
        ///
        /// Available as of Index 1.83
        /// </summary>
        [JsonProperty("displayGroupId", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647, MinimumLength = 1)]
        public string DisplayGroupId { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ListCustomPropertyToModelBindingsResponse
    {
        /// <summary>
        /// Timestamp of the last mutation made to the Custom Properties domain.
        /// </summary>
        [JsonProperty("lastModifiedAt", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[0-9\\-]+T[0-9:\\.]+Z$")]
        public System.DateTimeOffset LastModifiedAt { get; set; }

        /// <summary>
        /// Optional pagination info
        /// </summary>
        [JsonProperty("pagination", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Pagination Pagination { get; set; }
        
        [JsonProperty("results", Required = Required.Always)]
        [Required]
        public System.Collections.Generic.List<PropertyModelBindingDef> Results { get; set; } = new System.Collections.Generic.List<PropertyModelBindingDef>();
    }
}
