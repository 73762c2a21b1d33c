/*
 * Wraps a point-cloud snapping proxy and disposes it with itself; an argument of another type
 * leaves m_proxy null, making Dispose a no-op.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class PointCloudSnappingUtilities : IDisposable
    {
        internal PointCloudSnappingUtilitiesProxy m_proxy;

        internal PointCloudSnappingUtilities(object proxy)
        {
            m_proxy = proxy as PointCloudSnappingUtilitiesProxy;
        }

        internal PointCloudSnappingUtilitiesProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
