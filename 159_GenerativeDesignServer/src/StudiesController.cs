using Newtonsoft.Json;

namespace GenerativeDesignServer;

[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.1.0.0 (NJsonSchema v11.0.2.0 (Newtonsoft.Json v13.0.0.0))")]
public class GraphFolderInfoRequest
{
    [JsonProperty("path", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public string Path { get; set; }

    [JsonProperty("data", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public GraphFolderInfoOptions Data { get; set; }
}

[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.1.0.0 (NJsonSchema v11.0.2.0 (Newtonsoft.Json v13.0.0.0))")]
public class Vector {
    [JsonProperty("x", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public double X { get; set; }

    [JsonProperty("y", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public double Y { get; set; }

    [JsonProperty("z", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public double Z { get; set; }
}

[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.1.0.0 (NJsonSchema v11.0.2.0 (Newtonsoft.Json v13.0.0.0))")]
public class Camera {
    [JsonProperty("position", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public Vector Position { get; set; }

    [JsonProperty("look", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    public Vector Look { get; set; }
}

[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.1.0.0 (NJsonSchema v11.0.2.0 (Newtonsoft.Json v13.0.0.0))")]
public partial class ValueSchema {
    [JsonProperty("typeId", Required = Required.DisallowNull)]
    [System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
    public string TypeId { get; set; }

    [JsonProperty("context", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public ValueSchemaContext Context { get; set; }

    [JsonProperty("format", NullValueHandling = NullValueHandling.Ignore)]
    public string Format { get; set; }
}
