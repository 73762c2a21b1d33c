/*
 * Window style hints from preferredStyle. Kind is read by OuiStyleKindConverter, and unparseable
 * text becomes Palette; the three flags stay null when omitted, so callers can tell absent from
 * false.
 */
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public class OuiPreferredStyle
    {
        [JsonPropertyName("kind")]
        public OuiStyleKind Kind { get; set; }

        [JsonPropertyName("caption")]
        public bool? Caption { get; set; }

        [JsonPropertyName("resizable")]
        public bool? Resizable { get; set; }

        [JsonPropertyName("closeable")]
        public bool? Closeable { get; set; }
    }
}
