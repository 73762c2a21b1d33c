/*
 * Engine-specific browser operations that a WebBrowserControl drives: a runtime-availability
 * check, control creation under a parent, navigation and error-page addresses,
 * folder-to-virtual-host mapping, clearing browsing data, script execution and injection on
 * document creation, message posting, callback wrapping, window positioning, background color and
 * shutdown.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation
{
    internal interface IBrowserImplementation
    {
        bool IsRuntimeAvailable { get; }
        void CreateControl(WebBrowserControl parent);
        string Address { get; set; }
        void SetVirtualHostNameToFolderMapping(string hostName, string folderPath);
        Task ClearBrowsingDataAsync();
        string ErrorPageAddress { get; set; }
        Task<string> ExecuteJavascript(string script);
        Task<string> AddScriptToExecuteOnDocumentCreated(string script);
        void PostWebMessage(string message);
        void CloseBrowser(bool forceClose);
        IJavaScriptCallback CreateJavaScriptCallback(object callback);
        void UpdateWindowPos();
        Color BackgroundColor { get; set; }
        IntPtr WindowHandle { get; }
    }
}
