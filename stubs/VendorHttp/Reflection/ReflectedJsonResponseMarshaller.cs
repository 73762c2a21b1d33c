// Stands in for the vendor HTTP framework's reflection-client JSON response reader (Autodesk.Http.Reflection).
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Autodesk.Http.Reflection
{
    /// <summary>
    /// Reads a response into a RestResponse: status and headers always; a success body into the
    /// [MarshalTarget] property, or else onto the response's own properties; a failure body (an
    /// error object) onto the response's own properties when it is JSON.
    /// </summary>
    public class ReflectedJsonResponseMarshaller
    {
        private readonly JsonSerializerSettings _settings;

        public ReflectedJsonResponseMarshaller(JsonSerializerSettings settings)
        {
            _settings = settings ?? new JsonSerializerSettings();
        }

        public async Task<T> Unmarshal<T>(HttpResponseMessage response, CancellationToken token) where T : RestResponse, new()
        {
            var result = new T();
            result.SetFrom(response);
            string text = response.Content == null ? null : await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
            if (string.IsNullOrWhiteSpace(text))
                return result;

            var target = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.IsDefined(typeof(MarshalTargetAttribute)));
            if (!response.IsSuccessStatusCode)
            {
                try
                {
                    if (text.TrimStart().StartsWith("{"))
                        JsonConvert.PopulateObject(text, result, _settings);
                }
                catch (JsonException)
                {
                    // An error body that is not the service's error object leaves the status only.
                }
                result.SetFrom(response);
            }
            else if (target != null)
                target.SetValue(result, JsonConvert.DeserializeObject(text, target.PropertyType, _settings));
            else
                JsonConvert.PopulateObject(text, result, _settings);
            return result;
        }
    }
}
