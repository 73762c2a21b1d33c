using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class RecentFileProvider : IDisposable
    {
        internal RecentFileProviderProxy m_proxy;

        internal RecentFileProvider(object proxy)
        {
            m_proxy = proxy as RecentFileProviderProxy;
        }

        internal RecentFileProviderProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
