/*
 * Drag-enter details: whether files are dragged, their names, and a Cancel flag.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class DragEnterEventArgs : EventArgs
{
    public bool Cancel { get; set; }
    public bool IsFile { get; set; }
    public IList<string>? FileNames { get; set; }
}
