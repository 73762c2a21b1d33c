using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Creates issues in the cloud.
/// </summary>
public interface IIssueCreator
{
    /// <summary>
    /// Create an ACC Issue at a 3d location.
    /// </summary>
    /// <param name="context">All the information needed to create an issue at a 3d position.</param>
    Task<(Guid IssueId, string? Message)> Create3DIssue(ICreateIssue3DContext context, AccNewIssueAttributes newIssueAttributes, CancellationToken ct);
}
