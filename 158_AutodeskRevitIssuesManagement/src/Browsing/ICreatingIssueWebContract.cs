/*
 * Exposes the optional placement and view name used while creating an issue.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface ICreatingIssueWebContract
{
    string? CreateIssuePlacement { get; }
    string? CreateIssueViewName { get; }
}
