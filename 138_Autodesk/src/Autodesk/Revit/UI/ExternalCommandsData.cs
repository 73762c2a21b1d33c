using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Provides access to data associated with an ExternalCommand.
    /// </summary>
    /// <remarks>
    /// The elements of this class are available only when invoked by a valid macro provider.
    /// </remarks>
    public class ExternalCommandsData : IDisposable
    {     
        /// <summary>
        /// This is null when the constructor receives an object that is not an
        /// ExternalCommandsDataProxy.
        /// </summary>
        internal ExternalCommandsDataProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ExternalCommandsData(Object proxy)
        {
            // A wrong proxy type becomes null here instead of raising an exception.
            m_proxy = proxy as ExternalCommandsDataProxy;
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
                // Skips disposal when the stored proxy is null.
                if (m_proxy != null)
                {
                    m_proxy.Dispose();
                }
            }

            // Keeps the wrapper reachable through the native release.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the ExternalCommandsData is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws when the proxy is null, because there is no guard.
                System.Boolean value = getProxyAsExternalCommandsDataProxy().IsValidObject;
                // Holds the wrapper alive until the validity call completes.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        #region Conversion from/to proxy
        /// <exclude />
        internal ExternalCommandsDataProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ExternalCommandsDataProxy getProxyAsExternalCommandsDataProxy()
        {
            return getProxy() as ExternalCommandsDataProxy;
        }
        #endregion

        #region IDisposable Members
        private void DisposeManaged()
        {
            ReleaseUnmanagedResources(true);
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
                // Nothing is released on this path, because the proxy is only disposed when
                // disposing is true.
                DisposeNative();
            }
        }


        /// <summary>
        /// Public dispose method to clean up unmanaged resources (if any)
        /// </summary>
        public void Dispose()
        {
            // Repeated calls dispose the proxy again each time.
            Dispose(true);  // call the Dispose(bool) method above
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
