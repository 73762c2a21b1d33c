/*
 * Turns one save or sync episode's element changes and geometry blobs into local files, then
 * uploads them to S3 together with a JSON manifest that lists them. SetMetadata must come first,
 * because the folder, version and metadata accessor it stores feed every file name, object key and
 * credential lookup. WriteToResourceFilesAsync packs upsert and delete entries into size-bounded
 * chunks, writes each chunk to a uniquely named file, and writes geometry blobs to a "blob"
 * subfolder. UploadLocalAecdmResourceOnS3Async then uploads every recorded file plus the manifest.
 * A concurrent bag of recorded files is shared by the writers, the uploader and cleanup, and
 * cleanup empties it before each write pass and on Dispose.
 */
using System.Collections.Concurrent;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using Autodesk.AECDM.DataTransmitter.Abstractions;
using Autodesk.AECDM.DataTransmitter.Writer;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.CloudConfiguration;
using Autodesk.Revit.CloudWorksharing.ModelData;
using Autodesk.Revit.CloudWorksharing.ModelData.DataContracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.AECDMTransmitter;

/// <summary>
/// Manages an active upload session that writes AECDM payloads to resource files
/// and uploads them to AWS S3. Each instance represents a single save/sync episode.
/// </summary>
internal class UploadSession : IDisposable
{
    /// <summary>
    /// Every element chunk file name contains this text, and the uploader uses it to list those
    /// files as manifest chunks; files with the blob extension must have a Guid as their name
    /// without the extension.
    /// </summary>
    private const string ELEMENTCHUNK = "elementchunk";
    private const string BLOBFILEEXT = ".bin";
        
    private readonly ICloudConfigurationProvider _cloudConfigurationProvider;
    private readonly ILogger _logger;
    private readonly IModelDataWriteService _modelDataWriteService;
    private readonly FormaActiveScenarioInfo _activeScenarioInfo;
    private readonly AecdmStatusResult _aecdmStatusResult;
    /// <summary>
    /// The manifest is tracked apart from the bag because it is written only during upload; cleanup
    /// adds it back to the bag so that it is deleted with the other files.
    /// </summary>
    private FileInfo? _manifestFileInfo;
        
    // For dev team logging and debugging.
    private readonly RevitClientBuildInfo? _revitClientBuildInfo;

    /// <summary>
    /// Both this and SessionFolder stay unset until SetMetadata is called, and the file writers and
    /// the uploader read them.
    /// </summary>
    private LocalAecdmMetadataAccessor MetadataAccessor { get; set; }
    private string SessionFolder { get; set; }
    // Added for Change Batching. Removing soon.
    public HashSet<IElementProxy> Created;
    public HashSet<IElementProxy> Updated;
    public HashSet<long> Deleted;

    /// <summary>
    /// These read through the accessor with null checks, so before SetMetadata they give null or
    /// Guid.Empty instead of throwing.
    /// </summary>
    public string? Region => MetadataAccessor?.Region;
    public Guid ProjectGuid => MetadataAccessor?.ProjectGuid ?? Guid.Empty;
    public Guid ModelGuid => MetadataAccessor?.CentralModelGuid ?? Guid.Empty;

    public int CurrentVersion { get; private set; }
    public Guid EpisodeGuid { get; private set; }
    /// <summary>
    /// A concurrent bag is needed because chunk files are added from parallel tasks during
    /// WriteToResourceFilesAsync.
    /// </summary>
    private readonly ConcurrentBag<FileInfo> _temporaryFiles = new();
    private MetricHelper _metricHelper = new MetricHelper();
    private string ElementGroupId { get; set; }
    private string? _analytics;

    /// <summary>
    /// Gets session level metrics collected from the last completed upload pipeline run.
    /// </summary>
    public IReadOnlyDictionary<string, object> Metrics => _metricHelper.GetSessionMetrics();

    /// <summary>
    /// Gets a hardcoded subset of session metrics focused on geometry payload dimensions,
    /// intended for inclusion in mixpanel usage data sent to C4R.
    /// </summary>
    public IReadOnlyDictionary<string, object> AbbreviatedMetrics
    {
        get
        {
            // If the "numbers" entry is a Dictionary<string, long>, its entry count and value sum
            // become the result: entries of 100 and 250 give payload_number 2 and payload_size
            // 350. Any other shape gives zero for both.
            var all = _metricHelper.GetSessionMetrics();
            long payloadNumber = 0, payloadSize = 0;
            if (all.TryGetValue("numbers", out var numsObj) && numsObj is Dictionary<string, long> nums)
            {
                payloadNumber = nums.Count;
                payloadSize = nums.Values.Sum();
            }
            return new Dictionary<string, object>() {
                { "payload_number", payloadNumber }, 
                { "payload_size", payloadSize }
            };
        }
    }

