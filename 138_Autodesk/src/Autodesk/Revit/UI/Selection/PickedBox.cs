/*
 * Result of Selection.PickBox, wrapping the picked-box proxy; an argument of another type leaves
 * m_proxy null, and Dispose then does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI.Selection;

namespace Autodesk.Revit.UI.Selection
{
    public class PickedBox : IDisposable
    {
        internal PickedBoxProxy m_proxy;

        internal PickedBox(object proxy)
        {
            m_proxy = proxy as PickedBoxProxy;
        }

        internal PickedBoxProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
