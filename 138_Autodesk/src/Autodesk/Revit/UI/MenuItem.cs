/*
 * Wraps a menu-item proxy; an argument of another type leaves m_proxy null, and Dispose then does
 * nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class MenuItem : IDisposable
    {
        internal MenuItemProxy m_proxy;

        internal MenuItem(object proxy)
        {
            m_proxy = proxy as MenuItemProxy;
        }

        internal MenuItemProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
