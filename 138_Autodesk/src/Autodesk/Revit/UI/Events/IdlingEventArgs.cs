/*
 * Idling event arguments wrapping an IdlingEventArgsProxy, null when the given object is not one.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : RevitAPISingleEventArgs
    {
        internal IdlingEventArgsProxy m_proxy;

        internal IdlingEventArgs(object proxy)
        {
            m_proxy = proxy as IdlingEventArgsProxy;
        }
    }
}
