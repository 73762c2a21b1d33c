using Newtonsoft.Json;

namespace Autodesk.C4R.Versioning.Client.Entities
{
    public class PaginationInfo
    {
        public int Offset { get; set; }
        public int TotalResults { get; set; }

        /// <summary>
        /// Left out of the JSON when there is no next page.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string  NextUrl { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? NextOffset { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? PreviousOffset { get; set; }

        //Note: 600 was decided by Versioning as they want to keep the requests
        // to no more than 20 seconds.
        public int Limit { get; set; } = 600;
    }
}
