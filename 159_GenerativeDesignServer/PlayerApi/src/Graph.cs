using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GenerativeDesignServer;

/// <summary>The graph file a study or a graph run works on.</summary>
public class GraphTarget
{
    [JsonProperty("path", Required = Required.Always)]
    public string Path { get; set; } = "";

    /// <summary>Opens the file again even when the player has it open already.</summary>
    [JsonProperty("forceReopen", NullValueHandling = NullValueHandling.Ignore)]
    public bool ForceReopen { get; set; }
}

/// <summary>Body of POST graph/run: open the target, set the inputs, run, and answer what resultData asks for.</summary>
public class RunGraph
{
    [JsonProperty("target", Required = Required.Always)]
    public GraphTarget Target { get; set; } = new GraphTarget();

    [JsonProperty("inputs", NullValueHandling = NullValueHandling.Ignore)]
    public List<NodeValue> Inputs { get; set; } = new List<NodeValue>();

    [JsonProperty("getImage", NullValueHandling = NullValueHandling.Ignore)]
    public bool GetImage { get; set; }

    [JsonProperty("getGeometry", NullValueHandling = NullValueHandling.Ignore)]
    public bool GetGeometry { get; set; }

    [JsonProperty("resultData", NullValueHandling = NullValueHandling.Ignore)]
    public GraphInfoOptions ResultData { get; set; } = new GraphInfoOptions();
}

public class GraphInfoOptions
{
    [JsonProperty("status")]
    public bool Status { get; set; }

    [JsonProperty("inputs")]
    public bool Inputs { get; set; }

    [JsonProperty("outputs")]
    public bool Outputs { get; set; }

    [JsonProperty("issues")]
    public bool Issues { get; set; }
}

public class GraphFolderInfoOptions : GraphInfoOptions
{
}

public class GraphInfo
{
    [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
    public string Name { get; set; }

    /// <summary>"completed", or "failed" when a node is in error.</summary>
    [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
    public string Status { get; set; }

    [JsonProperty("inputs")]
    public List<Node> Inputs { get; set; } = new List<Node>();

    [JsonProperty("outputs")]
    public List<Node> Outputs { get; set; } = new List<Node>();

    [JsonProperty("issues", NullValueHandling = NullValueHandling.Ignore)]
    public List<NodeIssue> Issues { get; set; }
}

public class GraphResult
{
    [JsonProperty("info", Required = Required.Always)]
    public GraphInfo Info { get; set; } = new GraphInfo();

    /// <summary>Base64 PNG, or null when the graph has no image output.</summary>
    [JsonProperty("image", NullValueHandling = NullValueHandling.Ignore)]
    public string Image { get; set; }

    [JsonProperty("geometry", NullValueHandling = NullValueHandling.Ignore)]
    public List<GeometryData> Geometry { get; set; }
}

/// <summary>The geometry one output node shows, as a base64 binary glTF model.</summary>
public class GeometryData
{
    [JsonProperty("id")]
    public Guid Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("gltf")]
    public string Gltf { get; set; }
}
