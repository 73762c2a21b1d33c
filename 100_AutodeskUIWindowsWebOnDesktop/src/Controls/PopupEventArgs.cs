namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Raised before a popup opens, with its target and whether a user action started it.
/// </summary>
public class PopupEventArgs : EventArgs
{
    public PopupEventArgs(string targetUrl, bool userGesture)
    {
        TargetUrl = targetUrl;
        UserGesture = userGesture;
    }

    public string TargetUrl { get; private set; }

    /// <summary>
    /// False when script opened the popup without a user action.
    /// </summary>
    public bool UserGesture { get; private set; }

    /// <summary>
    /// Only CEF: If false, the handled popup will be opening in a new tab; otherwise, it will be attempting new window.
    /// </summary>
    public bool Result { get; set; }
}
