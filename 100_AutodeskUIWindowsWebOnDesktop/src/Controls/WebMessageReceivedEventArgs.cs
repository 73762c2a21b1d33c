using System.Windows;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Represents an additional object that can accompany a web message event.
/// The `window.chrome.webview.addEventListener("message", (arg) => {...})` web platform event can be received as-is in the arg.data property,
/// but can also include additional objects appended to the end of the JSON args array. This class represents abstraction that allows
/// to get those additional objects.
/// </summary>
public abstract class WebMessageAdditionalObject
{
    /// <summary>
    /// An internal constructor keeps the set of subclasses to this assembly.
    /// </summary>
    internal WebMessageAdditionalObject()
    {
    }
}

/// <summary>
/// Represents an additional object of <see cref="CoreWebView2FileSystemHandle"/> being passed into the
/// `window.chrome.webview.addEventListener("message", (arg) => {...})` web platform event. WebView2 will determine at runtime what kind of
/// access to grant based on the access type requested by the web content and the actual handle access assigned. 
/// </summary>
public sealed class WebMessageFileObject : WebMessageAdditionalObject
{
    internal WebMessageFileObject(string path)
    {
        // A null path is stored as an empty string, so Path is never null.
        Path = path ?? string.Empty;
    }

    /// <summary>
    /// Gets the local OS path of the file represented by the handle.
    /// </summary>
    public string Path { get; }
}

/// <summary>
/// Stands for a null entry among the additional objects.
/// </summary>
public sealed class WebMessageNullObject : WebMessageAdditionalObject
{
    internal WebMessageNullObject()
    {
    }
}

/// <summary>
/// Stands for an entry whose type was not recognized, so the list's positions still match the
/// message's.
/// </summary>
public sealed class WebMessageUnknownObject : WebMessageAdditionalObject
{
    internal WebMessageUnknownObject()
    {
    }
}

public class WebMessageReceivedEventArgs : RoutedEventArgs
{
    // support both CefSharp and WebView2, allow for future implementation for customized path/resource mapping.
    internal WebMessageReceivedEventArgs(string message)
        : this(message, Array.Empty<WebMessageAdditionalObject>())
    {
    }

    /// <summary>
    /// The sequence is copied into an array, so later changes to the source do not affect the
    /// event; null gives an empty list.
    /// </summary>
    internal WebMessageReceivedEventArgs(string message, IEnumerable<WebMessageAdditionalObject>? additionalObjects)
    {
        Message = message;
        AdditionalObjects = additionalObjects?.ToArray() ?? Array.Empty<WebMessageAdditionalObject>();
    }

    /// <summary>
    /// Gets the data of the message WebView2 received from the web content.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// Never null; an empty list means the message carried no extra objects.
    /// </summary>
    public IReadOnlyList<WebMessageAdditionalObject> AdditionalObjects { get; }
}
