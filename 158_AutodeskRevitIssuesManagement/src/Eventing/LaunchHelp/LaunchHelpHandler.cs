/*
 * Opens a help topic. The constructor reads the topic id from the request and keeps it with the
 * help launcher, and Execute hands that id to the launcher.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.Helpers;

namespace Autodesk.Revit.Issues.Management.Eventing.LaunchHelp;

/// <summary>
/// Opens the specified help topic from the Help menu item.
/// </summary>
public class LaunchHelpHandler : BaseRequestHandler
{
    private readonly string _helpId;
    private readonly IHelpLauncher _helpLauncher;

    [SuppressMessage("Major Code Smell", "S5817:Initialize 'PropertyTyped.GenericIssuesApp.Autodesk.Revit.Issues.Management.Eventing.LaunchHelp.LaunchHelpHandler.helpId' within the constructor", 
        Justification = "Need to check for null value")]
    public LaunchHelpHandler(LaunchHelpRequest request, IHelpLauncher helpLauncher)
    {
        // The null-conditional turns a null request into an ArgumentNullException; only the id is
        // kept, not the request itself.
        _helpId = request?.HelpId ?? throw new ArgumentNullException(nameof(request));
        _helpLauncher = helpLauncher ?? throw new ArgumentNullException(nameof(helpLauncher));
    }

    public override void Execute(IUIApplication uiApplication)
    {
        _helpLauncher.Launch(_helpId);
    }
}
