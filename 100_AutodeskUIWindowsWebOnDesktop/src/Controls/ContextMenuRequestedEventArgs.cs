namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Setting Handled lets a handler take over the context menu instead of the default one.
/// </summary>
public class ContextMenuRequestedEventArgs : EventArgs
{
    /// <summary>
    /// Gets or sets a value indicating whether the event has been handled.
    /// </summary>
    public bool Handled { get; set; }
}
