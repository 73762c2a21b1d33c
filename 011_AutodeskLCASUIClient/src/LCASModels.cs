/*
 * Newtonsoft.Json data shapes for data exchanged with the web page. Each JsonProperty attribute
 * fixes the JSON key, so renaming a C# property leaves the JSON unchanged, while editing a key
 * string changes what the page must send or receive.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.LCASUIClient
{
    /// <summary>
    /// Load case with the extra useforLC value, which is kept as a string rather than a bool.
    /// </summary>
    public class JsonLoadCaseForGenerateLCs : JsonLoadCase
    {
        [JsonProperty("useforLC")]
        public string UseforLC { get; set; }
    }

    public class JsonLoadCase
    {
        /// <summary>
        /// The key here is _id, while JsonLoadNature and JsonLoadCombinationUsage use id.
        /// </summary>
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("nature")]
        public string Nature { get; set; }

        [JsonProperty("subNature")]
        public string SubNature { get; set; }

    }

    /// <summary>
    /// Top-level reply from the page. The flags say which action was requested, and Data carries
    /// the filter, data source and configuration values.
    /// </summary>
    public class JsonReturnData
    {
        [JsonProperty("isGenerateLC")]
        public bool IsGenerateLC { get; set; }

        [JsonProperty("isClose")]
        public bool IsClose { get; set; }

        [JsonProperty("isSave")]
        public bool IsSave { get; set; }

        [JsonProperty("saveLoadCombinationsInRevit")]
        public bool SaveLoadCombinationsInRevit { get; set; }

        [JsonProperty("data")]
        public ClientUIReturnedData Data { get; set; }
    }

    public class ClientUIReturnedData
    {
        [JsonProperty("filterValues")]
        public List<JsonFilterValues> FilterValues { get; set; }

        [JsonProperty("dataSourceValues")]
        public List<ControlsDataSources> DataSourceValues { get; set; }

        [JsonProperty("configurationData")]
        public JsonConfigurationData ConfigurationData { get; set; }
    }

    public class JsonConfigurationData
    {
        /// <summary>
        /// The JSON key LoadCaseNatures maps to the differently named LoadNatures property.
        /// </summary>
        [JsonProperty("LoadCaseNatures")]
        public List<JsonLoadNature> LoadNatures { get; set; }

        [JsonProperty("LoadCombinationUsages")]
        public List<JsonLoadCombinationUsage> LoadCombinationUsages { get; set; }
    }

    public class JsonLoadNature
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class JsonLoadCombinationUsage
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    public class JsonFilterValues
    {
        [JsonProperty("filterName")]
        public string FilterName { get; set; }

        [JsonProperty("filterValue")]
        public string FilterValue { get; set; }
    }

    public class CountryAndStandardClass
    {
        [JsonProperty("myFilterRegion")]
        public string MyFilterRegion { get; set; }

        [JsonProperty("myFilterCodeCombinations")]
        public string MyFilterCodeCombinations { get; set; }
    }
}