    /// <summary>
    /// Constructor (DI).
    /// </summary>
    public UploadSession(ILogger? logger, ICloudConfigurationProvider cloudConfigurationProvider, IModelDataWriteService modelDataWriteService, FormaActiveScenarioInfo activeScenarioInfo, AecdmStatusResult aecdmStatusResult, RevitClientBuildInfo? revitClientBuildInfo)
    {
        _logger = logger;
        _cloudConfigurationProvider = cloudConfigurationProvider;
        _modelDataWriteService = modelDataWriteService;
        _activeScenarioInfo = activeScenarioInfo;
        _aecdmStatusResult = aecdmStatusResult;
        _revitClientBuildInfo = revitClientBuildInfo;
    }
        
    #region Public methods

    /// <summary>
    /// CurrentVersion is one past the accessor's latest version, so a latest version of 7 makes
    /// every file name start with "8-". The episode Guid is taken over unchanged.
    /// </summary>
    public void SetMetadata(LocalAecdmMetadataAccessor accessor, string sessionFolder, string elementGroupId)
    {
        MetadataAccessor = accessor;
        SessionFolder = sessionFolder;
        CurrentVersion = accessor.LatestVersionNumber + 1;
        EpisodeGuid = accessor.LatestEpisodeGuid;
        ElementGroupId = elementGroupId;
    }

    public void WriteAnalytics(Dictionary<string, object> assembleAnalysisData)
    {
        // The analytics are stored as compact JSON text and go into the manifest's AnalyticsInfo
        // at upload. A later call replaces the earlier text.
        _analytics = JsonConvert.SerializeObject(assembleAnalysisData, Formatting.None);
    }

    public void WriteToResourceFiles(IEnumerable<(string, JToken)> concatEntities, IBlobSource blobSource)
    {
        // This blocks the calling thread until the async write finishes, and GetResult rethrows
        // the original exception rather than an AggregateException.
        WriteToResourceFilesAsync(concatEntities, blobSource).ConfigureAwait(false).GetAwaiter().GetResult();
    }
        
    /// <summary>
    /// Writes element and geometric data to chunked JSON resource files for upload.
    /// </summary>
    /// <param name="concatEntities">the change with upsert or delete operation.</param>
    /// <param name="blobSource">the geometry components</param>
    /// <param name="cancellationToken">cancellation token</param>
    public async Task WriteToResourceFilesAsync(IEnumerable<(string, JToken)> concatEntities, 
        IBlobSource blobSource, CancellationToken cancellationToken = default)
    {
        // Files from an earlier write pass are dropped first, so they are not uploaded again next
        // to the new chunks.
        CleanupTemporaryFiles();
            
        var completedChunks = new List<DataTransmitterWriterChunk>();
        // Each new chunk is built with these same two limits.
        var writerChunk = new DataTransmitterWriterChunk(5000000, 524288);

        foreach (var entity in concatEntities)
        {
            // Entries whose tag is neither "upsert" nor "delete" are ignored.
            if (entity.Item1 == "upsert")
            {
                if (entity.Item2 is null)
                {
                    continue;
                }

                var elementData = entity.Item2.ToString(Formatting.None);
                // When the element does not fit, the current chunk is closed and a fresh chunk
                // takes the element. The order of entries is kept across chunks.
                if (!writerChunk.TryAddUpsertElement(elementData))
                {
                    completedChunks.Add(writerChunk);
                    writerChunk = new DataTransmitterWriterChunk(5000000, 524288);
                    writerChunk.TryAddUpsertElement(elementData);
                }
            }
            else if (entity.Item1 == "delete")
            {
                // A delete entry counts only when it is a JProperty whose value is an array of
                // ids. Each id is added on its own, so one delete list can spread over several
                // chunks.
                if (entity.Item2 is JProperty { Value: JArray ja })
                {
                    foreach (var item in ja)
                    {
                        var idData = item.ToString(Formatting.None);
                        if (!writerChunk.TryAddDeleteElementId(idData))
                        {
                            completedChunks.Add(writerChunk);
                            writerChunk = new DataTransmitterWriterChunk(5000000, 524288);
                            writerChunk.TryAddDeleteElementId(idData);
                        }
                    }
                }
            }
        }
        
        // The last chunk is kept only if it received at least one upsert or delete.
        if(writerChunk.HasUpsert || writerChunk.HasDelete)
        {
            completedChunks.Add(writerChunk);
        }

        // With no usable entries, one chunk holding a single empty upsert is still written, so
        // every pass produces at least one element chunk file.
        if (completedChunks.Count == 0)
        {
            writerChunk.TryAddUpsertElement(string.Empty);
            await AppendElementGroupResourceAsync(writerChunk.ToJsonString(), cancellationToken).ConfigureAwait(false);
        }
        else
        {
            // Each chunk is serialized on the thread pool and written concurrently. The unique
            // file names keep these parallel writes from colliding.
            var chunkWritingTasks = completedChunks.Select(async chunk =>
            {
                var chunkJsonStr = await Task.Run(chunk.ToJsonString, cancellationToken).ConfigureAwait(false);
                await AppendElementGroupResourceAsync(chunkJsonStr, cancellationToken).ConfigureAwait(false);
            });
            await Task.WhenAll(chunkWritingTasks).ConfigureAwait(false);
        }

        // Write Resources as Binary
        if (!AECDMDebugModes.IsDisableAECDMGeometryComponentEnabled())
        {
            // The blobs are written synchronously, after all chunk files are complete.
            AppendGeometryBinaryStream(blobSource);
        }
    }
        
