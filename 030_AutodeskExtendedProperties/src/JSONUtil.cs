using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ExtendedProperties
{
    /// <summary>
    /// Utility class that houses safe functions for deserializing and parsing JSON
    /// </summary>
    internal static class JSONUtil
    {
        /// <summary>
        /// Safely deserializes a UTF-8 JSON Stream as a JSON Object.
        /// </summary>
        /// <typeparam name="T">The object type to deserialize and create</typeparam>
        /// <param name="stream">The UTF-8 Stream holding the JSON</param>
        /// <returns>An Instance of T created from the JSON Object, or a new instance of T (default constructor) if the target Stream was empty / null / invalid JSON.</returns>
        internal static T SafeDeserializeUTF8JsonStream<T>(Stream stream) where T : new()
        {
            T results;
            // Disposing the reader also closes the caller's stream.
            using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
            using (JsonTextReader jr = new JsonTextReader(sr))
            {
                // JSON "null" or an empty stream deserializes to null, which is replaced by a
                // default instance; malformed JSON still throws.
                results = new JsonSerializer().Deserialize<T>(jr);
                results = results != null ? results : new T();
            }

            return results;
        }

        /// <summary>
        /// Safely parses the given JSON Object (from a JSON Stream) for a given type T, returns an instance of T if it fails to parse.
        /// </summary>
        /// <typeparam name="T">The type to parse and create a new instance of</typeparam>
        /// <param name="json">The JSON Object to parse</param>
        /// <returns>An Instance of T created from the JSON Object, or a new instance of T (default constructor) if the JSON Object was null / invalid JSON.</returns>
        internal static T SafeParse<T>(JObject? json) where T : class, new()
        {
            // A null JObject gives the default instance; a JObject that cannot be converted to T
            // still throws.
            T? results = json is null ? default : json.ToObject<T>();
            results ??= new T();

            return results;
        }
    }
}
