/*
 * One entry of the metadata's queryStrings map, keyed by parameter name there; a missing
 * description reads as an empty string and a missing required flag as false.
 */
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public class OuiQueryStringParameter
    {
        private string _description;

        [JsonPropertyName("description")]
        public string Description
        {
            get => _description ?? string.Empty;
            set => _description = value;
        }

        [JsonPropertyName("required")]
        public bool Required { get; set; }
    }
}