    /// <summary>
    /// Asynchronously uploads locally generated AECDM resource data to an AWS S3 bucket.
    /// </summary>
    /// <returns> The S3ObjectKey to the manifest file </returns>
    public async Task<string> UploadLocalAecdmResourceOnS3Async(CancellationToken cancellationToken)
    {
        // This is the only public method that refuses to run after Dispose.
        ThrowIfDisposed();
        _logger.LogMessage($"AECDMTransmitter: Start uploading AECDS resource data for {ModelGuid}");
        var uploadChunks = new List<Chunk>();
        var blobChunks = new List<BinaryData>();
        var manifestS3ObjectKey = string.Empty;
        
        try
        {
            // The credentials' Path is used as a format string for object keys below, so it must
            // hold a {0} placeholder where the file's relative key goes.
            var writeDataCredentials = _modelDataWriteService.GetWriteDataCredentials(MetadataAccessor);
            string keyFormatter = writeDataCredentials.Path;
            string accessKey = writeDataCredentials.AccessKey;
            string secretAccessKey = writeDataCredentials.SecretAccessKey;
            string sessionToken = writeDataCredentials.SessionToken;
            
            // This client with basic credentials is the default, and it is replaced below unless
            // the configured region returns the local-testing value.
            var amazonS3Config = new AmazonS3Config
            {
                ServiceURL = "http://localhost:4566",
                ForcePathStyle = true
            };
            var registrationAWSCredentials = new BasicAWSCredentials(accessKey, secretAccessKey);
            var s3Client = new AmazonS3Client(registrationAWSCredentials, amazonS3Config);
            
            string s3BucketName = "skyscraper.project.data";
            // With the local layout, a file "a" gets the key "projects/<project
            // guid>/models/<model guid>/aecdm/a". The lowercasing is applied before "{0}" is
            // appended.
            string localKeyFormatter = $"projects/{ProjectGuid}/models/{ModelGuid}/".ToLower() + "{0}";
            var sessionAWSCredentials = new SessionAWSCredentials(accessKey, secretAccessKey, sessionToken);
            var s3Region = await _cloudConfigurationProvider.GetCloudSettings().GetS3BucketRegionAsync(Region).ConfigureAwait(false);
            // Outside local testing, the bucket region, bucket name and key format all come from
            // cloud settings for Region and from the credentials path, and session credentials are
            // used.
            if (s3Region != "c:\\")    // allows local testing
            {
                s3Client = new AmazonS3Client(sessionAWSCredentials, RegionEndpoint.GetBySystemName(s3Region));
                s3BucketName = await _cloudConfigurationProvider.GetCloudSettings().GetS3BucketNameAsync(Region).ConfigureAwait(false);
                localKeyFormatter = keyFormatter;
            }

            // create transfer client for uploading the file
            using var transferClient = new TransferUtility(s3Client, new TransferUtilityConfig());

            // upload all payload files including manifest file
            var s3Objects = new List<(FileInfo fileInfo, string objectKey)>(_temporaryFiles.Count);
            // Chunk files are listed with their size, and blob files are listed with a BlobId
            // parsed from the file name. A name that is not a Guid makes the Guid constructor
            // throw. Every file is uploaded, whether or not it is listed.
            foreach (var fileInfo in _temporaryFiles)
            {
                var fileName = fileInfo.Name;
                var s3ObjectKey = string.Format(localKeyFormatter, "aecdm/" + fileName);
                // build the Manifest info
                if (fileInfo.FullName.Contains(ELEMENTCHUNK))
                {
                    uploadChunks.Add(new Chunk() {S3ObjectKey = s3ObjectKey, Size = fileInfo.Length});
                }
                else if (fileInfo.Extension == BLOBFILEEXT)
                {
                    blobChunks.Add(new BinaryData() {BlobId = new Guid(Path.GetFileNameWithoutExtension(fileName)), S3ObjectKey = s3ObjectKey});
                }
                s3Objects.Add((fileInfo, s3ObjectKey));
            }
            
            // submit the Minecart Job (Manifest File)
            var additionalData = new { MetadataAccessor.HubId, MetadataAccessor.ProjectId, ElementGroupId };
            // The manifest carries the hub id, project id and element group id as a nested JSON
            // string, plus the enablement status and legacy-group flag from the status result.
            var minecartJobManifest = new MinecartJobManifest
            {
                ManifestVersion = 4,
                AdditionalData = JsonConvert.SerializeObject(additionalData),
                AnalyticsInfo = _analytics,
                AECDSBinaries = blobChunks.ToArray(),
                Chunks = uploadChunks.ToArray(),
                ActiveScenarioInfo = _activeScenarioInfo,
                EnableFCCOption = _aecdmStatusResult.Status,
                IsLegacyGroup = _aecdmStatusResult.IsLegacyGroup,
                RevitClientBuildInfo = _revitClientBuildInfo
            };
            //ICE-25085: We are adding UUID to filename to make them unique
            var outputPath = GetStreamFileName(SessionFolder, $"{CurrentVersion}-manifest");
            // The manifest is written after the loop, so it never lists itself. It is kept in
            // _manifestFileInfo so that cleanup deletes it later.
            await File.WriteAllTextAsync(outputPath, JsonConvert.SerializeObject(minecartJobManifest, Formatting.None), cancellationToken).ConfigureAwait(false);
            _manifestFileInfo = new FileInfo(outputPath);
            
            var manifestObjectKey = string.Format(localKeyFormatter, "aecdm/" + _manifestFileInfo.Name);
            s3Objects.Add((_manifestFileInfo, manifestObjectKey));
            
            // The manifest uploads concurrently with the payload files. Its key is returned only
            // when every upload succeeds; otherwise the exception propagates after the finally
            // block logs.
            await UploadToS3(s3Objects, s3BucketName, transferClient, _logger, _metricHelper, cancellationToken).ConfigureAwait(false);
            manifestS3ObjectKey = manifestObjectKey;
        }
        finally
        {
            _logger.LogMessage("AECDMTransmitter: End uploading AECDS resource data.");
        }
        
        return manifestS3ObjectKey;
    }
        
