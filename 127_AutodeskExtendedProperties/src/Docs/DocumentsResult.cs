/*
 * Describes one document read from JSON by its URN, name and parent folder URN, with a check that
 * all three arrived.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Docs
{
    public sealed class DocumentsResult
    {
        [JsonProperty("urn")]
        public string URN { get; init; } = string.Empty;

        [JsonProperty("name")]
        public string Name { get; init; } = string.Empty;

        [JsonProperty("parentFolderUrn")]
        public string ParentFolderURN { get; init; } = string.Empty;

        /// <summary>
        /// True only when all three strings are non-empty, so a response missing any one field
        /// fails, since it keeps its empty default.
        /// </summary>
        public bool IsValid() =>
            !string.IsNullOrEmpty(URN) &&
            !string.IsNullOrEmpty(Name) &&
            !string.IsNullOrEmpty(ParentFolderURN);
    }
}
