/*
 * Holds a UISaveAsOptionsProxy cast from the constructor's object, or null for another type.
 * Dispose disposes the proxy when it is set.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UISaveAsOptions : IDisposable
    {
        internal UISaveAsOptionsProxy m_proxy;

        internal UISaveAsOptions(object proxy)
        {
            m_proxy = proxy as UISaveAsOptionsProxy;
        }

        internal UISaveAsOptionsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
