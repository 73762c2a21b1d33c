/*
 * Event arguments storing a MessageBoxShowingEventArgsProxy; the as-cast gives a null field, not
 * an exception, for other object types.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class MessageBoxShowingEventArgs : RevitAPISingleEventArgs
    {
        internal MessageBoxShowingEventArgsProxy m_proxy;

        internal MessageBoxShowingEventArgs(object proxy)
        {
            m_proxy = proxy as MessageBoxShowingEventArgsProxy;
        }
    }
}
