using Newtonsoft.Json;

namespace Autodesk.Revit.FCC.ContextualData;

// Represents the ownership transfer data structure used for importing data elements into Revit.
public class OwnershipTransferData
{
    /// <summary>
    /// Each field keeps the raw JSON subtree as an object so it can be turned back into a JSON
    /// string with ToString and passed on.
    /// </summary>
    [JsonProperty("geolocation")] public object GeoLocation;
    [JsonProperty("representations")] public object Representations;
    [JsonProperty("attributions")] public object Attributions;
}
