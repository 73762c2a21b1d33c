// Stand-in for the vendor's generated coordination app (v1) client: JsonSender, sends JSON over the typed HttpClient and reads the JSON answer.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Nucleus.CoordinationApp.Client.V1
{
    internal static class JsonSender
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        internal static async Task<T> SendAsync<T>(HttpClient client, HttpMethod method, string path, object body, IEnumerable<KeyValuePair<string, string>> headers, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(method, new Uri(path, UriKind.Relative));
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body, Settings), Encoding.UTF8, "application/json");
            foreach (var header in headers ?? Array.Empty<KeyValuePair<string, string>>())
            {
                if (header.Value != null && !request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            using var response = await client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                throw new ApiException("The HTTP status code of the response was not expected", (int)response.StatusCode, text);
            return string.IsNullOrEmpty(text) ? default : JsonConvert.DeserializeObject<T>(text, Settings);
        }
    }
}
