/*
 * Wraps the native proxy of the data that the view sheet set UI server receives in ShowDialog. The
 * constructor stores the proxy, IsValidObject forwards its flag, and Dispose releases it.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class ViewSheetSetUIData : IDisposable
    {
        internal ViewSheetSetUIDataProxy m_proxy;

        internal ViewSheetSetUIData(object proxy)
        {
            // An object of another type leaves m_proxy null, so IsValidObject throws
            // NullReferenceException and Dispose releases nothing.
            m_proxy = proxy as ViewSheetSetUIDataProxy;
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
                ViewSheetSetUIDataProxy viewSheetSetUIDataProxy = m_proxy;
                if (viewSheetSetUIDataProxy != null)
                {
                    ((IDisposable)viewSheetSetUIDataProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsViewSheetSetUIDataProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal ViewSheetSetUIDataProxy getProxy()
        {
            return m_proxy;
        }

        internal ViewSheetSetUIDataProxy getProxyAsViewSheetSetUIDataProxy()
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
