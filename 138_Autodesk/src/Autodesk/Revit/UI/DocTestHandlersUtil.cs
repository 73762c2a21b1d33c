/*
 * Owns a DocTestHandlersUtilProxy cast from the constructor argument, exposes it through getProxy
 * and disposes it; another object type leaves it null.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class DocTestHandlersUtil : IDisposable
    {
        internal DocTestHandlersUtilProxy m_proxy;

        internal DocTestHandlersUtil(object proxy)
        {
            m_proxy = proxy as DocTestHandlersUtilProxy;
        }

        internal DocTestHandlersUtilProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
