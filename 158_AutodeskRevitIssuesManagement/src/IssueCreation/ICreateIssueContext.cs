using System;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Used to pass all the information about an issue to be created to the IssueCreationSequencer for processing
/// during the issue creation process.
///
/// The context can be used to create the accIssueBase and accIssuepushpin for posting to ACC
/// for issue creation.
/// </summary>
public interface ICreateIssueContext
{
    /// <summary>
    /// Project and model version the issue is created against.
    /// </summary>
    Guid PickedProject { get; }
    string PickedDocsLineageUrn { get; }
    /// <summary>
    /// Version number; the version urn names the same version.
    /// </summary>
    int PickedDocsVersion { get; }
    string PickedDocsVersionUrn { get; }
    /// <summary>
    /// View fields are null when no view was captured.
    /// </summary>
    string? PickedViewUniqueId { get; }
    string? PickedViewName { get; }
    string? PickedDocsPath { get; }
    string? PickedDocsRegion { get; }
    /// <summary>
    /// Null when no camera was captured.
    /// </summary>
    AccIssuePushpinCamera? Camera { get; }
    /// <summary>
    /// Null when the snapshot could not be taken.
    /// </summary>
    byte[]? SnapshotImage { get; }
}
