/*
 * Shape of a JSON error body, whose title and detail become exception text.
 */
namespace Autodesk.C4R.Versioning.Client.Entities
{
    using Newtonsoft.Json;

    public class ErrorResponse
    {
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("detail")]
        public string Detail { get; set; }
    }
}
