using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class DockableFrameVisibilityChangedEventArgs : RevitAPISingleEventArgs
    {
        internal DockableFrameVisibilityChangedEventArgsProxy m_proxy;

        internal DockableFrameVisibilityChangedEventArgs(object proxy)
        {
            m_proxy = proxy as DockableFrameVisibilityChangedEventArgsProxy;
        }

        /// <summary>True when the pane has been shown, false when it has been hidden.</summary>
        public bool DockableFrameShown => m_proxy.DockableFrameShown;

        public DockablePaneId PaneId => new DockablePaneId(m_proxy.PaneId);
    }
}
