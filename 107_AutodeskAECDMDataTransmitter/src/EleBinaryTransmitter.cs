/*
 * Uploads every blob held by a blob source to a binary elements service in a hub and group,
 * skipping blobs the service already holds. UploadBinaryDataAsync walks the blobs in order. For
 * each blob it asks GetSingleBlobAsync whether an element with that id exists. If not,
 * UploadSingleBlobAsync splits the blob with CalculateParts, initiates an upload, PUTs the parts
 * through UploadPartsWithBatchRetryAsync and completes the upload with metadata. Service calls go
 * through the injected binary elements client, while part PUTs go through a named HttpClient. The
 * source is cleared only when every blob ended up uploaded or already present.
 */
using Autodesk.AecDataService.Generated.Entities;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Globalization;
using System.Security.Cryptography;

namespace Autodesk.AECDM.DataTransmitter;

/// <summary>
/// Holds the HttpClient name that BinaryUploader asks the factory for; without a registered
/// instance the uploader uses the name BinaryUploadClient.
/// </summary>
public sealed class BinaryUploadConfiguration(string configurationName)
{
    public string ConfigurationName { get; } = configurationName;
}

internal sealed class BinaryUploader
{
    public BinaryUploader(IServiceProvider provider)
    {
        _aecdsBinaryElementsClient = provider.GetRequiredService<IBinaryElementsClient>();

        // GetService returns null when no configuration is registered, which selects the default
        // client name below.
        var config = (BinaryUploadConfiguration?)provider.GetService(typeof(BinaryUploadConfiguration));
        var httpClientFactory = provider.GetRequiredService<IHttpClientFactory>();
        _uploadClient = httpClientFactory.CreateClient(config == null ? "BinaryUploadClient" : config.ConfigurationName);
    }

    public async Task<BinaryUploadResult> UploadBinaryDataAsync(
        string hubId,
        string groupId,
        IBlobSource binaryDataStore,
        AECDSRequestIdentifier identifier,
        CancellationToken cancellationToken = default)
    {
        // Starts as a failure, so an exception reaching the outer handler returns IsSuccess false
        // with Error filled in.
        var response = new BinaryUploadResult { IsSuccess = false };

        try
        {
            var blobs = binaryDataStore.GetAllBlobs();
            // An empty source counts as success, makes no request and is not cleared.
            if (blobs.Count == 0)
            {
                response.IsSuccess = true;
                return response;
            }

            var uploadedElementIds = new List<string>();
            var existingBlobIds = new List<string>();
            var failedBlobIds = new List<string>();

            // Once set, cancelling stays true. Every later blob is then added to failedBlobIds
            // without a request, whether the trigger was the token or an upload that returned no
            // element id.
            var cancelling = cancellationToken.IsCancellationRequested;
            foreach (var blob in blobs)
            {
                try
                {
                    cancelling |= cancellationToken.IsCancellationRequested;
                    if (cancelling)
                    {
                        failedBlobIds.Add(blob.Id.ToString());
                        continue;
                    }

                    // Lookup errors other than 404 arrive as InvalidOperationException and land in
                    // the catch below. That marks only this blob as failed and the loop goes on.
                    var alreadyExists = await GetSingleBlobAsync(hubId, groupId, blob.Id, identifier, cancellationToken);
                    if (alreadyExists)
                    {
                        existingBlobIds.Add(blob.Id.ToString());
                        continue;
                    }

                    var uploadResult = await UploadSingleBlobAsync(hubId, groupId, blob, binaryDataStore.Settings, identifier, cancellationToken);
                    if (!string.IsNullOrEmpty(uploadResult))
                    {
                        uploadedElementIds.Add(uploadResult);
                        continue;
                    }

                    cancelling = true;
                    failedBlobIds.Add(blob.Id.ToString());
                }
                catch (Exception)
                {
                    failedBlobIds.Add(blob.Id.ToString());
                }
            }

            // Example: 5 blobs with 3 uploaded, 2 existing and 0 failed gives 3 + 2 == 5, so
            // success. A single failure makes this false, and the source keeps all its blobs,
            // including those already uploaded.
            response.IsSuccess = failedBlobIds.Count == 0 && (uploadedElementIds.Count + existingBlobIds.Count) == blobs.Count;
            response.UploadedBinaryElementIds = uploadedElementIds;
            response.ExistingBlobIds = existingBlobIds;
            response.FailedBlobIds = failedBlobIds;

            if (response.IsSuccess)
            {
                binaryDataStore.ClearAllBlobs();
            }
        }
        catch (Exception ex)
        {
            // Reached only for exceptions outside the per-blob handler, such as from GetAllBlobs
            // or ClearAllBlobs. It reports a 500 status with the exception message.
            response.Error = new APIResponseError
            {
                Message = "Binary upload failed",
                RawResponse = ex.Message,
                StatusCode = (int)System.Net.HttpStatusCode.InternalServerError,
            };
        }

        return response;
    }

