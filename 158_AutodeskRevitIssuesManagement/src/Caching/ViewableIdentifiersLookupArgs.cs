using System;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <summary>
/// Arguments for the identifiers look-up.
/// </summary>
public class ViewableIdentifiersLookupArgs(Guid projectId, string versionUrn)
{
    /// <summary>
    /// The ID of the project.
    /// </summary>
    public Guid ProjectId { get; } = projectId;

    /// <summary>
    /// The URN of the version.
    /// </summary>
    public string VersionUrn { get; } = versionUrn;
}
