/*
 * Gives the hub-info response a type: its top-level "data" property deserializes into HubData.
 */
using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient;

public class HubForgeDMSchema
{
    [JsonPropertyName("data")]
    public HubData Data { get; set; }
}
