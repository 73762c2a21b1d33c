using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class FabricationPartBrowserChangedEventArgs : RevitAPISingleEventArgs
    {
        internal FabricationPartBrowserChangedEventArgsProxy m_proxy;

        internal FabricationPartBrowserChangedEventArgs(object proxy)
        {
            m_proxy = proxy as FabricationPartBrowserChangedEventArgsProxy;
        }
    }
}
