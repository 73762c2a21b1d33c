/*
 * Describes a folder read from JSON and tells whether it is a project root and whether all four
 * fields were supplied.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Docs
{
    public sealed class FolderResult
    {
        [JsonProperty("name")]
        public string Name { get; init; } = string.Empty;

        [JsonProperty("parentUrn")]
        public string ParentURN { get; init; } = string.Empty;

        [JsonProperty("ownerType")]
        public string OwnerType { get; init; } = string.Empty;

        [JsonProperty("folderType")]
        public string FolderType { get; init; } = string.Empty;

        /// <summary>
        /// Both comparisons are exact and case-sensitive, so any other folder type or owner type,
        /// including an empty one, is not a root.
        /// </summary>
        public bool IsRoot() => "PROJECT_ROOT" == FolderType && "SYSTEM" == OwnerType;

        /// <summary>
        /// Absent fields keep their empty default and make this false.
        /// </summary>
        public bool IsValid() =>
            !string.IsNullOrEmpty(Name) &&
            !string.IsNullOrEmpty(ParentURN) &&
            !string.IsNullOrEmpty(OwnerType) &&
            !string.IsNullOrEmpty(FolderType);
    }
}
