/*
 * Supplies the base issues address used by the browser.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuesWebBrowserOptions
    {
        string IssuesUri { get; }
    }
}
