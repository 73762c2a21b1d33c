/*
 * Reports a new browser-initialized state with an optional version string. Handlers can change the
 * state, but the version is fixed at construction and may be null.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class IsBrowerInitializedChangedEventArgs : EventArgs
{
    public bool IsBrowserInitialized { get; set; }

    /// <summary>
    /// Gets the browser version (if available).
    /// </summary>
    public string? BrowserVersion { get; private set; }

    public IsBrowerInitializedChangedEventArgs(bool isBrowserInitialized, string? browserVersion = null)
    {
        IsBrowserInitialized = isBrowserInitialized;
        BrowserVersion = browserVersion;
    }
}
