using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class SelectionChangedEventArgs : RevitAPISingleEventArgs
    {
        internal SelectionChangedEventArgsProxy m_proxy;

        internal SelectionChangedEventArgs(object proxy)
        {
            m_proxy = proxy as SelectionChangedEventArgsProxy;
        }
    }
}
