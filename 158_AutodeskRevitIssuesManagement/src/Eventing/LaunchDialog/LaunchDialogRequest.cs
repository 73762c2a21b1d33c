using Autodesk.Revit.Issues.Management.UI;

namespace Autodesk.Revit.Issues.Management.Eventing.LaunchDialog;

/// <summary>
/// Represents a signal to show a dialog box.
/// </summary>
public class LaunchDialogRequest : BaseRequest, ILaunchDialogRequest, IRequest
{
    /// <summary>
    /// Settings are stored without a null check; the handler passes them straight to the dialog
    /// lookup.
    /// </summary>
    public LaunchDialogRequest(IBrowserDialogSettings settings) : base(true)
    {
        Settings = settings;
    }

    public IBrowserDialogSettings Settings { get; }
}
