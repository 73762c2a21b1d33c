/*
 * Wraps a structural-steel proxy that is disposed with it; an argument of another type leaves
 * m_proxy null, and Dispose then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class FormaStructuralSteelUtil : IDisposable
    {
        internal FormaStructuralSteelUtilProxy m_proxy;

        internal FormaStructuralSteelUtil(object proxy)
        {
            m_proxy = proxy as FormaStructuralSteelUtilProxy;
        }

        internal FormaStructuralSteelUtilProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
