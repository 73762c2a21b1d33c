namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class FrameLoadedEventArgs : EventArgs
{
    /// <summary>
    /// Only the implementation creates these, so the three values always come from the browser's
    /// load result.
    /// </summary>
    internal FrameLoadedEventArgs(bool isMainFrame, int httpStatusCode, bool success)
    {
        IsMainFrame = isMainFrame;
        HttpStatusCode = httpStatusCode;
        Success = success;
    }
    /// <summary>
    /// Gets a value indicating whether this is the main frame, false means the event is for a sub frame.
    /// </summary>
    public bool IsMainFrame { get; private set; }

    /// <summary>
    /// Gets the HTTP status code.
    /// </summary>
    public int HttpStatusCode { get; private set; }
    
    /// <summary>
    /// True when the frame loaded without a navigation error; the status code may still be any
    /// value.
    /// </summary>
    public bool Success { get; private set; }
}
