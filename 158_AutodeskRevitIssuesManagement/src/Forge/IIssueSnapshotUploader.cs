using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Abstraction for the processing involved in uploading the snapshot that relates to an Acc Issue
    /// </summary>
    public interface IIssueSnapshotUploader
    {
        /// <summary>
        /// Uploads the snapshot associated with the issue.
        /// </summary>
        /// <returns> The download URL of the uploaded thumbnail, or null.</returns>
        Task<string?> UploadIssueSnapshot(Guid projectId, Guid issueId, byte[] snapshot, CancellationToken cancellationToken);
    }
}
