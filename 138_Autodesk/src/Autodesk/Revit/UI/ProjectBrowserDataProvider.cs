/*
 * Wraps a project-browser data proxy and disposes it with itself; an argument of another type
 * leaves m_proxy null, so Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ProjectBrowserDataProvider : IDisposable
    {
        internal ProjectBrowserDataProviderProxy m_proxy;

        internal ProjectBrowserDataProvider(object proxy)
        {
            m_proxy = proxy as ProjectBrowserDataProviderProxy;
        }

        internal ProjectBrowserDataProviderProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
