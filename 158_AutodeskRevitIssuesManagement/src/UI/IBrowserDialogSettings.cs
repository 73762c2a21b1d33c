using System.Collections.Generic;
using System.Windows;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Interface for browser dialog settings.
/// This decouples individual browser instances from the rest of the application.
/// This means we can change the browser control without affecting the rest of the application.
/// </summary>
public interface IBrowserDialogSettings
{
    /// <summary>
    /// Gets the dialog host objects.
    /// This is how we pass C# objects to the JavaScript code in the browser.
    /// </summary>
    IDictionary<string, object> DialogHostObjects { get; }

    /// <summary>
    /// Gets the size of the dialog box.
    /// </summary>
    Size Size { get; }

    /// <summary>
    /// Gets the URI for the dialog box.
    /// </summary>
    string Uri { get; }
}
