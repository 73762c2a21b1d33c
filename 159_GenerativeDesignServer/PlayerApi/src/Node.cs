using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GenerativeDesignServer;

/// <summary>An input or output node of a graph and its value.</summary>
public class Node
{
    [JsonProperty("id")]
    public Guid Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }

    [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }

    [JsonProperty("value")]
    public object Value { get; set; }

    [JsonProperty("valueString", NullValueHandling = NullValueHandling.Ignore)]
    public ValueStringContainer ValueString { get; set; }

    [JsonProperty("valueSchema", NullValueHandling = NullValueHandling.Ignore)]
    public ValueSchema ValueSchema { get; set; }

    /// <summary>Slider, dropdown, selection or 3D view details of the node.</summary>
    [JsonProperty("nodeTypeProperties", NullValueHandling = NullValueHandling.Ignore)]
    public object NodeTypeProperties { get; set; }
}

/// <summary>A value as the host shows it: a text, and for lists and dictionaries the items under their keys.</summary>
public class ValueStringContainer
{
    [JsonProperty("value")]
    public string Value { get; set; }

    [JsonProperty("path", NullValueHandling = NullValueHandling.Ignore)]
    public List<string> Path { get; set; }

    [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
    public Dictionary<string, ValueStringContainer> Items { get; set; }
}

public class NodeIssue
{
    [JsonProperty("type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public NodeIssueType Type { get; set; }

    [JsonProperty("message")]
    public string Message { get; set; }

    [JsonProperty("nodeId")]
    public Guid NodeId { get; set; }

    [JsonProperty("nodeName")]
    public string NodeName { get; set; }
}

public enum NodeIssueType
{
    Warning,
    Error,
    Failure
}

/// <summary>A value to set on an input node, as text.</summary>
public class NodeValue
{
    [JsonProperty("nodeId", Required = Required.Always)]
    public Guid NodeId { get; set; }

    [JsonProperty("value")]
    public string Value { get; set; }
}
