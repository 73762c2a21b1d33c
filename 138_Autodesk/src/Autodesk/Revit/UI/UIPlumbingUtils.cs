/*
 * Wraps a UIPlumbingUtilsProxy given as an object. Any other object leaves the proxy null, and
 * Dispose then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UIPlumbingUtils : IDisposable
    {
        internal UIPlumbingUtilsProxy m_proxy;

        internal UIPlumbingUtils(object proxy)
        {
            m_proxy = proxy as UIPlumbingUtilsProxy;
        }

        internal UIPlumbingUtilsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
