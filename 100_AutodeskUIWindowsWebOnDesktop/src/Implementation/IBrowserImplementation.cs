/*
 * Defines the contract a browser backend fulfils for WebBrowserControl. CreateControl attaches the
 * backend to its parent control; after that, the control forwards navigation, scripting,
 * messaging, shared-buffer and window-placement calls to it.
 */
using System.Drawing;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation;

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

    // Can be called at any point.
    Color BackgroundColor { get; set; }

    nint WindowHandle { get; }

    /// <summary>
    /// The result is nullable, so callers must handle the case where no buffer is returned.
    /// </summary>
    SharedBuffer? CreateSharedBuffer(long size);

    void PostSharedBufferToScript(SharedBuffer buffer, SharedBufferAccess access, string additionalDataAsJson);
}
