using Autodesk.Extensions;
using System;

namespace Autodesk.Revit.Issues.Management.Caching;

/// <summary>
/// Arguments for the transform look-up.
/// </summary>
public class TwoDimensionalViewableTransformsLookupArgs
{
    /// <summary>
    /// Item constructor.
    /// </summary>
    /// <param name="projectId">The Forge ID of the project.</param>
    /// <param name="versionUrn">The URN for the version.</param>
    /// <param name="viewableId">The ID of the viewable within the version.</param>
    public TwoDimensionalViewableTransformsLookupArgs(Guid projectId, string versionUrn, string viewableId)
    {
        // An empty project id is rejected because it cannot identify a project for the request.
        Check.IsNotEqual(projectId, Guid.Empty, nameof(projectId));
        // Both strings must be non-null since they form the cache key; empty strings are still
        // accepted.
        Check.IsNotNull(versionUrn, nameof(versionUrn));
        Check.IsNotNull(viewableId, nameof(viewableId));

        ProjectId = projectId;
        VersionUrn = versionUrn;
        ViewableId = viewableId;
    }

    /// <summary>
    /// The ID of the project.
    /// </summary>
    public Guid ProjectId { get; }

    /// <summary>
    /// The URN of the version.
    /// </summary>
    public string VersionUrn { get; }

    /// <summary>
    /// The ID of the viewable within the version.
    /// </summary>
    public string ViewableId { get; }
}
