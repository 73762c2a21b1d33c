using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : RevitAPISingleEventArgs
    {
        internal ViewActivatedEventArgsProxy m_proxy;

        internal ViewActivatedEventArgs(object proxy)
        {
            m_proxy = proxy as ViewActivatedEventArgsProxy;
        }
    }
}
