using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Disposable holder of the native numbering UI manager proxy.
    /// </summary>
    internal class NumberingUIManager : IDisposable
    {
        internal NumberingUIManagerProxy m_proxy;

        internal NumberingUIManager(object proxy)
        {
            m_proxy = proxy as NumberingUIManagerProxy;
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
        /// Proxy disposal happens only on explicit Dispose; the finalizer path skips it because
        /// managed finalization order is not fixed.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                NumberingUIManagerProxy numberingUIManagerProxy = m_proxy;
                if (numberingUIManagerProxy != null)
                {
                    ((IDisposable)numberingUIManagerProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A null m_proxy, left when the construction argument has the wrong type, makes
                // this getter throw.
                bool isValid = getProxyAsNumberingUIManagerProxy().IsValidObject;
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal NumberingUIManagerProxy getProxy()
        {
            return m_proxy;
        }

        internal NumberingUIManagerProxy getProxyAsNumberingUIManagerProxy()
        {
            return getProxy();
        }

        /// <summary>
        /// True means Dispose was called, and finalization is then suppressed; false means the
        /// finalizer is running.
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
