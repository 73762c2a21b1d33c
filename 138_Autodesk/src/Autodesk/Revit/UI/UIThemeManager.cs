using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UIThemeManager : IDisposable
    {
        internal UIThemeManagerProxy m_proxy;

        internal UIThemeManager(object proxy)
        {
            m_proxy = proxy as UIThemeManagerProxy;
        }

        internal UIThemeManagerProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
