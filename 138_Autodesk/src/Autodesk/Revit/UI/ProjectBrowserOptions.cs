/*
 * Wraps a native project browser options proxy for add-ins. The constructor stores the proxy,
 * IsValidObject forwards its flag, and Dispose releases it; the class exposes nothing else.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class ProjectBrowserOptions : IDisposable
    {
        internal ProjectBrowserOptionsProxy m_proxy;

        internal ProjectBrowserOptions(object proxy)
        {
            // An object of another type leaves m_proxy null, so IsValidObject throws
            // NullReferenceException and Dispose releases nothing.
            m_proxy = proxy as ProjectBrowserOptionsProxy;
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
                ProjectBrowserOptionsProxy projectBrowserOptionsProxy = m_proxy;
                if (projectBrowserOptionsProxy != null)
                {
                    ((IDisposable)projectBrowserOptionsProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsProjectBrowserOptionsProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal ProjectBrowserOptionsProxy getProxy()
        {
            return m_proxy;
        }

        internal ProjectBrowserOptionsProxy getProxyAsProjectBrowserOptionsProxy()
        {
            return getProxy();
        }

        /// <summary>
        /// The value true runs DisposeCore; false runs FinalizeCore, which releases no proxy.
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
            // Releases the proxy, then tells the GC that no finalization is needed.
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
