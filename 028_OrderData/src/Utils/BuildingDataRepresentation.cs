namespace OrderData.Utils
{
    /// <summary>
    /// Represents the main data structure containing building tile information.
    /// </summary>
    public class BuildingDataRepresentation
    {
        /// <summary>
        /// Gets or sets the building's element id.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "elementId")]
        public string ElementId;

        /// <summary>
        /// Gets or sets the building's format.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "format")]
        public string Format;

        /// <summary>
        /// Gets or sets the URI of the building's ServiceEndpoint.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "serviceEndpoint")]
        public string ServiceEndpoint;
    }

}
