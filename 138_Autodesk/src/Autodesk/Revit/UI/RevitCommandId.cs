using System;
using System.Runtime.InteropServices;

using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Represents a command id which defines an internal string that maps to a name.
    /// </summary>
    public partial class RevitCommandId : System.IDisposable
    {
        internal RevitCommandIdProxy m_proxy;
        internal RevitCommandId(System.Object proxy)
        {
            // A proxy of the wrong type leaves m_proxy null, with no error, until first use.
            m_proxy = proxy as RevitCommandIdProxy;
        }

        internal RevitCommandId(string name, uint id)
        {
            // The native side creates a fresh proxy from the name and numeric id. This wrapper
            // owns it and disposes it in Dispose.
            m_proxy = NativeInterop.CreateRevitCommandIdProxy(name, id);
            // keep the GC from resetting this object so we can always get back our proxy
            System.GC.KeepAlive(this);
        }
        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            // Redundant with ReleaseOnDispose's own SuppressFinalize call, which is harmless.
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

        ~RevitCommandId()
        {
            // Passes false so that the managed proxy is left alone during finalization, when it
            // may already be collected.
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Method to release unmanaged resources if any
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only explicit disposal releases the proxy. The field is not cleared afterwards.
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
        /// Indicates whether the Revit Command Id holds a valid underlying object.
        /// </summary>
        /// <returns>Whether the Revit Command Id object is valid.</returns>
        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A null m_proxy throws here, not returns false.
                bool retVal = getProxyAsRevitCommandIdProxy().IsValidObject;
                System.GC.KeepAlive(this);
                return retVal;
            }
        }

        #region Class Implementation
        /// <summary>
        /// The accessor method for the underlying Proxy object.
        /// </summary>
        /// <returns>The proxy.</returns>
        internal Autodesk.Revit.Proxy.UI.RevitCommandIdProxy getProxy()
        {
            return m_proxy;
        }
        /// <summary>
        /// Cast of the proxy to the class type.
        /// </summary>
        /// <returns>The proxy object</returns>
        internal Autodesk.Revit.Proxy.UI.RevitCommandIdProxy getProxyAsRevitCommandIdProxy()
        {
            return getProxy();
        }
        #endregion

    }
}
