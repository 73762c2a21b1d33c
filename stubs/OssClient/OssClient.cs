// Stand-in for the vendor's generated object storage client: OssClient, over the typed HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Oss.Generated.Client
{
    public class OssClient : IOssClient
    {
        private readonly HttpClient _httpClient;

        public OssClient(HttpClient httpClient)
        {
            _httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
        }

        public Task<SignedUploadResponse> StartSignedUploadAsync(string bucketKey, string objectKey, int? parts, int? firstPart, CancellationToken cancellationToken)
        {
            var query = new List<string>();
            if (parts != null)
                query.Add("parts=" + parts);
            if (firstPart != null)
                query.Add("firstPart=" + firstPart);
            var path = Path(bucketKey, objectKey) + (query.Count == 0 ? string.Empty : "?" + string.Join("&", query));
            return JsonSender.SendAsync<SignedUploadResponse>(_httpClient, HttpMethod.Get, path, null, null, cancellationToken);
        }

        public Task<CompleteSignedUploadResponse> CompleteSignedUploadAsync(string bucketKey, string objectKey, string contentType, string contentDisposition, string contentEncoding, string cacheControl, CompleteSignedUploadRequest body, CancellationToken cancellationToken)
        {
            if (body == null)
                throw new ArgumentNullException(nameof(body));
            var headers = new Dictionary<string, string>
            {
                { "x-ads-meta-Content-Type", contentType },
                { "x-ads-meta-Content-Disposition", contentDisposition },
                { "x-ads-meta-Content-Encoding", contentEncoding },
                { "x-ads-meta-Cache-Control", cacheControl },
            };
            return JsonSender.SendAsync<CompleteSignedUploadResponse>(_httpClient, HttpMethod.Post, Path(bucketKey, objectKey), body, headers, cancellationToken);
        }

        private static string Path(string bucketKey, string objectKey)
            => $"v2/buckets/{Uri.EscapeDataString(bucketKey ?? throw new ArgumentNullException(nameof(bucketKey)))}/objects/{Uri.EscapeDataString(objectKey ?? throw new ArgumentNullException(nameof(objectKey)))}/signeds3upload";
    }
}
