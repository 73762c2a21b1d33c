using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class AToastNotification : IDisposable
    {
        internal AToastNotificationProxy m_proxy;

        internal AToastNotification(object proxy)
        {
            m_proxy = proxy as AToastNotificationProxy;
        }

        internal AToastNotificationProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
