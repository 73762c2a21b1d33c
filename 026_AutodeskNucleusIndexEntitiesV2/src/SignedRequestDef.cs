using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Autodesk.Nucleus.Index.Entities.V2.CustomProperties;

namespace Autodesk.Nucleus.Index.Entities.V2
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class VdsSignedRequestDef 
    {
        /// <summary>
        /// Signed url to the S3 file, any client must include this url in case 'state' == 'FINISHED', as it is going to proceed with the file download.
        /// </summary>
        [JsonProperty("location", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        public string Location { get; set; }

        /// <summary>
        /// Any client should observe the job's 'state' prop and follow with the next steps when 'state' changes status to 'FINISHED'.
        /// </summary>
        [JsonProperty("state", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [JsonConverter(typeof(StringEnumConverter))]
        public JobState State { get; set; }

        /// <summary>
        /// This field is null while 'state' is 'PROCESSING'. When 'state' becomes 'FINISHED', ForgeData service could have, or not, something to return, so that a string is then set for the payload. When this happens then a different 'location' url is set for the job, which could be either an empty json like '{}', or when request has been performed with extraData='true', then '{"results":[...]}'.
        /// </summary>
        [JsonProperty("payload", Required = Required.AllowNull)]
        public string Payload { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class Versions 
    {
        /// <summary>
        /// The file version to be queried
        /// </summary>
        [JsonProperty("versionUrn", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^urn:jalranix\\S+:fs\\.file:vf\\.\\S+\\?version=\\d+$")]
        public string VersionUrn { get; set; }

        /// <summary>
        /// A recursive document that leverages JSON to allow a rich available query method for the section-2 tables
        /// </summary>
        [JsonProperty("query", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public SqlBinaryExpression Query { get; set; }

        /// <summary>
        /// Define output projection.
        /// </summary>
        [JsonProperty("columns", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public SqlColumnsExpression Columns { get; set; }

        /// <summary>
        /// Optional mixed results space control.
        /// </summary>
        [JsonProperty("contents", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public IndexContents Contents { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public class Diffs 
    {
        /// <summary>
        /// Previous file version to be compared
        /// </summary>
        [JsonProperty("prevVersionUrn", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^urn:jalranix\\S+:fs\\.file:vf\\.\\S+\\?version=\\d+$")]
        public string PrevVersionUrn { get; set; }

        /// <summary>
        /// Current file version being compared
        /// </summary>
        [JsonProperty("curVersionUrn", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        [System.ComponentModel.DataAnnotations.RegularExpression("^urn:jalranix\\S+:fs\\.file:vf\\.\\S+\\?version=\\d+$")]
        public string CurVersionUrn { get; set; }

        /// <summary>
        /// A recursive document that leverages JSON to allow a rich available query method for the section-2 tables
        /// </summary>
        [JsonProperty("query", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public SqlBinaryExpression Query { get; set; }

        /// <summary>
        /// Define output projection.
        /// </summary>
        [JsonProperty("columns", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public SqlColumnsExpression Columns { get; set; }

        /// <summary>
        /// Optional mixed results space control.
        /// </summary>
        [JsonProperty("contents", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public IndexContents Contents { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum ManifestStatus
    {
        [EnumMember(Value = "Failed")]
        Failed = 0,

        [EnumMember(Value = "Running")]
        Running = 1,

        [EnumMember(Value = "Succeeded")]
        Succeeded = 2,
    }


    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum CompositeMode
    {
        [EnumMember(Value = "LeafOnly")]
        LeafOnly = 0,

        [EnumMember(Value = "LeafAndComposite")]
        LeafAndComposite = 1,

        [EnumMember(Value = "Strict")]
        Strict = 2,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum Renderable
    {
        [EnumMember(Value = "renderable_objs")]
        Renderable_objs = 0,

        [EnumMember(Value = "non_renderable_objs")]
        Non_renderable_objs = 1,

        [EnumMember(Value = "all_objs")]
        All_objs = 2,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum DiffType
    {
        [EnumMember(Value = "OBJECT_ADDED")]
        OBJECT_ADDED = 0,

        [EnumMember(Value = "OBJECT_REMOVED")]
        OBJECT_REMOVED = 1,

        [EnumMember(Value = "OBJECT_CHANGED")]
        OBJECT_CHANGED = 2,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum FieldType
    {
        [EnumMember(Value = "Unknown")]
        Unknown = 0,

        [EnumMember(Value = "Boolean")]
        Boolean = 1,

        [EnumMember(Value = "Integer")]
        Integer = 2,

        [EnumMember(Value = "Double")]
        Double = 3,

        [EnumMember(Value = "Blob")]
        Blob = 4,

        [EnumMember(Value = "DbKey")]
        DbKey = 5,

        [EnumMember(Value = "String")]
        String = 6,

        [EnumMember(Value = "LocalizableString")]
        LocalizableString = 7,

        [EnumMember(Value = "DateTime")]
        DateTime = 8,

        [EnumMember(Value = "GeoLocation")]
        GeoLocation = 9,

        [EnumMember(Value = "Position")]
        Position = 10,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.21.0 (Newtonsoft.Json v9.0.0.0)")]
    public enum JobState
    {
        [EnumMember(Value = "PROCESSING")]
        PROCESSING = 0,

        [EnumMember(Value = "FINISHED")]
        FINISHED = 1,

        [EnumMember(Value = "FAILED")]
        FAILED = 2,
    }
}
