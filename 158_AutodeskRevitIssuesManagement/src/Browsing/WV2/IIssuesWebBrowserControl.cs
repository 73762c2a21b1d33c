namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// The browser control shown in the issues pane.
/// </summary>
public interface IIssuesWebBrowserControl : IWebBrowserControl, IWebBrowserCallbackCreator
{
}
