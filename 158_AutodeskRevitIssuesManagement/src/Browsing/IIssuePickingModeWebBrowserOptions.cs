/*
 * Supplies the pane address loaded in issue-picking mode.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuePickingModeWebBrowserOptions
    {
        string IssuePickingModePaneUri { get; }
    }
}
