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
    }
}
