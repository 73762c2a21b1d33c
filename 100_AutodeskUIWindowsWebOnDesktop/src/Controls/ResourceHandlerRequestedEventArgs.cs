/*
 * Lets a handler claim a resource request by setting Handled, supply a ResourcePath and allow
 * CORS. ResourcePath stays null until a handler sets it.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class ResourceHandlerRequestedEventArgs : EventArgs
{
    public ResourceHandlerRequestedEventArgs(string requestUrl)
    {
        RequestUrl = requestUrl; // same as Request.URL
    }

    public bool Handled { get; set; }

    public string? ResourcePath { get; set; }

    public string RequestUrl { get; set; }
    
    public bool AllowCors { get; set; }
}
