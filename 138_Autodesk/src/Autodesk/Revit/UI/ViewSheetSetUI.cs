/*
 * Keeps the ViewSheetSetUIProxy cast from the given object, or null when the cast fails. Dispose
 * passes on to that proxy.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ViewSheetSetUI : IDisposable
    {
        internal ViewSheetSetUIProxy m_proxy;

        internal ViewSheetSetUI(object proxy)
        {
            m_proxy = proxy as ViewSheetSetUIProxy;
        }

        internal ViewSheetSetUIProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
