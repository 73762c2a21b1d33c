/*
 * Lets the page report that the pane loaded, on top of refresh-callback registration.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuesPaneWebContract : IRefreshablePaneWebContract
    {
        void RaiseAccIssuesPaneLoadSuccessfullyCompleted();
    }
}
