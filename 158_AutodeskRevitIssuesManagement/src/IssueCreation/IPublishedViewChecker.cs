/*
 * Checks whether a view, given its unique id, is published in a project's model version, or
 * fetches the matching viewable, which may be null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public interface IPublishedViewChecker
{
    Task<bool> IsViewPublished(string viewUniqueId, Guid projectId, string versionUrn, CancellationToken ct);
    Task<ViewableIdentifier?> GetPublishedViewable(string viewUniqueId, Guid projectId, string versionUrn, CancellationToken ct);
}
