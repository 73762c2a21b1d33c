/*
 * Carries out a dialog launch request. The handler keeps the lookup and request given at
 * construction and, when run with the Revit UI application, passes the request's settings to the
 * lookup's Launch.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.UI;

namespace Autodesk.Revit.Issues.Management.Eventing.LaunchDialog;

[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
[ExcludeFromCodeCoverage(Justification = "Revit entry point")]
public class LaunchDialogHandler : BaseRequestHandler
{
    private readonly IBrowserDialogLookup _dialogLookup;
    private readonly ILaunchDialogRequest _request;

    public LaunchDialogHandler(IBrowserDialogLookup dialogLookup,
        ILaunchDialogRequest request)
    {
        _dialogLookup = dialogLookup;
        _request = request;
    }

    public override void Execute(IUIApplication app)
    {
        // A null request makes Execute do nothing, since the constructor does not reject it.
        if (_request == null)
        {
            return;
        }

        var settings = _request.Settings;
        _dialogLookup.Launch(settings);
    }
}
