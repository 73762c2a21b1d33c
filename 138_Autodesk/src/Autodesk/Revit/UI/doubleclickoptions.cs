using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Allows modification of user double-click behaviors in the Revit UI.
    /// </summary>
    /// <remarks>
    /// The elements of this class are available only when invoked by a valid macro provider.
    /// </remarks>
    public class DoubleClickOptions : IDisposable
    {     
        /// <summary>
        /// This is null when the constructor's argument is not a DoubleClickOptionsProxy. Every
        /// proxy-backed member then fails on use.
        /// </summary>
        internal DoubleClickOptionsProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal DoubleClickOptions(Object proxy)
        {
            // The "as" cast turns a proxy of the wrong type into null instead of throwing.
            m_proxy = proxy as DoubleClickOptionsProxy;
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Releases the unmanaged resources used by an APIObject and optionally releases the managed resources
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void ReleaseUnmanagedResources(System.Boolean disposing)
        {
            if (disposing)
            {
                // Guards against a null proxy left by a failed cast in the constructor.
                if (m_proxy != null)
                {
                    m_proxy.Dispose();
                }
            }

            // Keeps this wrapper reachable until the native release has finished, so a finalizer
            // cannot run midway.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the DoubleClickOptions is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws NullReferenceException if m_proxy is null, so check for a null proxy
                // before relying on this property.
                System.Boolean value = getProxyAsDoubleClickOptionsProxy().IsValidObject;
                // Holds the wrapper alive until the native call returns, so the proxy is not
                // collected while it is being read.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        #region Conversion from/to proxy
        /// <exclude />
        internal DoubleClickOptionsProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal DoubleClickOptionsProxy getProxyAsDoubleClickOptionsProxy()
        {
            return getProxy() as DoubleClickOptionsProxy;
        }
        #endregion

        #region IDisposable Members
        private void DisposeManaged()
        {
            ReleaseUnmanagedResources(true);
            // Called again in Dispose(); a repeated call is harmless.
            GC.SuppressFinalize(this);
        }

        private void DisposeNative()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Dispose pattern method to clean up unmanaged resources (if any)
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(System.Boolean disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                // Disposing with false releases nothing here, because only the true branch
                // disposes the proxy.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // The proxy's Dispose can run more than once if Dispose is called twice, so repeated
            // calls depend on the proxy tolerating that.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
