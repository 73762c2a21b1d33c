/*
 * Connects CEF downloads to the control's download events. Before a download starts, subscribers
 * can change its folder or name, or cancel it. The final path goes to CEF without a save dialog,
 * and completion is reported once CEF marks the item valid and complete.
 */
using CefSharp;
using System.IO;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    internal class DownloadHandler : global::CefSharp.IDownloadHandler
    {
        private Controls.WebBrowserControl m_control;

        public DownloadHandler(Controls.WebBrowserControl control)
        {
            m_control = control;
        }

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            Controls.DownloadStartingEventArgs evtArgs = new Controls.DownloadStartingEventArgs();
            // The suggested name is split in two so subscribers can change each part; "report.pdf"
            // gives folder "" and file "report.pdf", and the path passed on is then relative.
            evtArgs.FolderName = Path.GetDirectoryName(downloadItem.SuggestedFileName);
            evtArgs.FileName = Path.GetFileName(downloadItem.SuggestedFileName);

            m_control.RaiseDownloadStarting(evtArgs);
            // Cancelling disposes the callback without calling Continue, so the download does not
            // proceed.
            if (evtArgs.Cancel)
            {
                callback.Dispose();
                return;
            }

            using (callback)
            {
                // False suppresses the save dialog, and the using block disposes the callback
                // after it is used.
                callback.Continue(Path.Combine(evtArgs.FolderName, evtArgs.FileName), false);
            }
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            // Reports only items that are both valid and complete, splitting the full path into
            // file name and folder.
            if (downloadItem.IsValid && downloadItem.IsComplete)
            {
                Controls.DownloadFinishedEventArgs evtArgs = new Controls.DownloadFinishedEventArgs(Path.GetFileName(downloadItem.FullPath), Path.GetDirectoryName(downloadItem.FullPath));
                m_control.RaiseDownloadFinished(evtArgs);
            }
        }

        public bool CanDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, string url, string requestMethod)
        {
            // allow all downloads
            return true;
        }
    }
}
