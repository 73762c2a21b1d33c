/*
 * Supplies the pane address loaded in issue-creating mode.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssueCreatingModeWebBrowserOptions
    {
        string IssueCreatingModePaneUri { get; }
    }
}
