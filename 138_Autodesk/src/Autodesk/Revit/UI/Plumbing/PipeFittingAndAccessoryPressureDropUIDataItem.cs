/*
 * Wraps one pipe pressure-drop data item's proxy. A constructor argument of another type leaves
 * m_proxy null, and Dispose then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI.Plumbing;

namespace Autodesk.Revit.UI.Plumbing
{
    public class PipeFittingAndAccessoryPressureDropUIDataItem : IDisposable
    {
        internal PipeFittingAndAccessoryPressureDropUIDataItemProxy m_proxy;

        internal PipeFittingAndAccessoryPressureDropUIDataItem(object proxy)
        {
            m_proxy = proxy as PipeFittingAndAccessoryPressureDropUIDataItemProxy;
        }

        internal PipeFittingAndAccessoryPressureDropUIDataItemProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
