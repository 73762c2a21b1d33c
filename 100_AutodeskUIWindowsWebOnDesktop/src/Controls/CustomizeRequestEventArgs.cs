using System.Collections.Specialized;

namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Raised before a request is sent; handlers may change the method, headers and body, but the
/// address is fixed at construction.
/// </summary>
public class CustomizeRequestEventArgs : EventArgs
{
    public NameValueCollection Headers { get; private set; } = new NameValueCollection();

    public CustomizeRequestEventArgs(string address)
    {
        Address = address;
    }
    
    // CefSharp supplies byte[], WebView2 supplies Stream; must be converted.
    public byte[]? PostData { get; set; }

    public string Address { get; private set; }
    /// <summary>
    /// Left null unless set by the creator or a handler.
    /// </summary>
    public string Method { get; set; }

    // Set this property to true to handle command inside of this event.
    public bool Handled { get; set; }
}
