using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.AecDataService.Generated.Client.Internal;
using Autodesk.AecDataService.Generated.Entities;
using Newtonsoft.Json;

namespace Autodesk.AecDataService.Sdk.Extensions
{
    /// <summary>
    /// Extension methods for batch job clients to support compressed chunk uploads.
    /// </summary>
    public static class GzipExtensions
    {

        /// <summary>
        /// Add a chunk of data to the job using gzip compression (V2 API).
        /// Accepts pre-compressed data.
        /// </summary>
        public static async Task<AddChunkMessageResponse> AddChunkV2CompressedAsync(
            this BatchJobsClient client,
            string hubId,
            string groupId,
            Guid jobId,
            byte[] compressedData,
            string xAdsUserId = null,
            string xAdsServiceId = null,
            string region = null,
            CancellationToken cancellationToken = default)
        {
            // Ids are escaped because they are path segments. A null hubId or groupId makes
            // Uri.EscapeDataString throw. No leading "/" is used, so the path stays under the base
            // address's "/aecds/". The Guid is written in its default hyphenated form.
            string url = $"alpha/v2/hubs/{Uri.EscapeDataString(hubId)}/groups/{Uri.EscapeDataString(groupId)}/batchJobs/{jobId}/chunks";
            return await AddChunkCompressedAsync(client, url, compressedData, xAdsUserId, xAdsServiceId, region, cancellationToken);
        }

        /// <summary>
        /// Adds a compressed JSON chunk to the batch job (shared implementation).
        /// Accepts pre-compressed data and sets Content-Encoding: gzip header.
        /// </summary>
        private static async Task<AddChunkMessageResponse> AddChunkCompressedAsync(
            BatchJobsClient client,
            string url,
            byte[] compressedData,
            string xAdsUserId,
            string xAdsServiceId,
            string region,
            CancellationToken cancellationToken)
        {
            // This reuses the generated client's HttpClient, so the base address and
            // authentication handlers match the generated calls.
            var httpClient = GetHttpClient(client);

            using var request = new HttpRequestMessage(HttpMethod.Post, url);

            if (xAdsUserId != null)
                request.Headers.TryAddWithoutValidation("x-ads-user-id", xAdsUserId);
            if (xAdsServiceId != null)
                request.Headers.TryAddWithoutValidation("x-ads-service-id", xAdsServiceId);
            if (region != null)
                request.Headers.TryAddWithoutValidation("region", region);

            // The bytes are sent exactly as given and are not compressed here. The caller must
            // pass a valid gzip stream, because the header below tells the server to inflate it. A
            // null array throws ArgumentNullException.
            var content = new ByteArrayContent(compressedData);
            // The content type describes the payload after decompression, which is JSON, not the
            // gzip bytes.
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            content.Headers.ContentEncoding.Add("gzip");
            request.Content = content;

            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            var response = await httpClient.SendAsync(request, cancellationToken);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<AddChunkMessageResponse>(responseContent);
            }

            // Unlike the generated client, failures carry only the status code. The response body
            // is not read, so server error details are not included.
            throw new HttpRequestException($"Request failed with status code {response.StatusCode}");
        }

        /// <summary>
        /// Add a chunk of data to the job using gzip compression (V3 API).
        /// Accepts pre-compressed data.
        /// </summary>
        public static async Task<AddChunkMessageResponse> AddChunkV3CompressedAsync(
            this BatchJobsClient client,
            string hubId,
            string groupId,
            Guid jobId,
            byte[] compressedData,
            string xAdsUserId = null,
            string xAdsServiceId = null,
            string region = null,
            CancellationToken cancellationToken = default)
        {
            // This is the same request as V2 except for the "beta/v3" route prefix. The shared
            // helper keeps headers and encoding identical for both.
            string url = $"beta/v3/hubs/{Uri.EscapeDataString(hubId)}/groups/{Uri.EscapeDataString(groupId)}/batchJobs/{jobId}/chunks";
            return await AddChunkCompressedAsync(client, url, compressedData, xAdsUserId, xAdsServiceId, region, cancellationToken);
        }

        /// <summary>
        /// Get the HttpClient instance from the generated client.
        /// </summary>
        private static HttpClient GetHttpClient(BatchJobsClient client)
        {
            // Access the private _httpClient field using reflection
            var field = typeof(BatchJobsClient).GetField("_httpClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The field name must match BatchJobsClient's private field. A renamed or missing
            // field surfaces as InvalidOperationException.
            return field?.GetValue(client) as HttpClient ?? throw new InvalidOperationException("Could not access HttpClient from generated client");
        }
    }
}
