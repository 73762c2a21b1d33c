/*
 * Holds a project's name and account id from JSON.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Docs
{
    public sealed class ProjectResult
    {
        [JsonProperty("name")]
        public string Name { get; init; } = string.Empty;

        [JsonProperty("accountId")]
        public string AccountId { get; init; } = string.Empty;

        /// <summary>
        /// Both must be non-empty; a null or absent value fails the check.
        /// </summary>
        public bool IsValid() =>
            !string.IsNullOrEmpty(Name) &&
            !string.IsNullOrEmpty(AccountId);
    }
}
