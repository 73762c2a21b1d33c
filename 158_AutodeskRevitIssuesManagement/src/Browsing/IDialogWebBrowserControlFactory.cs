/*
 * Builds a browser control for a dialog from an address and a map of named host objects.
 */
using System.Collections.Generic;
using Autodesk.Revit.Issues.Management.Browsing.WV2;

namespace Autodesk.Revit.Issues.Management.Browsing
{
    public interface IDialogWebBrowserControlFactory
    {
        IWebBrowserControl Create(IDictionary<string, object> hostObjects, string address);
    }
}
