using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Autodesk.Nucleus.Index.Entities.V2.CustomProperties;

namespace Autodesk.Nucleus.Index.Entities.V2
{
    using System = global::System;

    //
    // POST REQUEST AND RESPONSE
    //
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class AssignCustomPropValuesToTipVersionResponse 
    {

        /// <summary>
        /// The internal status of the assignment command.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [Required(AllowEmptyStrings = true)]
        public AssignCustomPropValuesToTipVersionResponseStatus Status { get; set; }

        /// <summary>
        /// Timestamp of the last mutation made to the Custom Properties domain.
        /// </summary>
        [JsonProperty("lastModifiedAt", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[0-9\\-]+T[0-9:\\.]+Z$")]
        public System.DateTimeOffset LastModifiedAt { get; set; }

        /// <summary>
        /// [ order: ascending ]
        /// </summary>
        [JsonProperty("successfulSvf2Ids", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [MinLength(1)]
        public System.Collections.Generic.List<int> SuccessfulSvf2Ids { get; set; }

        /// <summary>
        /// [ order: ascending ]
        /// </summary>
        [JsonProperty("errors", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [MinLength(1)]
        public System.Collections.Generic.List<CustomPropAssignmentError> Errors { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class CustomPropAssignmentError 
    {
        /// <summary>
        /// Svf2 Id that was subject of the assignment command
        /// </summary>
        [JsonProperty("svf2Id", Required = Required.Always)]
        public int Svf2Id { get; set; }

        /// <summary>
        /// Error code (with reference to value placed in 'error' top level prop)
        /// </summary>
        [JsonProperty("code", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        public string Code { get; set; }

        /// <summary>
        /// Error details (with reference to value placed in 'error' top level prop)
        /// </summary>
        [JsonProperty("detail", Required = Required.Always)]
        [Required]
        public string Detail { get; set; }
    }

    //
    // GET INDEXES BY PROPS AND VALUES
    //

    /// <summary>
    /// CustomPropEntries sorted by svf2Id ascending
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class CustomPropEntry 
    {
        /// <summary>
        /// Section-2 Table Id
        /// </summary>
        [JsonProperty("svf2Id", Required = Required.Always)]
        public int Svf2Id { get; set; }

        /// <summary>
        /// Property ID
        /// </summary>
        [JsonProperty("propId", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[p|c][A-Fa-f0-9]{8}$")]
        public string PropId { get; set; }

        /// <summary>
        /// Custom Property Value
        /// </summary>
        [JsonProperty("value", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public object Value { get; set; }
    }

    //
    // GET VALUES BY INDEXES AND PROPS
    //
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ObjectPropValues 
    {
        /// <summary>
        /// Section-2 table id
        /// </summary>
        [JsonProperty("svf2Id", Required = Required.Always)]
        public int Svf2Id { get; set; }

        /// <summary>
        /// List of requested custom properties which are present on the object.
        /// </summary>
        [JsonProperty("props", Required = Required.Always)]
        [Required]
        public CustomPropValues Props { get; set; } = new CustomPropValues();
    }

    //
    // GET AUDIT LOG
    //
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class CustomPropAuditEntry 
    {
        /// <summary>
        /// Section-2 table id
        /// </summary>
        [JsonProperty("svf2Id", Required = Required.Always)]
        public int Svf2Id { get; set; }

        /// <summary>
        /// One of the propIds from the request.
        ///
        /// Will be null if we removed all custom property values for a given key
        /// </summary>
        [JsonProperty("propId", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[p|c][A-Fa-f0-9]{8}$")]
        public string PropId { get; set; }

        /// <summary>
        /// Custom Property Value
        /// </summary>
        [JsonProperty("value", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public object Value { get; set; }

        /// <summary>
        /// Timestamp of the version application time
        /// </summary>
        [JsonProperty("createdAt", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^[0-9\\-]+T[0-9:\\.]+Z$")]
        public System.DateTimeOffset CreatedAt { get; set; }

        /// <summary>
        /// Id of the user who assigned the property values.
        ///
        /// Will be missing if anonymous user performed the operation
        /// </summary>
        [JsonProperty("createdBy", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.StringLength(32, MinimumLength = 1)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^\\S+$")]
        public string CreatedBy { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ListCustomPropsResponse 
    {
        /// <summary>
        /// Timestamp of the last mutation made to the Custom Properties domain.
        ///
        /// Can be used for caching purpose.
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

        /// <summary>
        /// "errors" with code "unexpected" returned.
        /// </summary>
        [JsonProperty("error", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ListCustomPropsError Error { get; set; }

        /// <summary>
        /// Sorted by 'propId' field.
        /// </summary>
        [JsonProperty("results", Required = Required.Always)]
        [Required]
        public System.Collections.Generic.List<CustomPropEntry> Results { get; set; } = new System.Collections.Generic.List<CustomPropEntry>();
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ListCustomPropsError 
    {
        /// <summary>
        /// Error code (with reference to value placed in 'error' top level prop)
        /// </summary>
        [JsonProperty("code", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        public string Code { get; set; }

        /// <summary>
        /// Error details (with reference to value placed in 'error' top level prop)
        /// </summary>
        [JsonProperty("detail", Required = Required.Always)]
        [Required]
        public string Detail { get; set; }
    }


    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ListCustomPropValuesResponse 
    {
        /// <summary>
        /// Timestamp of the last mutation made to the Custom Properties domain.
        ///
        /// Can be used for caching purpose.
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
        
        /// <summary>
        /// "errors" with code "unexpected" returned.
        /// </summary>
        [JsonProperty("error", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ListCustomPropsError Error { get; set; }

        /// <summary>
        /// Sorted by 'svf2Id' field.
        /// </summary>
        [JsonProperty("results", Required = Required.Always)]
        [Required]
        public System.Collections.Generic.List<ObjectPropValues> Results { get; set; } = new System.Collections.Generic.List<ObjectPropValues>();
    }


    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ListCustomPropsAuditResponse 
    {
        /// <summary>
        /// Timestamp of the last mutation made to the Custom Properties domain.
        ///
        /// Can be used for caching purpose.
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
        
        /// <summary>
        /// "errors" with code "unexpected" returned.
        /// </summary>
        [JsonProperty("error", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public ListCustomPropsAuditError Error { get; set; }
        
        /// <summary>
        /// Sorted by 'createdAt'.
        /// </summary>
        [JsonProperty("results", Required = Required.Always)]
        [Required]
        public System.Collections.Generic.List<CustomPropAuditEntry> Results { get; set; } = new System.Collections.Generic.List<CustomPropAuditEntry>();
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class ListCustomPropsAuditError 
    {
        /// <summary>
        /// Error code (with reference to value placed in 'error' top level prop)
        /// </summary>
        [JsonProperty("code", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        public string Code { get; set; }

        /// <summary>
        /// Error details (with reference to value placed in 'error' top level prop)
        /// </summary>
        [JsonProperty("detail", Required = Required.Always)]
        [Required]
        public string Detail { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class FilterCustomPropValuesRequest 
    {
        /// <summary>
        /// The filter request will return values for Svf2Ids which are included in this list.
        /// 
        /// Length must be between 1 and 25K elements.
        ///
        /// If both propIds and svf2Ids are defined (must not be empty), we will check intersection of the two lists.
        /// </summary>
        [JsonProperty("svf2Ids", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [MinLength(1)]
        [MaxLength(25000)]
        public System.Collections.Generic.List<int> Svf2Ids { get; set; }

        /// <summary>
        /// The filter request will return values for propIds which are included in this list.
        /// 
        /// Length must be between 1 and 1000 elements.
        /// </summary>
        [JsonProperty("propIds", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [MinLength(1)]
        [MaxLength(1000)]
        public System.Collections.Generic.List<string> PropIds { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum AssignCustomPropValuesToTipVersionResponseStatus
    {
        [EnumMember(Value = "SUCCEEDED")]
        SUCCEEDED = 0,

        [EnumMember(Value = "SUCCEEDED_PARTIALLY")]
        SUCCEEDED_PARTIALLY = 1,

        [EnumMember(Value = "FAILED")]
        FAILED = 2,
    }
}
