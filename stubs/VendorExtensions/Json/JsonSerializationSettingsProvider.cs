// Stand-in for the vendor's helper library: JsonSerializationSettingsProvider, camelCase names, enums as strings, nulls left out.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Extensions.Json.Serialization
{
    public class JsonSerializationSettingsProvider : IJsonSerializationSettingsProvider
    {
        /// <summary>A new settings object each call, so callers may change theirs.</summary>
        public JsonSerializerSettings CreateSerializerSettings() => new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() },
        };
    }
}
