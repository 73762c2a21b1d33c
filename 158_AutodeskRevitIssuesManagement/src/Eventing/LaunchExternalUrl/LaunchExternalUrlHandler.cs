/*
 * Opens a URL taken from a request. When the request asks for signing and a user is logged in, the
 * single sign-on service signs the URL first, and then the process adapter starts it.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.Sso;
using IProcess = Autodesk.Revit.Addin.Support.Mocking.IProcess;

namespace Autodesk.Revit.Issues.Management.Eventing.LaunchExternalUrl;

[SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Field pending follow up story to remove Settings class")]
[ExcludeFromCodeCoverage(Justification = "Revit entry point")]
public class LaunchExternalUrlHandler : BaseRequestHandler, IRequestHandler
{
    private readonly IProcess _processAdapter;
    private readonly IRevitSso _sso;
    private readonly LaunchExternalUrlRequest _request;

    public LaunchExternalUrlHandler(
        IProcess processAdapter,
        IRevitSso sso,
        LaunchExternalUrlRequest request)
    {
        // All three dependencies are checked here, so Execute uses them without null checks.
        _processAdapter = processAdapter ?? throw new ArgumentNullException(nameof(processAdapter));
        _sso = sso ?? throw new ArgumentNullException(nameof(sso));
        _request = request ?? throw new ArgumentNullException(nameof(request));
    }

    public override void Execute(IUIApplication uiApplication)
    {
        string url = _request.Url;
        // An unsigned request, or a signed one with nobody logged in, starts the plain URL
        // unchanged.
        if (_request.Sign && _sso.IsLoggedIn)
        {
            url = _sso.SignUrlForBrowser(url, false);
        }
        _processAdapter.Start(url);
    }
}
