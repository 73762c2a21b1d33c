/*
 * Holds a snapping service data proxy, passed in as an object; if the object is not a
 * SnappingServiceDataProxy, the field stays null and Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class SnappingServiceData : IDisposable
    {
        internal SnappingServiceDataProxy m_proxy;

        internal SnappingServiceData(object proxy)
        {
            m_proxy = proxy as SnappingServiceDataProxy;
        }

        internal SnappingServiceDataProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
