/*
 * Wraps a native macro manager UI proxy for managed code. The constructor stores the proxy,
 * IsValidObject reports the proxy's own flag, and Dispose releases the proxy.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class MacroManagerUI : IDisposable
    {
        internal MacroManagerUIProxy m_proxy;

        internal MacroManagerUI(object proxy)
        {
            // An object of another type leaves m_proxy null; IsValidObject then throws
            // NullReferenceException and Dispose releases nothing.
            m_proxy = proxy as MacroManagerUIProxy;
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
        /// The proxy is disposed only when this is called from Dispose. The finalizer path leaves
        /// it alone, since it may already be finalized.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                MacroManagerUIProxy macroManagerUIProxy = m_proxy;
                if (macroManagerUIProxy != null)
                {
                    ((IDisposable)macroManagerUIProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsMacroManagerUIProxy().IsValidObject;
                // Keeps this object reachable until the proxy has answered.
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal MacroManagerUIProxy getProxy()
        {
            return m_proxy;
        }

        internal MacroManagerUIProxy getProxyAsMacroManagerUIProxy()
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
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
