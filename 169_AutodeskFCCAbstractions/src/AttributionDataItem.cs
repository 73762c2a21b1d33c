/*
 * Holds attribution and licensing details for a data item, mapped to camelCase JSON keys through
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;


namespace Autodesk.FCC.Abstractions
{ 
    public sealed class AttributionDataItem
    {
        /// <summary>
        /// HasBeenModified is a non-nullable bool, so NullValueHandling.Ignore never drops it and
        /// false is still written.
        /// </summary>
        [JsonProperty(PropertyName = "hasBeenModified", NullValueHandling = NullValueHandling.Ignore)]
        public bool HasBeenModified { get; set; }

        /// <summary>
        /// The string properties are left out of the serialized JSON when they are null.
        /// </summary>
        [JsonProperty(PropertyName = "licenseUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string LicenseUrl { get; set; }
        [JsonProperty(PropertyName = "longAttribution", NullValueHandling = NullValueHandling.Ignore)]
        public string LongAttribution { get; set; }
        [JsonProperty(PropertyName = "providerUrl",NullValueHandling = NullValueHandling.Ignore)]
        public string ProviderUrl { get; set; }
        [JsonProperty(PropertyName = "shortAttribution",NullValueHandling = NullValueHandling.Ignore)]
        public string ShortAttribution { get; set; }
        [JsonProperty(PropertyName = "termsAndConditionsUrl",NullValueHandling = NullValueHandling.Ignore)]
        public string TermsAndConditionsUrl { get; set; }
    }
}
