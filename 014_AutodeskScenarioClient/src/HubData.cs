using System;
using System.Text.Json.Serialization;

namespace Autodesk.ScenarioClient
{
    /// <summary>
    /// Hub entry deserialized with System.Text.Json using the JSON property names shown.
    /// </summary>
    public class HubData
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }


        [JsonPropertyName("type")]
        public string Type { get; set; }


        [JsonPropertyName("attributes")]
        public HubAttributes Attributes { get; set; }
    }
}
