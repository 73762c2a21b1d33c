/*
 * Wraps a licensing proxy; a constructor argument of another type leaves m_proxy null, and Dispose
 * then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class LicensingUtils : IDisposable
    {
        internal LicensingUtilsProxy m_proxy;

        internal LicensingUtils(object proxy)
        {
            m_proxy = proxy as LicensingUtilsProxy;
        }

        internal LicensingUtilsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
