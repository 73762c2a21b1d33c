/*
 * Holds a ContextMenuProxy cast from the given object and disposes it; an argument of another type
 * leaves the field null.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ContextMenu : IDisposable
    {
        internal ContextMenuProxy m_proxy;

        internal ContextMenu(object proxy)
        {
            m_proxy = proxy as ContextMenuProxy;
        }

        internal ContextMenuProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
