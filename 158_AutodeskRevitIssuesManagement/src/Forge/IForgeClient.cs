using Autodesk.Revit.Issues.Management.Forge.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Calls to cloud services for items, viewables, regions and issue creation.
    /// </summary>
    public interface IForgeClient
    {
        /// <summary>
        /// Returns a <see cref="ModelVersion"/> object with information like display name, file path, and
        /// forge properties (external/derivative ids, hub/project ids/region).
        /// </summary>
        /// <remarks>
        /// Throws HttpStatusCodeException on non success responses.
        /// </remarks>
        Task<ModelVersion> GetItem(string hubId, string projectId, string itemId, CancellationToken cancellationToken);

        /// <summary>
        /// Reports which of the given folders are deleted or fall within deleted folders in the file structure.
        /// The returned collection is the urns that fall within deleted folders.
        /// </summary>
        Task<IReadOnlyCollection<string>> FilterDeletedFolders(string projectId, IReadOnlyCollection<string> folderUrns, CancellationToken cancellationToken);
        /// <summary>
        /// Looks up the 2D positions of the requested issues in a project.
        /// </summary>
        Task<Acc2DIssuesPositionsResponse> GetAcc2DIssuesPositions(Guid projectId, IReadOnlyCollection<Acc2DIssueItem> requestedIssues, CancellationToken cancellationToken);
        /// <summary>
        /// Null when no transforms exist for the viewable.
        /// </summary>
        Task<TwoDimensionalViewableTransforms?> GetTwoDimensionalViewableTransforms(Guid projectId, string versionUrn, string viewableId, CancellationToken cancellationToken);
        /// <summary>
        /// Results keyed by version urn; a value is null when that version has no viewables.
        /// </summary>
        Task<IReadOnlyDictionary<string, IReadOnlyCollection<ViewableIdentifier>?>> GetViewableIdentifiers(Guid projectId, IReadOnlyCollection<string> versionUrns, CancellationToken cancellationToken);
        /// <summary>
        /// Returns the id of the new issue.
        /// </summary>
        Task<Guid> CreateIssue(string region, Guid projectId, AccIssuePushpin pushpin, AccIssuePushpinCamera view, AccNewIssueAttributes newIssueAttributes, CancellationToken cancellationToken);
        /// <summary>
        /// Null when the hub region cannot be determined.
        /// </summary>
        Task<Region?> GetRegion(string hubId, CancellationToken cancellationToken);
        /// <summary>
        /// Returns the download address of the uploaded snapshot, or null.
        /// </summary>
        Task<string?> UploadIssueSnapshot(Guid projectId, Guid issueId, byte[] snapshot, CancellationToken cancellationToken);
    }
}
