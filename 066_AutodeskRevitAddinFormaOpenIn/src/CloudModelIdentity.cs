using System;
using System.Text;
using Newtonsoft.Json;

namespace Autodesk.Revit.Addin.FormaOpenIn
{
    /// <summary>
    /// Represents a combination of ACC-related identifiers for a cloud model.
    /// </summary>
    public class CloudModelIdentity
    {
        /// <param name="scenarioId">The ID of the scenario (can be empty GUID).</param>
        /// <param name="scenarioFileUrn">The file URN identifying the scenario in ACC.</param>
        /// <param name="region">ACC server region, parsed from FCC.</param>
        /// <param name="accProjectId">The ACC project ID.</param>
        /// <param name="modelAccFileUrn">The file URN identifying the model (e.g. RVT/RCS) in ACC.</param>
        /// <param name="accHubId">The ACC issue hub ID.</param>
        public CloudModelIdentity(
            string scenarioId,
            string scenarioFileUrn,
            string region,
            string accProjectId,
            string modelAccFileUrn,
            string accHubId = null)
        {
            ScenarioId = scenarioId;
            ScenarioFileUrn = scenarioFileUrn;
            Region = region;
            AccProjectId = accProjectId;
            ModelAccFileUrn = modelAccFileUrn;
            AccHubId = accHubId;
        }

        /// <summary>
        /// The properties have no setters, so Newtonsoft fills them through the constructor by
        /// matching parameter names to these keys. Renaming a constructor parameter leaves that
        /// value null after deserialization.
        /// </summary>
        [JsonProperty("scenarioId")]
        public string ScenarioId { get; }

        [JsonProperty("scenarioFileUrn")]
        public string ScenarioFileUrn { get; }

        [JsonProperty("region")]
        public string Region { get; }

        [JsonProperty("accProjectId")]
        public string AccProjectId { get; }

        [JsonProperty("modelAccFileUrn")]
        public string ModelAccFileUrn { get; }

        [JsonProperty("accHubId")]
        public string AccHubId { get; }

        /// <summary>
        /// Input is Base64 text whose decoded bytes are UTF-8 JSON with the keys named in the
        /// JsonProperty attributes. Invalid Base64 throws before any JSON is parsed. A payload that
        /// decodes to the JSON literal null raises InvalidOperationException, so callers never
        /// receive null.
        /// </summary>
        public static CloudModelIdentity Deserialize(string input)
        {
            var json = Encoding.UTF8.GetString(Convert.FromBase64String(input));
            var result = JsonConvert.DeserializeObject<CloudModelIdentity>(json);
            if (result == null)
            {
                throw new InvalidOperationException("Got null back from Deserialize");
            }

            return result;
        }
    }
}
