/*
 * Holds a separator item's proxy, passed in as an object; if the object is not a
 * SeparatorItemProxy, the field stays null and Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class SeparatorItem : IDisposable
    {
        internal SeparatorItemProxy m_proxy;

        internal SeparatorItem(object proxy)
        {
            m_proxy = proxy as SeparatorItemProxy;
        }

        internal SeparatorItemProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
