/*
 * Holds a table view utilities proxy, passed in as an object; if the object is not a
 * TableViewUIUtilsProxy, the field stays null and Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class TableViewUIUtils : IDisposable
    {
        internal TableViewUIUtilsProxy m_proxy;

        internal TableViewUIUtils(object proxy)
        {
            m_proxy = proxy as TableViewUIUtilsProxy;
        }

        internal TableViewUIUtilsProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
