/*
 * Wraps a link UI proxy and disposes it with itself; an argument of another type leaves m_proxy
 * null, making Dispose a no-op.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class RevitLinkUIUtils : IDisposable
    {
        internal RevitLinkUIUtilsProxy m_proxy;

        internal RevitLinkUIUtils(object proxy)
        {
            m_proxy = proxy as RevitLinkUIUtilsProxy;
        }

        internal RevitLinkUIUtilsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
