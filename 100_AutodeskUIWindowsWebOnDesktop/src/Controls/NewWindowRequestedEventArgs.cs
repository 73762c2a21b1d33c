namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Raised when the page asks to open a new window.
/// </summary>
public class NewWindowRequestedEventArgs : EventArgs
{
    // Only used internally in WebBrowserControl.
    internal NewWindowRequestedEventArgs(string uri)
    {
        // The target address passed to the event exactly as the browser reported it.
        Uri = uri;
    }
    /// <summary>
    /// Read-only, so handlers cannot redirect the new window from these args.
    /// </summary>
    public string Uri { get; }

    // Normally this is set to true in the NewWindowRequested event handler for WebBrowserControl automation.
    public bool Handled { get; set; }
}
