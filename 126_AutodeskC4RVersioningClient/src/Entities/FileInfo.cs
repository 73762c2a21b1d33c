/*
 * Describes one model file with its signed URL and size; a null VersionId is left out when
 * serialized, and PublishStatus is written as its enum name.
 */
namespace Autodesk.C4R.Versioning.Client.Entities
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    public class FileInfo
    {
        public string ModelName { get; set; }
        public string SignedUrl { get; set; }
        public string ItemId { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string VersionId { get; set; }
        public long Size { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public PublishStatus PublishStatus { get; set; }
    }
}
