namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Creates the javascript callbacks the host objects hold, through the issues browser control.
/// </summary>
public interface IWebBrowserCallbackFactory : IWebBrowserCallbackCreator
{
}
