/*
 * Wraps an isolate-annotations edit-mode proxy and disposes it with itself; an argument of any
 * other type leaves m_proxy null, so Dispose does nothing.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class IsolateAnnotationsEditMode : IDisposable
    {
        internal IsolateAnnotationsEditModeProxy m_proxy;

        internal IsolateAnnotationsEditMode(object proxy)
        {
            m_proxy = proxy as IsolateAnnotationsEditModeProxy;
        }

        internal IsolateAnnotationsEditModeProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}
