// Stands in for the vendor HTTP framework's fluent-request send calls (Autodesk.Http.Fluent.InvokeExtensions).
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Autodesk.Http.Fluent
{
    /// <summary>
    /// Sends a built fluent request and reads its answer as JSON, as text or not at all.
    /// </summary>
    public static class InvokeExtensions
    {
        public static async Task<JsonResponse<T>> GetResponseAsync<T>(this FluentRequest request, CancellationToken ct = default)
        {
            using var response = await request.SendAsync(ct).ConfigureAwait(false);
            string text = response.Content == null ? null : await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
            return new JsonResponse<T>
            {
                StatusCode = response.StatusCode,
                Body = string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text, request.JsonSettings)
            };
        }

        public static async Task<JsonResponse<string>> GetResponseAsStringAsync(this FluentRequest request, CancellationToken ct = default)
        {
            using var response = await request.SendAsync(ct).ConfigureAwait(false);
            return new JsonResponse<string>
            {
                StatusCode = response.StatusCode,
                Body = response.Content == null ? null : await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false)
            };
        }

        public static async Task<EmptyResponse> GetResponseAsync(this FluentRequest request, CancellationToken ct = default)
        {
            using var response = await request.SendAsync(ct).ConfigureAwait(false);
            return new EmptyResponse { StatusCode = response.StatusCode };
        }
    }
}
