namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Options read when the control is built; later changes may not take effect.
/// </summary>
public class WebBrowserControlSettings
{
    /// <summary>
    /// Off by default, so the browser's built-in context menu is hidden unless this is enabled.
    /// </summary>
    public bool EnableContextMenu { get; set; }

    // Convert CefSharp JS host-object invocation shape for consumers using Chromium.
    public bool CefSharpCompatibleObjectHosting { get; set; } = true;

    // Suppress the web platform's built-in mouse-wheel zoom gesture.
    public bool DisableMouseWheelZoom { get; set; } = true;

    // Should the WebBrowserControl update the position in window when it is
    // resized. The size and position in the parent window must already be set in the
    // parent window by the time this is invoked. Changing this will only be seen when
    // the WebBrowserControl is created, and is intended to actually be specified when it
    // is being created.
    public bool UpdatePosInResize { get; set; }

    // For cases when the web content might contain checks for the presence of host objects
    // extending the default behavior when framesloadstart event is raised on the main frame.
    // This is an experimental feature, enabling it will trigger checks upon every web platform
    // framesloadstart event on the main frame to see if any host objects needs to be reregistered.
    // Support is currently only available for WebView2.
    // Reference: https://github.com/MicrosoftEdge/WebView2Feedback/issues/1776
    public bool ReapplyHostObjectsOnNavigation { get; set; }
}