    #endregion Public methods

    #region Private methods

        
    /// <summary>
    /// Gets the file name for the stream with version and uuid.
    /// </summary>
    /// <param name="sessionFolder">Working folder for this session</param>
    /// <param name="prefix">fixed prefix for the file </param>
    private static string GetStreamFileName(string sessionFolder, string prefix)
    {
        //ICE-25085: We are adding UUID to filename to make them unique
        var uniqueSuffix = Guid.NewGuid().ToString("N").ToLower();
        // The prefix "8-elementchunk" gives "<folder>/8-elementchunk-<32 lowercase hex digits>",
        // with no extension.
        return Path.Join(sessionFolder, prefix.ToLower() + "-" + uniqueSuffix);
    }

    /// <summary>
    /// Generates the payload based on all the element data. 
    /// </summary>
    private void AppendGeometryBinaryStream(IBlobSource binaryData)
    {
        // The old blob folder is removed so that files from earlier passes are not enumerated
        // again. A failed delete is only logged, and any leftover files would then be recorded
        // too.
        var resourcePath = Path.Combine(SessionFolder, "blob");
        try
        {
            if (Directory.Exists(resourcePath))
            {
                Directory.Delete(resourcePath, true);
            }
        }
        catch (Exception ex)
        {
            _logger.LogMessage($"Cannot delete folder {resourcePath} because of {ex.Message}");
        }
        binaryData.WriteBlobsToDirectory(resourcePath);
        // Only top-level files are recorded, for both upload and cleanup.
        foreach (var contentFile in Directory.EnumerateFiles(resourcePath))
        {
            _temporaryFiles.Add(new FileInfo(contentFile));
        }
    }
        
