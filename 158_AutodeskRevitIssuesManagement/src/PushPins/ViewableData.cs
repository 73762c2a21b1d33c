/*
 * JSON shape of a viewable; Newtonsoft leaves Is3D out of serialized output when it is null.
 */
using Newtonsoft.Json;

namespace Autodesk.Revit.Issues.Management.PushPins;

public class ViewableData
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool? Is3D { get; set; }

    public string Name { get; set; }
    public string ViewableGuid { get; set; }
    public string ViewableId { get; set; }
}
