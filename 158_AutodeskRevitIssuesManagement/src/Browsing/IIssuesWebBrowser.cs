/*
 * Browser that loads the picking, creating or main address; the main load can be forced to reload.
 */
namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IIssuesWebBrowser : IWebBrowser
    {
        void LoadPickingUri();
        void LoadCreatingUri(string placement, string viewName);
        void LoadMainUri(bool forceReload = false);
    }
}
