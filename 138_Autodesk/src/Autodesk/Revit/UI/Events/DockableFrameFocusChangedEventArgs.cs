/*
 * Event arguments holding a DockableFrameFocusChangedEventArgsProxy, or null if the object passed
 * in is of another type.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class DockableFrameFocusChangedEventArgs : RevitAPISingleEventArgs
    {
        internal DockableFrameFocusChangedEventArgsProxy m_proxy;

        internal DockableFrameFocusChangedEventArgs(object proxy)
        {
            m_proxy = proxy as DockableFrameFocusChangedEventArgsProxy;
        }
    }
}
