using System;
using System.Runtime.InteropServices;

using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Represents a contextual menu service which supports menu customization.
    /// </summary>
    internal class  ContextMenuManager : System.IDisposable
    {
        internal ContextMenuManagerProxy m_proxy;
        internal ContextMenuManager(System.Object proxy)
        {
            // The cast yields null for the wrong type, and that is only detected on first use.
            m_proxy = proxy as ContextMenuManagerProxy;
        }

        internal ContextMenuManager()
        {
            // Creates and owns a new native-backed proxy, which is released only by Dispose, not
            // by the finalizer.
            m_proxy = NativeInterop.CreateContextMenuManagerProxy();
            // keep the GC from resetting this object so we can always get back our proxy
            System.GC.KeepAlive(this);
        }
        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            // Already suppressed by ReleaseOnDispose, so this call repeats it without effect.
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
            else
            {
                ReleaseOnFinalize();
            }
        }

        private void ReleaseOnDispose()
        {
            ReleaseUnmanagedResources(true);
            System.GC.SuppressFinalize(this);
        }

        private void ReleaseOnFinalize()
        {
            ReleaseUnmanagedResources(false);
        }

        ~ContextMenuManager()
        {
            // Finalizer path. It must not touch m_proxy, which may already be finalized.
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Method to release unmanaged resources if any
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The proxy is disposed only on explicit Dispose, and m_proxy stays set afterwards.
            if (disposing)
            {
                // if we are indeed disposing, then release the reference on proxy
                // this will allow the proxy to be subsequently garbage collected
                System.IDisposable proxy = m_proxy;
                if (proxy != null)
                {
                    proxy.Dispose();
                }
            }

            // keep the GC from resetting this object so we can always get back our wrapped proxy
            System.GC.KeepAlive(this);
        }

        #endregion

        /// <summary>
        /// Indicates whether the Contextual Menu Manager holds a valid underlying object.
        /// </summary>
        /// <returns>Whether the Contextual Menu Manager object is valid.</returns>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Throws on a null proxy instead of reporting invalid.
                bool retVal = getProxyAsContextMenuManagerProxy().IsValidObject;
                System.GC.KeepAlive(this);
                return retVal;
            }
        }

        #region Class Implementation
        /// <summary>
        /// The assessor method for the underlying Proxy object.
        /// </summary>
        /// <returns>The proxy.</returns>
        internal Autodesk.Revit.Proxy.UI.ContextMenuManagerProxy getProxy()
        {
            return m_proxy;
        }
        /// <summary>
        /// Cast of the proxy to the class type.
        /// </summary>
        /// <returns>The proxy object</returns>
        internal Autodesk.Revit.Proxy.UI.ContextMenuManagerProxy getProxyAsContextMenuManagerProxy()
        {
            return getProxy();
        }
        #endregion

    }
}
