/*
 * Opens help by asking the link provider for a link and passing it to the process adapter to
 * start.
 */
using Autodesk.Revit.Addin.Support.Mocking;
using Autodesk.Revit.Issues.Management.Configuration;

namespace Autodesk.Revit.Issues.Management.Helpers;

public class HelpLauncher : IHelpLauncher
{
    private readonly IHelpLinkProvider _helpLinkProvider;
    private readonly IProcess _processAdapter;

    public HelpLauncher(IHelpLinkProvider helpLinkProvider, IProcess process)
    {
        _helpLinkProvider = helpLinkProvider;
        _processAdapter = process;
    }

    public void Launch(string helpId = null)
    {
        // A null helpId is passed on as is; the provider decides which link that maps to.
        string helpLink = _helpLinkProvider.GetHelpLink(helpId);
        _processAdapter.Start(helpLink);
    }
}
