/*
 * Holds a browser dialog's host objects, window size and start URI. Its properties are get-only
 * and are set once by the constructor.
 */
using System.Collections.Generic;
using System.Windows;

namespace Autodesk.Revit.Issues.Management.UI;

public class BrowserDialogSettings : IBrowserDialogSettings
{
    public BrowserDialogSettings(IDictionary<string, object> dialogHostObjects, Size size, string uri)
    {
        DialogHostObjects = dialogHostObjects;
        Size = size;
        Uri = uri;
    }

    public IDictionary<string, object> DialogHostObjects { get; }

    public Size Size { get; }

    public string Uri { get; }
}
