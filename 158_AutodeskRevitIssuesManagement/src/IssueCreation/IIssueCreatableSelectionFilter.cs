using Autodesk.Revit.APIUI.Wrappers.Selection;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

/// <summary>
/// Lets the user pick only references an issue can be created on.
/// </summary>
public interface IIssueCreatableSelectionFilter : ISelectionFilter
{
}
