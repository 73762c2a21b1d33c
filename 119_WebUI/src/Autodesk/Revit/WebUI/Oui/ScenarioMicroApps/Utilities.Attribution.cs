/*
 * Maps one entry of an attribution JSON array onto properties through Newtonsoft.Json, using
 * camelCase names for each field. ConvertAttributionParameters deserializes a list of these and
 * reads only the first.
 */
using Newtonsoft.Json;

namespace Autodesk.Revit.WebUI.Oui.ScenarioMicroApps {

    internal sealed class AttributionDataItem {
        /// <summary>
        /// NullValueHandling.Ignore skips null values, so a missing or null hasBeenModified leaves
        /// the default false.
        /// </summary>
        [JsonProperty(PropertyName = "hasBeenModified", NullValueHandling = NullValueHandling.Ignore)]
        public bool HasBeenModified { get; set; }

        [JsonProperty(PropertyName = "licenseUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string LicenseUrl { get; set; }

        [JsonProperty(PropertyName = "longAttribution", NullValueHandling = NullValueHandling.Ignore)]
        public string LongAttribution { get; set; }

        [JsonProperty(PropertyName = "providerUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string ProviderUrl { get; set; }

        [JsonProperty(PropertyName = "shortAttribution", NullValueHandling = NullValueHandling.Ignore)]
        public string ShortAttribution { get; set; }

        [JsonProperty(PropertyName = "termsAndConditionsUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string TermsAndConditionsUrl { get; set; }
    }
}
