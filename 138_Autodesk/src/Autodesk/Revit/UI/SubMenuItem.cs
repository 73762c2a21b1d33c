/*
 * Holds a submenu item's proxy, passed in as an object; if the object is not a SubMenuItemProxy,
 * the field stays null and Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class SubMenuItem : IDisposable
    {
        internal SubMenuItemProxy m_proxy;

        internal SubMenuItem(object proxy)
        {
            m_proxy = proxy as SubMenuItemProxy;
        }

        internal SubMenuItemProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
