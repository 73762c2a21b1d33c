using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Oss.Generated.Client;
using Autodesk.Extensions;
using Autodesk.Extensions.Conversion;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Reference implementation of an OSS uploader.
    /// Combines a HTTP client and a generated client to upload the data to the OSS service.
    /// </summary>
    /// <seealso cref="IOssUploader" />
    public sealed class OssUploader : IOssUploader
    {
        private readonly IOssClient _ossClient;
        private readonly IHttpClientFactory _httpClientFactory;

        /// <summary>
        /// Http client for uploading file contents to OSS.
        /// </summary>
        public static readonly string S3UploadClientIdentifier = "S3UploadClient";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ossClient">OSS Client for communicating with the Autodesk OSS Service</param>
        /// <param name="httpClientFactory">HTTP client factory for communicating with the S3 OSS storage service</param>
        /// <exception cref="System.ArgumentNullException">
        /// ossClient
        /// or
        /// httpClientFactory
        /// </exception>
        public OssUploader(IOssClient ossClient, IHttpClientFactory httpClientFactory)
        {
            Check.IsNotNull(ossClient, nameof(ossClient));
            Check.IsNotNull(httpClientFactory, nameof(httpClientFactory));

            _ossClient = ossClient;
            _httpClientFactory = httpClientFactory;
        }

        /// <inheritdoc />
        public async Task UploadObject(OssObject ossObject, byte[] data, string fileName, string mimeType, CancellationToken token)
        {
            Check.IsNotNull(ossObject, nameof(ossObject));
            Check.IsNotNull(data, nameof(data));
            Check.IsNotNullOrWhitespace(fileName, nameof(fileName));
            Check.IsNotNullOrWhitespace(mimeType, nameof(mimeType));

            // The upload has three steps: get a signed URL, PUT the bytes to it, then complete the
            // upload with this response's UploadKey. They must run in this order.
            var signedUploadResponse = await _ossClient.StartSignedUploadAsync(ossObject.BucketKey,
                ossObject.ObjectName, default, default, token).ConfigureAwait(false);

            // Single throws unless exactly one URL is returned. The data goes up as one part,
            // which matches the single ETag sent on completion.
            var uri = signedUploadResponse.Urls.Single();

            await PutData(token, uri, data, fileName, mimeType).ConfigureAwait(false);

            // The ETag is the lowercase hex MD5 of the whole payload, computed locally. For an
            // empty array it is "d41d8cd98f00b204e9800998ecf8427e".
            var eTag = CalculateEtagFromData(data);

            // get this from data
            var request = new CompleteSignedUploadRequest
            {
                UploadKey = signedUploadResponse.UploadKey,
                Size = data.Length,
                ETags = new[] { eTag }
            };

            // there isn't a mimeType default option in the OSS API upload request
            // this is how we tell it how we want the file to be downloaded JPG vs PNG
            var contentDispositionHeader = new ContentDispositionHeaderValue("attachment")
            {
                FileName = fileName,
                FileNameStar = fileName
            };

            // Thirty days renders as max-age=2592000 seconds. The stale-if-error value of 86400
            // added below is one day.
            var cacheControlHeaderValue = new CacheControlHeaderValue
            {
                MaxAge = TimeSpan.FromDays(30),
                Private = true,
                MustRevalidate = true,
            };
            // These we set up cross our platform for caching, immutable is for CloudFront.
            // This is similar to Docs.
            var cacheControl = $"{cacheControlHeaderValue}, immutable, stale-if-error=86400";

            await _ossClient.CompleteSignedUploadAsync(ossObject.BucketKey, ossObject.ObjectName,
                mimeType, contentDispositionHeader.ToString(), default,
                    cacheControl, request, token).ConfigureAwait(false);
        }

        private string CalculateEtagFromData(byte[] data)
        {
            using (var md5 = MD5.Create())
            {
                var md5Hash = md5.ComputeHash(data);
                return md5Hash.ToHexString().ToLowerInvariant();
            }
        }

        /// <summary>
        /// The named client lets its handlers be configured at registration. A non-success status
        /// throws, so completion is never attempted. File name and MIME type are not sent on the
        /// PUT; they travel only with completion.
        /// </summary>
        private async Task PutData(CancellationToken token, Uri signedUri, byte[] data, string fileName, string mimeType)
        {
            using var bodyContent = new ByteArrayContent(data);
            using var client = _httpClientFactory.CreateClient(S3UploadClientIdentifier);
            using var response = await client.PutAsync(signedUri, bodyContent, token).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
        }
    }
}
