using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class FormaScenarioOperationUtil : IDisposable
    {
        internal FormaScenarioOperationUtilProxy m_proxy;

        internal FormaScenarioOperationUtil(object proxy)
        {
            m_proxy = proxy as FormaScenarioOperationUtilProxy;
        }

        internal FormaScenarioOperationUtilProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
