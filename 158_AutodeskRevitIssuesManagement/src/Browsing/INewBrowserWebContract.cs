/*
 * Lets the page ask the host to open a URL in a browser, with an optional sign flag.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface INewBrowserWebContract
{
    void OpenInBrowser(string url, bool? sign);
}
