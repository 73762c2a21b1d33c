/*
 * Carries the page's request to show an element in the current or previous version, and whether to
 * record analytics for it.
 */
using Newtonsoft.Json;

namespace Autodesk.LightboxUI.ChangesDetails
{
    public class JSShowVersion
    {
        [JsonProperty(PropertyName = "ElementId")]
        public string ElementId { get; set; }

        [JsonProperty(PropertyName = "ShowInPreviousVersion")]
        public bool ShowInPreviousVersion { get; set; }

        [JsonProperty(PropertyName = "RequestDataInstrumentation")]
        public bool RequestDataInstrumentation { get; set; }
    }
}
