using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Autodesk.LCASUIClient
{
    /// <summary>
    /// One of the page's data sources as it posts it back, the same shape the host sends it
    /// (dataSourceKey, data, regions); the rows stay JSON.
    /// </summary>
    public class ControlsDataSources
    {
        [JsonProperty("dataSourceKey")]
        public string DataSourceKey { get; set; }

        [JsonProperty("data")]
        public JToken Data { get; set; }

        [JsonProperty("regions")]
        public List<string> Regions { get; set; }
    }
}
