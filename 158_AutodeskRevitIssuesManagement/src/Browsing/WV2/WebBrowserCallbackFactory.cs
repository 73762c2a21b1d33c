/*
 * Creates script callback wrappers for the host objects by handing the script object to the issues
 * browser control.
 */
namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

public class WebBrowserCallbackFactory(IServiceProvider serviceProvider) : IWebBrowserCallbackFactory
{
    private readonly IServiceProvider _serviceProvider = serviceProvider.IsNotNull();

    /// <inheritdoc />
    public IJavaScriptCallback CreateJavaScriptCallback(object callback)
    {
        // The control is resolved from the service provider on every call, not at construction
        // time.
        return _serviceProvider.GetRequiredService<IIssuesWebBrowserControl>()
            .CreateJavaScriptCallback(callback);
    }
}