    /// <summary>
    /// Returns true only when the response carries an element with an id. A 404 means the element
    /// is absent; any other failure is wrapped and rethrown for the caller's per-blob handler.
    /// </summary>
    private async Task<bool> GetSingleBlobAsync(string hubId, string groupId, Guid blobId, AECDSRequestIdentifier identifier, CancellationToken cancellationToken)
    {
        try
        {
            var elementResponse = await _aecdsBinaryElementsClient.GetBinaryElementV3Async(
                hubId,
                groupId,
                blobId,
                identifier.UserId,
                identifier.ServiceId,
                identifier.Region,
                cancellationToken: cancellationToken);

            return elementResponse?.Result?.Result?.BinaryElement?.Id != null;
        }
        catch (AecDataServiceException ex) when (ex.StatusCode == 404)
        {
            return false;
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException($"Failed to retrieve binary element {blobId}", ex);
        }
    }

    private async Task<string> UploadSingleBlobAsync(
        string hubId,
        string groupId,
        Blob blob,
        BinaryStorageSettings settings,
        AECDSRequestIdentifier identifier,
        CancellationToken cancellationToken)
    {
        // Each part's number and SHA-1 go into the initiate request, and the service answers with
        // one signed URL per part.
        var parts = CalculateParts(blob, settings);
        var initiateRequest = new BinaryElementsInitiate
        {
            PartList = new BinaryPartList()
        };

        foreach (var part in parts)
        {
            initiateRequest.PartList.Add(new BinaryPartListItem
            {
                PartNumber = part.PartNumber,
                Sha1 = part.Sha1
            });
        }

        var initiateResponse = await _aecdsBinaryElementsClient.BinaryElementInitiateV3Async(
            hubId,
            groupId,
            identifier.UserId,
            identifier.ServiceId,
            identifier.Region,
            cancellationToken: cancellationToken,
            body: initiateRequest);

        var location = initiateResponse.Result?.Result?.Location;
        var urls = initiateResponse.Result?.Result?.Urls;

        // Both values are required: location identifies the upload session for the later add-parts
        // and complete calls.
        if (string.IsNullOrEmpty(location) || urls == null)
        {
            throw new InvalidOperationException("Failed to initiate binary upload");
        }

        await UploadPartsWithBatchRetryAsync(hubId, groupId, location!, parts, urls, identifier, cancellationToken);

        // Doubled braces are string.Format escapes. The only placeholder takes the Base64 SHA-1 of
        // the whole blob, as opposed to the per-part hashes sent at initiation.
        var metadata = string.Format(CultureInfo.InvariantCulture, @"
{{
""$typeid"": ""map<>"",
""$APS.JSON"": ""1.0.0"",
""$value"": 
    {{
        ""autodesk.aec:binary.metadata"":
        {{
            ""$typeid"": ""autodesk.aec:binary.metadata-1.0.0"",
            ""$value"": 
            {{
                ""appMimeType"": ""application/octet-stream"",
                ""fileType"": ""binary"",
                ""sha1"": ""{0}"",
                ""formatVersion"": ""binary-pack""
            }}
        }}
    }}
}}
", CalculateSha1(blob.Buffer, 0, blob.Size));

        var completeRequest = new BinaryElementsComplete
        {
            Location = location,
            BinaryElement = new BinaryElementApsJson
            {
                Id = blob.Id,
                Components = new BinaryComponents
                {
                    ApsJson = JsonConvert.DeserializeObject<ApsJson>(metadata)
                }
            }
        };

        JsonConvert.SerializeObject(completeRequest);

        var completeResponse = await _aecdsBinaryElementsClient.BinaryElementCompleteV3Async(
            hubId,
            groupId,
            completeRequest,
            identifier.UserId,
            identifier.ServiceId,
            identifier.Region,
            cancellationToken: cancellationToken);

        // A null id here makes the caller mark this blob failed and skip every later blob.
        var uploadedElementId = completeResponse.Result?.Result?.BinaryElement?.Id.ToString();
        return uploadedElementId;
    }

    /// <summary>
    /// Example with MinPartSize 10, MaxParts 4 and a blob of 105 bytes: partSize = max(10, 26) = 26
    /// and partCount = min(4, ceil(105/26) = 5) = 4, so partSize stays 26. The parts are 26, 26, 26
    /// and a final 27. An empty blob yields one zero-length part.
    /// </summary>
    private List<BinaryPart> CalculateParts(Blob blob, BinaryStorageSettings settings)
    {
        var result = new List<BinaryPart>();
        var partSize = Math.Max(settings.MinPartSize, blob.Size / settings.MaxParts);
        var partCount = Math.Max(1, Math.Min(settings.MaxParts, (int)Math.Ceiling((double)blob.Size / partSize)));
        partSize = Math.Max(settings.MinPartSize, blob.Size / partCount);

        var partId = 1;
        var offset = 0;
        do
        {
            // Once less than 1.1 part sizes remain, the final part takes every remaining byte. The
            // last part is therefore never smaller than a tenth of partSize unless the whole blob
            // is.
            if (1.1 * partSize > blob.Size - offset)
            {
                partSize = blob.Size - offset;
            }

            result.Add(new BinaryPart(blob, partId, offset, partSize));
            partId++;
            offset += partSize;
        } while (offset < blob.Size);

        return result;
    }

    private async Task UploadPartsWithBatchRetryAsync(
        string hubId,
        string groupId,
        string location,
        List<BinaryPart> parts,
        BinaryUrls initialUrls,
        AECDSRequestIdentifier identifier,
        CancellationToken cancellationToken)
    {
        const int maxRetries = 3;
        // Maps each part number to the URL it will be PUT to next; refreshed URLs overwrite
        // entries here.
        var currentUrls = new Dictionary<int, string>();

        foreach (var part in parts)
        {
            // Every part needs an initial URL matched by part number; a missing one aborts before
            // any PUT.
            var url = initialUrls.FirstOrDefault(u => u.PartNumber == part.PartNumber)?.Url;
            if (string.IsNullOrEmpty(url))
            {
                throw new InvalidOperationException($"No initial URL found for part {part.PartNumber}");
            }
            currentUrls[part.PartNumber] = url;
        }

        var remainingParts = parts.ToList();
        var attempt = 0;

        while (attempt < maxRetries && remainingParts.Count > 0)
        {
            // All remaining parts are PUT concurrently in each round.
            var uploadTasks = remainingParts.Select(part =>
                UploadPartAsync(currentUrls[part.PartNumber], part, cancellationToken)).ToArray();

            var results = await Task.WhenAll(uploadTasks);

            var expiredUrlParts = new List<BinaryPart>();

            for (int i = 0; i < results.Length; i++)
            {
                var result = results[i];
                if (!result.Success)
                {
                    // A 403 is treated as an expired signed URL and queued for a refresh. Any
                    // other failed status aborts the whole blob.
                    if (result.Status == System.Net.HttpStatusCode.Forbidden)
                    {
                        expiredUrlParts.Add(result.Part);
                    }
                    else
                    {
                        throw new InvalidOperationException($"Failed to upload binary part with status {result.Status}");
                    }
                }
            }

            if (expiredUrlParts.Count == 0)
            {
                break;
            }

            // With maxRetries 3, rounds run at attempt 0, 1 and 2. Forbidden parts in round 2
            // throw, so URLs are refreshed at most twice.
            if (attempt >= 2)
            {
                throw new InvalidOperationException($"Failed to upload {expiredUrlParts.Count} parts after {maxRetries} URL refresh attempts");
            }

            var refreshedUrls = await RefreshUploadUrlsAsync(hubId, groupId, location, expiredUrlParts, identifier, cancellationToken);
            foreach (var urlInfo in refreshedUrls)
            {
                // Parts missing from the refreshed list keep their old URL and will likely fail
                // again.
                currentUrls[urlInfo.PartNumber] = urlInfo.Url;
            }

            // Only parts that got a 403 are resent in the next round.
            remainingParts = expiredUrlParts;
            attempt++;
        }
    }

    private async Task<PartUploadResult> UploadPartAsync(string url, BinaryPart part, CancellationToken cancellationToken)
    {
        // part.Data builds new content on each access, so a retry resends the same byte range.
        var response = await _uploadClient.PutAsync(url, part.Data, cancellationToken);
        return new PartUploadResult
        {
            Part = part,
            Success = response.IsSuccessStatusCode,
            Status = response.StatusCode
        };
    }

    /// <summary>
    /// Requests new signed URLs for the given parts within the existing upload session, resending
    /// each part number and SHA-1.
    /// </summary>
    private async Task<BinaryUrls> RefreshUploadUrlsAsync(
        string hubId,
        string groupId,
        string location,
        List<BinaryPart> parts,
        AECDSRequestIdentifier identifier,
        CancellationToken cancellationToken)
    {
        var partList = new BinaryPartList();
        foreach (var part in parts)
        {
            partList.Add(new BinaryPartListItem
            {
                PartNumber = part.PartNumber,
                Sha1 = part.Sha1
            });
        }

        var addPartsRequest = new BinaryElementsAddParts
        {
            Location = location,
            PartList = partList
        };

        var addPartsResponse = await _aecdsBinaryElementsClient.BinaryElementAddPartsV3Async(
            hubId,
            groupId,
            addPartsRequest,
            identifier.UserId,
            identifier.ServiceId,
            identifier.Region,
            cancellationToken: cancellationToken);

        // An empty URL list counts as a failure, just like a missing one.
        if (addPartsResponse.Result?.Result?.Urls == null || !addPartsResponse.Result.Result.Urls.Any())
        {
            throw new InvalidOperationException($"Failed to refresh signed URLs for {parts.Count} parts");
        }

        return addPartsResponse.Result.Result.Urls;
    }

    /// <summary>
    /// Walks the InnerException chain recursively and returns true if any exception in it is an
    /// ExpiredUrlException.
    /// </summary>
    private bool IsExpiredUrlError(Exception ex)
    {
        return ex is ExpiredUrlException ||
               (ex.InnerException != null && IsExpiredUrlError(ex.InnerException));
    }

    /// <summary>
    /// Hashes count bytes from offset and returns the SHA-1 digest as Base64.
    /// </summary>
    private static string CalculateSha1(byte[] data, int offset, int count)
    {
        using var sha1 = SHA1.Create();
        var hash = sha1.ComputeHash(data, offset, count);
        return Convert.ToBase64String(hash);
    }

    private sealed class PartUploadResult
    {
        public BinaryPart Part { get; set; }
        public bool Success { get; set; }
        public System.Net.HttpStatusCode Status { get; set; }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    private sealed class BinaryPart
    {
        /// <summary>
        /// The part's SHA-1 is computed once here, before initiation, so later retries reuse the
        /// same hash.
        /// </summary>
        internal BinaryPart(Blob blob, int partNumber, int offset, int partSize)
        {
            PartNumber = partNumber;
            _blob = blob;
            _offset = offset;
            _partSize = partSize;
            Sha1 = CalculateSha1(blob.Buffer, offset, partSize);
        }

        internal int PartNumber { get; }
        internal string Sha1 { get; }
        internal ByteArrayContent Data => new(_blob.Buffer, _offset, _partSize);

        private Blob _blob;
        private int _offset;
        private int _partSize;
    }

    private sealed class BinaryUploadInitiateResponse : Response
    {
        public string? Location { get; set; }
        public APIResponseError? Error { get; set; }
    }

    private readonly IBinaryElementsClient _aecdsBinaryElementsClient;
    private readonly HttpClient _uploadClient;
}
