/*
 * Wraps a CommandMenuItemProxy and passes Dispose on to it; if the object is not that proxy type,
 * m_proxy stays null, which Dispose tolerates.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class CommandMenuItem : IDisposable
    {
        internal CommandMenuItemProxy m_proxy;

        internal CommandMenuItem(object proxy)
        {
            m_proxy = proxy as CommandMenuItemProxy;
        }

        internal CommandMenuItemProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
