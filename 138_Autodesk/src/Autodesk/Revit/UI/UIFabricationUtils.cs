using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UIFabricationUtils : IDisposable
    {
        internal UIFabricationUtilsProxy m_proxy;

        internal UIFabricationUtils(object proxy)
        {
            m_proxy = proxy as UIFabricationUtilsProxy;
        }

        internal UIFabricationUtilsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
