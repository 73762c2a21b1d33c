/*
 * Wraps a macro-manager data proxy; an argument of another type leaves m_proxy null, making
 * Dispose a no-op.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class MacroManagerUIData : IDisposable
    {
        internal MacroManagerUIDataProxy m_proxy;

        internal MacroManagerUIData(object proxy)
        {
            m_proxy = proxy as MacroManagerUIDataProxy;
        }

        internal MacroManagerUIDataProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
