/*
 * Wraps a native project browser item info proxy. The constructor stores the proxy, IsValidObject
 * forwards its flag, and Dispose releases it; the class exposes nothing else.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class ProjectBrowserItemInfo : IDisposable
    {
        internal ProjectBrowserItemInfoProxy m_proxy;

        internal ProjectBrowserItemInfo(object proxy)
        {
            // Anything not of the proxy type leaves m_proxy null, so IsValidObject throws
            // NullReferenceException and Dispose releases nothing.
            m_proxy = proxy as ProjectBrowserItemInfoProxy;
        }

        private void DisposeCore()
        {
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        private void FinalizeCore()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// The proxy is disposed only on the Dispose path. The finalizer path leaves it, as it may
        /// already be finalized.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ProjectBrowserItemInfoProxy projectBrowserItemInfoProxy = m_proxy;
                if (projectBrowserItemInfoProxy != null)
                {
                    ((IDisposable)projectBrowserItemInfoProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsProjectBrowserItemInfoProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal ProjectBrowserItemInfoProxy getProxy()
        {
            return m_proxy;
        }

        internal ProjectBrowserItemInfoProxy getProxyAsProjectBrowserItemInfoProxy()
        {
            return getProxy();
        }

        /// <summary>
        /// Dispose() passes true, which reaches DisposeCore; false goes to FinalizeCore, which
        /// releases no proxy.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCore();
                return;
            }
            FinalizeCore();
        }

        public void Dispose()
        {
            // Releases the proxy before finalization is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
