namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class FrameLoadStartEventArgs : EventArgs
{
    /// <summary>
    /// Created only by the implementation when a frame begins navigating.
    /// </summary>
    internal FrameLoadStartEventArgs(bool isMainFrame, string url)
    {
        IsMainFrame = isMainFrame;
        Url = url;
    }

    /// <summary>
    /// Gets a value indicating whether this is the main frame, false means the event is for a sub frame.
    /// </summary>
    public bool IsMainFrame { get; private set; }

    /// <summary>
    /// Gets the URL where the frame is navigating to.
    /// </summary>
    public string Url { get; private set; }
    
    /// <summary>
    /// Setting this to true asks the implementation to stop the navigation.
    /// </summary>
    public bool Cancel { get; set; }
}
