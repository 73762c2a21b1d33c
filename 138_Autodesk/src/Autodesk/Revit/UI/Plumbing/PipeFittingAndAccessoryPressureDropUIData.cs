/*
 * Wraps the pipe pressure-drop settings data proxy. An argument of another type leaves m_proxy
 * null, and Dispose then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI.Plumbing;

namespace Autodesk.Revit.UI.Plumbing
{
    public class PipeFittingAndAccessoryPressureDropUIData : IDisposable
    {
        internal PipeFittingAndAccessoryPressureDropUIDataProxy m_proxy;

        internal PipeFittingAndAccessoryPressureDropUIData(object proxy)
        {
            m_proxy = proxy as PipeFittingAndAccessoryPressureDropUIDataProxy;
        }

        internal PipeFittingAndAccessoryPressureDropUIDataProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
