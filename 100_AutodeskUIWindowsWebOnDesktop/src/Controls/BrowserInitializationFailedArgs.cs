namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Represents the exception details when browser initialization fails.
/// </summary>
public class BrowserInitializationFailedArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the BrowserInitializationFailedArgs class.
    /// </summary>
    /// <param name="initializationException">The exception that occurred during browser initialization.</param>
    /// <remarks>You can find public Exception class in System namespace of .NET library.</remarks>
    public BrowserInitializationFailedArgs(Exception initializationException, string? browserVersion = null)
    {
        // The exception is stored as given; null is not rejected here.
        InitializationException = initializationException;
        // Null when the runtime version could not be obtained.
        BrowserVersion = browserVersion;
    }

    /// <summary>
    /// Gets the exception that occurred during browser initialization.
    /// </summary>
    /// <remarks>You can find public Exception class in System namespace of .NET library.</remarks>
    public Exception InitializationException { get; private set; }

    /// <summary>
    /// Gets the browser version (if available).
    /// </summary>
    public string? BrowserVersion { get; private set; }
}
