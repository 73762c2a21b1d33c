/*
 * Browser control for dialogs. It sets its starting Address from the constructor argument once the
 * base control has been set up with the template provider, logger and host objects.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.Issues.Management.Browsing.WV2;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    [ExcludeFromCodeCoverage]
    public class DialogWebBrowserControl : WebBrowserControl
    {
        public DialogWebBrowserControl(ITemplateProvider templateProvider, ILogger<DialogWebBrowserControl> logger, IDictionary<string, object> hostObjects, string address)
            : base(templateProvider, logger, hostObjects)
        {
            Address = address;
        }
    }
}
