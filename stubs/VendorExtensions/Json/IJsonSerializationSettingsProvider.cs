// Stand-in for the vendor's helper library: IJsonSerializationSettingsProvider, the JSON settings clients share.
using Newtonsoft.Json;

namespace Autodesk.Extensions.Json.Serialization
{
    public interface IJsonSerializationSettingsProvider
    {
        JsonSerializerSettings CreateSerializerSettings();
    }
}
