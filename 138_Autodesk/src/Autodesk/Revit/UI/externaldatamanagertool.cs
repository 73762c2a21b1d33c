using System;
using System.Linq;

namespace Autodesk.Revit.UI
{
    #region Using directives for SWIG
    using Autodesk.Revit.Proxy.UI;
    #endregion

    /// <summary>
    /// Represents a specific tool to manage external data.
    /// </summary>
    public class ExternalDataManagerTool : IDisposable
    {     
        /// <summary>
        /// This is null when the internal constructor receives a proxy of another type.
        /// </summary>
        internal ExternalDataManagerToolProxy m_proxy;

        #region Internal Constructor
        /// <exclude />
        internal ExternalDataManagerTool(Object proxy)
        {
            // The "as" cast yields null for a mismatched proxy instead of throwing.
            m_proxy = proxy as ExternalDataManagerToolProxy;
        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Constructs an ExternalDataManagerTool for a given external data manager tool id.
        /// </summary>
        /// <param name="commandId">The external data manager id.</param>
        public ExternalDataManagerTool(ExternalDataManagerCommandId commandId)
        {
            // Creates a native tool for the command id. This wrapper owns it and releases it on
            // Dispose(true).
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerTool(commandId);
            // Keeps the wrapper alive until the native tool has been created and stored.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">The ExternalDataManagerTool to copy from.</param>
        public ExternalDataManagerTool(ExternalDataManagerTool other)
        {
            // Creates this wrapper's own native tool from other. Disposing this one is independent
            // of disposing other.
            m_proxy = OSPMarshallingModule.CreateExternalDataManagerTool(other);
            // Keeps this wrapper reachable until the copy has been created and stored.
            GC.KeepAlive(this);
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
                // Skips disposal when no proxy was stored.
                if (m_proxy != null)
                {
                    m_proxy.Dispose();
                }
            }

            // Holds this wrapper alive until the release returns.
            GC.KeepAlive(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns whether the ExternalDataManagerTool is a valid object
        /// </summary>
        public System.Boolean IsValidObject
        {
            get
            {
                // Throws when the proxy is null, because there is no null check.
                System.Boolean value = getProxyAsExternalDataManagerToolProxy().IsValidObject;
                // Keeps the wrapper alive during the native validity read.
                GC.KeepAlive(this);
                return value;
            }
        }
        #endregion

        public ExternalDataManagerCommandId CommandId => getProxy().CommandId;
        public System.Collections.Generic.IList<ExternalDataManagerCommandId> GetChildCommandIds() => getProxy().ChildCommandIds;
        public void SetChildCommandIds(System.Collections.Generic.IList<ExternalDataManagerCommandId> ids) => getProxy().ChildCommandIds = ids;

        #region Conversion from/to proxy
        /// <exclude />
        internal ExternalDataManagerToolProxy getProxy()
        {
            return m_proxy;
        }
        /// <exclude />
        internal ExternalDataManagerToolProxy getProxyAsExternalDataManagerToolProxy()
        {
            return getProxy() as ExternalDataManagerToolProxy;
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
                // Disposing with false leaves the proxy undisposed, because only the true branch
                // releases it.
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
