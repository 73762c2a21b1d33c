/*
 * Update policy from the metadata's update section; omitted fields give a check every 180 minutes
 * with kind Reload, the same kind the converter returns for unreadable text.
 */
using System.Text.Json.Serialization;
#pragma warning disable CS8618 // Non-nullable property must contain a non-null value when exiting constructor. Consider declaring as nullable.

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public class OuiUpdate
    {
        [JsonPropertyName("maxPeriodBetweenChecksInMinutes")]
        public int MaxPeriodBetweenChecksInMinutes { get; set; } = 180;

        [JsonPropertyName("kind")]
        public OuiUpdateKind Kind { get; set; } = OuiUpdateKind.Reload;
    }
}
