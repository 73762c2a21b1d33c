/*
 * Holds a site linker's UI data proxy, passed in as an object; if the object is not a
 * SiteLinkerUIDataProxy, the field stays null and Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class SiteLinkerUIData : IDisposable
    {
        internal SiteLinkerUIDataProxy m_proxy;

        internal SiteLinkerUIData(object proxy)
        {
            m_proxy = proxy as SiteLinkerUIDataProxy;
        }

        internal SiteLinkerUIDataProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
