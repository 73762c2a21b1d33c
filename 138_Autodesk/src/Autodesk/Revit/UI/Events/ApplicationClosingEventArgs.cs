/*
 * Event arguments that keep only an ApplicationClosingEventArgsProxy; an argument of any other
 * type leaves m_proxy null.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ApplicationClosingEventArgs : RevitAPISingleEventArgs
    {
        internal ApplicationClosingEventArgsProxy m_proxy;

        internal ApplicationClosingEventArgs(object proxy)
        {
            m_proxy = proxy as ApplicationClosingEventArgsProxy;
        }
    }
}
