/*
 * Holds the file name and folder of a finished download; both are set at construction and
 * read-only afterwards.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public class DownloadFinishedEventArgs : EventArgs
{
    public DownloadFinishedEventArgs(string fileName, string folderName)
    {
        FileName = fileName;
        FolderName = folderName;
    }

    public string FileName { get; private set; }
    public string FolderName { get; private set; }
}
