using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ProjectParamsDlgUtils : IDisposable
    {
        internal ProjectParamsDlgUtilsProxy m_proxy;

        internal ProjectParamsDlgUtils(object proxy)
        {
            m_proxy = proxy as ProjectParamsDlgUtilsProxy;
        }

        internal ProjectParamsDlgUtilsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
