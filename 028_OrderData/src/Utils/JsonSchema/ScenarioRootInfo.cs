/*
 * Plain data classes whose System.Text.Json attributes map a scenario document: one root holds a
 * single scenario and a list of models, and each model carries its own list of representations.
 * The scenario and each model share the same five identifying fields (name, project id, file URN,
 * id, revision). Every property has a public setter, so a deserializer can fill them in.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace OrderData.Utils.JsonSchema
{
  /// <summary>
  /// Scenario root info.
  /// </summary>
  internal class ScenarioRootInfo
  {
    /// <summary>
    /// Holds the single "scenario" object of the document; it stays null when the key is absent.
    /// </summary>
    [JsonPropertyName("scenario")]
    public ScenarioInfo Scenario { get; set; }

    /// <summary>
    /// Holds one entry per element of the "models" array.
    /// </summary>
    [JsonPropertyName("models")]
    public List<ModelInfo> Models { get; set; }
  }

  /// <summary>
  /// Scenario info.
  /// </summary>
  internal class ScenarioInfo
  {
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("accProjectId")]
    public string? AccProjectId { get; set; } 

    [JsonPropertyName("fileUrn")]
    public string? FileUrn { get; set; } 

    [JsonPropertyName("id")]
    public string? Id { get; set; } 

    [JsonPropertyName("revision")]
    public string? Revision { get; set; }
  }

  /// <summary>
  /// Model info.
  /// </summary>
  internal class ModelInfo
  {
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonPropertyName("accProjectId")]
    public string? AccProjectId { get; set; }

    [JsonPropertyName("fileUrn")]
    public string? FileUrn { get; set; }

    [JsonPropertyName("id")]
    public string? Id { get; set; }

    [JsonPropertyName("revision")]
    public string? Revision { get; set; }

    [JsonPropertyName("authoringEngine")]
    public string? AuthoringEngine { get; set; }

    /// <summary>
    /// Typed as object, so whatever JSON shape appears under "geolocation" is kept without a fixed
    /// schema.
    /// </summary>
    [JsonPropertyName("geolocation")]
    public object? Geolocation { get; set; }

    [JsonPropertyName("sourceReference")]
    public string? SourceReference { get; set; }

    /// <summary>
    /// Attributions are also kept untyped, like the geolocation.
    /// </summary>
    [JsonPropertyName("attributions")]
    public object? Attributions { get; set; }

    /// <summary>
    /// Each model lists its representations here; this property is not declared nullable.
    /// </summary>
    [JsonPropertyName("representations")]
    public List<Representation> Representations { get; set; }
  }

  /// <summary>
  /// Model representation.
  /// </summary>
  internal class Representation
  {
    /// <summary>
    /// The JSON key is all lowercase ("typeid"), unlike the camel-cased keys around it.
    /// </summary>
    [JsonPropertyName("typeid")]
    public string TypeId { get; set; }

    [JsonPropertyName("id")]
    public string Id { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    /// <summary>
    /// Nullable, so a representation may come without any inventory ids.
    /// </summary>
    [JsonPropertyName("inventoryIds")]
    public List<string>? InventoryIds { get; set; }
  }
}
