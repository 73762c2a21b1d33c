/*
 * Handles a reload-issues request by telling the issues web browser to reload. The Revit UI
 * application passed to Execute is not used. The handler is built by the request handler factory
 * with the browser taken from the service provider.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Eventing;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.Eventing.ReloadIssues
{
    [ExcludeFromCodeCoverage]
    public class ReloadIssuesHandler : BaseRequestHandler
    {
        private readonly IIssuesWebBrowser _issuesBrowser;

        public ReloadIssuesHandler(IIssuesWebBrowser issuesBrowser)
        {
            Check.IsNotNull(issuesBrowser, nameof(issuesBrowser));

            _issuesBrowser = issuesBrowser;
        }

        public override void Execute(IUIApplication uiApplication)
        {
            _issuesBrowser.Reload();
        }
    }
}
