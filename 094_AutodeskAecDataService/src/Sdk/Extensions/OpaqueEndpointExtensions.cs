/*
 * Fetches the status of a restore operation from a monitor URL handed back by the service, using
 * the RevisionsClient's own HttpClient. That client is taken from its private _httpClient field by
 * reflection, so the request shares its base address and handler setup. The URL is normalised, the
 * optional identity and region headers are attached, and a GET is sent. A success status is
 * deserialised into RestoreResponse; any other status becomes an AecDataServiceException.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Generated.Client.Internal;
using Autodesk.AecDataService.Generated.Entities;
using Newtonsoft.Json;

namespace Autodesk.AecDataService.Sdk.extensions
{
    public static class OpaqueEndpointExtensions
    {
        /// <summary>
        /// Downloads a restore response from an opaque URL returned by the backend.
        /// The URL bypasses normal routing and is accessed directly.
        /// </summary>
        public static async Task<RestoreResponse> GetRestoreStatusAsync(
            this RevisionsClient client,
            Uri monitorUrl,
            string xAdsUserId = null,
            string xAdsServiceId = null,
            string region = null,
            CancellationToken cancellationToken = default)
        {
            if (monitorUrl == null)
                throw new ArgumentNullException(nameof(monitorUrl));

            var httpClient = GetHttpClient(client);

            // An absolute URI keeps its scheme and host and is sent as is; only relative forms are
            // changed below.
            string finalUrl = monitorUrl.ToString();
            // If it's a relative URL, strip leading slash to avoid duplicate baseUrl path
            if (finalUrl.StartsWith("/"))
            {
                // A relative path starting with "/" would resolve from the host root and drop the
                // base address's own path; "v3/x" instead resolves beneath it.
                finalUrl = finalUrl.Substring(1);
            }

            using (var request = new HttpRequestMessage(HttpMethod.Get, finalUrl))
            {
                // Add headers
                if (xAdsUserId != null)
                    request.Headers.TryAddWithoutValidation("x-ads-user-id", xAdsUserId);
                if (xAdsServiceId != null)
                    request.Headers.TryAddWithoutValidation("x-ads-service-id", xAdsServiceId);
                if (region != null)
                    request.Headers.TryAddWithoutValidation("region", region);

                request.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var response = await httpClient.SendAsync(request, cancellationToken);
                // The body is read before the status check because both the success and failure
                // branches need the raw text.
                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    return JsonConvert.DeserializeObject<RestoreResponse>(responseContent);
                }
                else
                {
                    var responseHeaders = response.Headers.ToDictionary(h => h.Key, h => h.Value);
                    ErrorResponseSchema errorBody = null;
                    // A body that is not valid JSON leaves errorBody null, and the exception still
                    // carries the raw text and status code.
                    try { errorBody = JsonConvert.DeserializeObject<ErrorResponseSchema>(responseContent); }
                    catch (JsonException) { }
                    throw new AecDataServiceException<ErrorResponseSchema>(
                        "Request failed. Check the details for more information.",
                        (int)response.StatusCode,
                        responseContent,
                        responseHeaders,
                        errorBody,
                        null);
                }
            }
        }

        private static HttpClient GetHttpClient(RevisionsClient client)
        {
            // Depends on the generated client keeping an instance field with exactly this name; a
            // missing field or a null value ends in InvalidOperationException.
            var field = typeof(RevisionsClient).GetField("_httpClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return field?.GetValue(client) as HttpClient ?? throw new InvalidOperationException("Could not access HttpClient from generated client");
        }
    }
}
