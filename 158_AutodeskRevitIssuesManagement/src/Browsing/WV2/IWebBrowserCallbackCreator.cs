using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Exposed to let a host object be convinced to create a javascript callback.
/// The callback created by the result of the interface is the one that it's almost certain you want.
/// </summary>
public interface IWebBrowserCallbackCreator
{
    /// <summary>
    /// Creates a javascript callback that can be used to call a javascript function from the host object.
    /// </summary>
    /// <param name="callback">The callback given by javascript to the host object to use when calling.</param>
    /// <returns>The javascript callback ready to be passed to the host object.</returns>
    IJavaScriptCallback CreateJavaScriptCallback(object callback);
}
