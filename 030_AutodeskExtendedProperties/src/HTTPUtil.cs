/*
 * Wraps an object as a UTF-8 JSON request body with content type application/json.
 */
using System.Net.Http;
using System.Text;

using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties
{
    internal static class HTTPUtil
    {
        internal static HttpContent SerializeForHTTP<T>(T payload) where T : class
        {
            return new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
        }
    }
}
