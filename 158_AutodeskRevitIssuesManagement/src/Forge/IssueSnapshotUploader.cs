using System;
using System.Threading.Tasks;
using System.Threading;
using Autodesk.AccIssuesV1.Generated.Client;
using Autodesk.ConstructionDocsV3.Generated.Client;
using Autodesk.Extensions;
using Autodesk.Extensions.Mocking;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Upload copies of issue snapshots to the Autodesk Construction Cloud.
    /// Takes a storage URN and a snapshot, and uploads a copy to the provided storage.
    /// </summary>
    /// <seealso cref="IIssueSnapshotUploader" />
    public class IssueSnapshotUploader : IIssueSnapshotUploader
    {
        /// <summary>
        /// Start
        /// </summary>
        private const string Start = "Start";

        /// <summary>
        /// End
        /// </summary>
        private const string End = "End";

        /// <summary>
        /// All dependencies are checked and assigned once in the constructor, so none is null after
        /// construction.
        /// </summary>
        private readonly IOssUploader _ossUploader;
        private readonly IConstructionDocsV3Client _docsClient;
        private readonly IAccIssuesV1Client _issuesClient;
        private readonly ILogger<IssueSnapshotUploader> _logger;
        private readonly ITime _dateTimeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueSnapshotUploader"/> class.
        /// </summary>
        /// <param name="ossUploader">The OSS Uploader</param>
        /// <param name="docsClient">The client to upload the copy</param>
        /// <param name="issuesClient">The client to retrieve the issue with storage location</param>
        /// <param name="dateTimeProvider">Date time provider</param>
        /// <param name="logger">Logger</param>
        /// <exception cref="ArgumentNullException">
        /// ossUploader
        /// or
        /// docsClient
        /// or
        /// issuesClient
        /// or
        /// logger
        /// or
        /// dateTimeProvider
        /// </exception>
        public IssueSnapshotUploader(IOssUploader ossUploader, IConstructionDocsV3Client docsClient,
            IAccIssuesV1Client issuesClient, ITime dateTimeProvider, ILogger<IssueSnapshotUploader> logger)
        {
            Check.IsNotNull(ossUploader, nameof(ossUploader));
            Check.IsNotNull(docsClient, nameof(docsClient));
            Check.IsNotNull(issuesClient, nameof(issuesClient));
            Check.IsNotNull(logger, nameof(logger));
            Check.IsNotNull(dateTimeProvider, nameof(dateTimeProvider));

            _ossUploader = ossUploader;
            _docsClient = docsClient;
            _issuesClient = issuesClient;
            _dateTimeProvider = dateTimeProvider;
            _logger = logger;
        }

        /// <summary>
        /// The URN is parsed before any network call. A URN without the object prefix, or without
        /// both a bucket and an object part, throws FormatException here. The content type is
        /// always image/jpeg, whatever the file name.
        /// </summary>
        public async Task<string?> UploadIssueSnapshot(Guid projectId, Guid issueId, byte[] snapshot, CancellationToken cancellationToken)
        {
            Check.IsNotNull(snapshot, nameof(snapshot));
            _logger.LogDebug("{Step} upload of the snapshot of issue {IssueId}", Start, issueId);

            // The file is named after the issue and the time, so two snapshots of an issue don't clash.
            var fileName = $"Snapshot_{issueId:N}_{_dateTimeProvider.UtcNow:yyyyMMddHHmmss}.jpg";
            var storage = await _docsClient.CreateStorageAsync(projectId, new CreateStorageRequest { FileName = fileName, ContentType = "image/jpeg" }, cancellationToken).ConfigureAwait(false);

            await UploadObject(storage.Urn, snapshot, fileName, cancellationToken).ConfigureAwait(false);

            // The issue points at the uploaded object only once the upload is complete.
            await _issuesClient.PatchIssueAsync(projectId, issueId, new UpdateIssueDefinition { SnapshotUrn = storage.Urn }, cancellationToken).ConfigureAwait(false);

            _logger.LogDebug("{Step} upload of the snapshot of issue {IssueId}", End, issueId);
            return storage.Urn;
        }

        private async Task UploadObject(string storageUrn, byte[] snapshot, string fileName, CancellationToken cancellationToken)
        {
            var ossObject = new OssObject(storageUrn);
            await _ossUploader.UploadObject(ossObject, snapshot, fileName, "image/jpeg", cancellationToken).ConfigureAwait(false);
        }

    }
}
