/*
 * Download target names that handlers may change, plus a Cancel flag.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class DownloadStartingEventArgs : EventArgs
{
    public string? FileName { get; set; }
    public string? FolderName { get; set; }
    public bool Cancel { get; set; }
}
