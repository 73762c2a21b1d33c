namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Represents the web error status code.
/// </summary>
public enum WebErrorCategory
{
    /// <summary>
    /// Errors that fit none of the other groups fall back to this value.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Usually a navigation stopped by the host or the user rather than a network fault.
    /// </summary>
    OperationCanceled = 1,
    ConnectionUnavailable = 2,
    ConnectionInterrupted = 3,
    HostResolutionError = 4,
    /// <summary>
    /// Certificate problems get their own group so they can be told apart from connection failures.
    /// </summary>
    CertificateError = 5,
    /// <summary>
    /// Malformed or unsupported responses from the server.
    /// </summary>
    ProtocolError = 6,
    Request = 7,
    ConnectionReset = 8,
    ServerUnreachable = 9,
}

/// <summary>
/// Which side a web error is attributed to.
/// </summary>
public enum BrowserSource
{
    Unknown = 0,
    Client = 1,
    ServerIssue = 2,
}

/// <summary>
/// Provides information about a web error status, including its category and original error code.
/// </summary>
public class WebErrorStatus
{
    /// <summary>
    /// Gets the category of the web error.
    /// </summary>
    public WebErrorCategory Category { get; }

    /// <summary>
    /// Gets the original error code associated with the web error.
    /// </summary>
    public int OriginalErrorCode { get; }

    /// <summary>
    /// Gets the side the web error is attributed to.
    /// </summary>
    public BrowserSource Source { get; }

    /// <summary>
    /// Keeps the platform's own error number next to the neutral category, since several codes can
    /// map to one category.
    /// </summary>
    public WebErrorStatus(WebErrorCategory category, int originalErrorCode, BrowserSource source = BrowserSource.Unknown)
    {
        Category = category;
        OriginalErrorCode = originalErrorCode;
        Source = source;
    }

    /// <summary>
    /// Gives both parts in one string, which is handy for logs.
    /// </summary>
    public override string ToString()
    {
        // Example output: "Category: HostResolutionError, OriginalErrorCode: 4".
        return $"Category: {Category}, OriginalErrorCode: {OriginalErrorCode}";
    }
}

/// <summary>
/// Provides arguments for the load error event, including information about the frame, URL, and error status.
/// </summary>
public class LoadErrorEventArgs : EventArgs
{
    /// <summary>
    /// Gets a value indicating whether the error occurred in the main frame.
    /// </summary>
    public bool IsMainFrame { get; }

    /// <summary>
    /// Gets the URL associated with the load error.
    /// </summary>
    public string Url { get; }

    /// <summary>
    /// Gets the status of the web error.
    /// </summary>
    public WebErrorStatus ErrorStatus { get; }

    /// <summary>
    /// Indicates whether the load error event has been handled.
    /// </summary>
    public bool Handled { get; set; }

    /// <summary>
    /// Setting Handled on the args lets a handler take over error handling, for example from the
    /// error page.
    /// </summary>
    public LoadErrorEventArgs(bool isMainFrame, string url, WebErrorStatus errorStatus)
    {
        // Subframe errors come through this event as well, so handlers should check this flag.
        IsMainFrame = isMainFrame;
        Url = url;
        // Not checked for null here, so callers must pass a status.
        ErrorStatus = errorStatus;
    }
}
