/*
 * Names the two browser engines a control can be built on.
 */
namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

public enum BrowserImplementation
{
    CefSharp,
    WebView2
}
