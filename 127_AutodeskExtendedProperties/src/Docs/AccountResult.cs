/*
 * Holds an account name read from JSON; IsValid is false when the name is absent, null or empty.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Docs
{
    public sealed class AccountResult
    {
        [JsonProperty("name")]
        public string Name { get; init; } = string.Empty;

        public bool IsValid() =>
            !string.IsNullOrEmpty(Name);
    }
}