    private async Task AppendElementGroupResourceAsync(string elementData, CancellationToken cancellationToken)
    {
        //ICE-25085: We are adding UUID to filename to make them unique
        var outputPath = GetStreamFileName(SessionFolder, $"{CurrentVersion}-{ELEMENTCHUNK}");
        // The file is recorded only after its write completes, so the uploader never sees a partly
        // written chunk file.
        await File.WriteAllTextAsync(outputPath, elementData, cancellationToken).ConfigureAwait(false);
        FileInfo fileInfo = new FileInfo(outputPath);
        _temporaryFiles.Add(fileInfo);
    }

    /// <summary>
    /// All uploads start together, one task per file. Each upload logs the file size under the last
    /// key segment and is timed in a metric session named "upload-" plus that segment.
    /// </summary>
    private static async Task UploadToS3(List<(FileInfo fileInfo, string objectKey)> s3Objects, string s3BucketName, TransferUtility transferClient, ILogger logger, MetricHelper metric, CancellationToken cancellationToken)
    {
        async Task UploadAsFileAsync(TransferUtility client, (FileInfo fileInfo, string objectKey) info, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Use the last segment of the S3 object key as the metric identifier
            var lastSlash = info.objectKey.LastIndexOf('/');
            // The slash is kept: "x/aecdm/8-manifest-ab" gives "/8-manifest-ab".
            var fileName = lastSlash >= 0 ? info.objectKey.Substring(lastSlash) : info.objectKey;
            metric.LogNumber(fileName, info.fileInfo.Length);
            using (metric.WithMetricsSession("upload-" + fileName)) {
                // Each object is stored with server-side AES256 encryption and a SHA256 checksum.
                var fileTransferUtilityRequest = new TransferUtilityUploadRequest
                {
                    BucketName = s3BucketName,
                    ContentType = "application/x-www-form-urlencoded",
                    FilePath = info.fileInfo.FullName,
                    Key = info.objectKey,
                    ServerSideEncryptionMethod = ServerSideEncryptionMethod.AES256,
                    ChecksumAlgorithm = ChecksumAlgorithm.SHA256
                };
                await client.UploadAsync(fileTransferUtilityRequest, ct).ConfigureAwait(false);
            }
        }

        try
        {
            var uploadTasks = s3Objects.Select(info => UploadAsFileAsync(transferClient, info, cancellationToken));
            // WhenAll waits for every upload. Awaiting it then throws the first failure, which is
            // logged and rethrown with its stack kept.
            await Task.WhenAll(uploadTasks).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            logger.LogMessage($"AECDMTransmitter: Failed to upload payload files, error message is {ex.Message}");
            throw;
        }
    }
        
    // Disposal
    private bool _disposed;

    #endregion Private methods
    
    private void ThrowIfDisposed()
    {
        if (_disposed)
        {
            throw new ObjectDisposedException(nameof(UploadSession));
        }
    }
    
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the first Dispose call deletes files, and later calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // Cleanup all temporary files
                CleanupTemporaryFiles();
                
                _disposed = true;
            }
        }
    }

    /// <summary>
    /// Cleans up all temporary files created during the upload session.
    /// </summary>
    private void CleanupTemporaryFiles()
    {
        // With this debug mode on, nothing is deleted and the bag is not cleared, so the files
        // stay on disk for inspection.
        if (AECDMDebugModes.IsKeepAECDMTransmitterLocalPayloadEnabled())
        {
            return;
        }
        
        if (_manifestFileInfo != null)
        {
            // Adding the manifest to the bag lets the same loop delete it.
            _temporaryFiles.Add(_manifestFileInfo);
            _manifestFileInfo = null; // dump the reference after we've added it to the list
        }
        
        // A file that fails to delete is logged and skipped. The bag is still cleared afterward,
        // so that file is no longer tracked.
        foreach (var fileInfo in _temporaryFiles)
        {
            try
            {
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                    _logger.LogMessage($"Cleaned up temporary file: {fileInfo.FullName}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogMessage($"Failed to clean up temporary file {fileInfo.FullName}: {ex.Message}");
                // Continue cleanup even if one file fails
            }
        }
        
        // Clear the bag after cleanup
        _temporaryFiles.Clear();
    }
}
