/*
 * Forwards drag-enter events from CEF to the control, which decides whether the drag goes ahead.
 */
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using CefSharp;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    public class DragHandler : IDragHandler
    {
        private Controls.WebBrowserControl m_control;

        public DragHandler(Controls.WebBrowserControl control)
        {
            m_control = control;
        }
        public bool OnDragEnter(IWebBrowser chromiumWebBrowser, IBrowser browser, IDragData dragData, global::CefSharp.Enums.DragOperationsMask mask)
        {
            // Cancel starts true, so a drag is rejected unless a subscriber sets it to false. The
            // flag is returned to CEF, where true cancels the drag.
            DragEnterEventArgs evtArg = new DragEnterEventArgs()
            {
                FileNames = dragData.FileNames,
                IsFile = dragData.IsFile,
                Cancel = true,
            };
            m_control.RaiseOnDragEnter(evtArg);
            return evtArg.Cancel;
        }

        /// <summary>
        /// Draggable region changes are ignored.
        /// </summary>
        public void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, System.Collections.Generic.IList<DraggableRegion> regions)
        {
        }
    }
}
