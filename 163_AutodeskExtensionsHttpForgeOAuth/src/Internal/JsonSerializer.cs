/*
 * Helpers around DataContractJsonSerializer used for every request and reply body. A new
 * serializer is built on each call with UseSimpleDictionaryFormat, so dictionaries map to plain
 * JSON objects. That is what lets Token read a TokenRequest's JSON back as
 * Dictionary<string,string>.
 */
namespace Autodesk.Extensions.Http.ForgeOAuth.Internal;

using System.Runtime.Serialization.Json;

internal static class JsonSerializer
{
    public static DataContractJsonSerializer CreateSerializer<TObject>()
    {
        var settings = new DataContractJsonSerializerSettings
        {
            UseSimpleDictionaryFormat = true
        };

        return new DataContractJsonSerializer(typeof(TObject), settings);
    }

    /// <summary>
    /// Disposes the HttpContent, so the body cannot be read again after this returns.
    /// </summary>
    public static async Task<TObject> FromJson<TObject>(HttpContent content)
    {
        using (content)
        {
            var stream = await content.ReadAsStreamAsync().ConfigureAwait(false);
            return FromJson<TObject>(stream);
        }
    }

    public static TObject FromJson<TObject>(Stream content)
    {
        using (content)
            return (TObject)CreateSerializer<TObject>().ReadObject(content)!;
    }

    /// <summary>
    /// Position is reset to 0 so readers start at the beginning. FromJson(Stream) disposes the
    /// stream it is given.
    /// </summary>
    public static Stream ToJson<TObject>(TObject content)
    {
        var memoryStream = new MemoryStream();
        CreateSerializer<TObject>().WriteObject(memoryStream, content!);
        memoryStream.Position = 0;
        return memoryStream;
    }
}
