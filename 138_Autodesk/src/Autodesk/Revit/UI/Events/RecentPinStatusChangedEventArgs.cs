/*
 * Event arguments wrapping a RecentPinStatusChangedEventArgsProxy; the constructor casts with as,
 * so any other object yields a null field.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class RecentPinStatusChangedEventArgs : RevitAPISingleEventArgs
    {
        internal RecentPinStatusChangedEventArgsProxy m_proxy;

        internal RecentPinStatusChangedEventArgs(object proxy)
        {
            m_proxy = proxy as RecentPinStatusChangedEventArgsProxy;
        }
    }
}
